/*
 * Base of the tests: a fresh scene for each, with its own preferences and stats files, driven by
 * the example's commands.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	readonly string m_Dir = Directory.CreateTempSubdirectory().FullName;
	protected StringWriter m_Out = new StringWriter();

	protected SceneTest()
	{
		PreviewLabs.PlayerPrefs.FileName = Path.Combine(m_Dir, "game.prefs");
		Steamworks.SteamUserStats.FileName = Path.Combine(m_Dir, "steam.stats");
		Console.SetOut(m_Out);
		NextRun();
		Run("frames 2");
	}

	// A fresh scene as a new run of the program starts it: the old scene ends, Steam and the
	// preferences read from their files again, the game unpaused; no frame has run yet.
	protected static void NextRun()
	{
		UnityEngine.FrameLoop.Reset();
		Steamworks.SteamAPI.Shutdown();
		PreviewLabs.PlayerPrefs.FileName = PreviewLabs.PlayerPrefs.FileName;
		GameManager.m_Paused = false;
		GameScene.Build();
	}

	protected void Run(params string[] lines)
	{
		foreach(string line in lines)
			ExampleHost.Execute(line, m_Out);
	}

	public void Dispose()
	{
		Directory.Delete(m_Dir, true);
	}
}
