/*
 * The graphics screen. Open reaches the instance registered in Start; its back button closes it,
 * which runs the callback it was opened with.
 */
using UnityEngine;

public class GraphicsSettings : BaseUI
{
	static GraphicsSettings m_This = null;

	public override void Start()
	{
		base.Start();
		m_This = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_This = null;
	}

	public new static void Open(ScreenClosedCallback callback)
	{
		m_This.m_Callback = callback;
		m_This._open();
	}

	public void OnBackPressed()
	{
		Close();
	}
}
