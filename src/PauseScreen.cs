/*
 * The pause screen. Opening it pauses the game (GameManager.Paused) until its resume button
 * closes it; its settings button closes it and opens the settings panel.
 */
using UnityEngine;

public class PauseScreen : BaseUI
{
	public WhiteScreenFlash m_WhiteScreenFlash;

	public void Open()
	{
		GameManager.m_Paused = true;
		Open(null);
	}

	public void OnSettingsPressed()
	{
		Close();
		Settings.m_This.Open(null);
	}

	public void OnResumePressed()
	{
		Close();
		GameManager.m_Paused = false;
	}
}
