/*
 * The settings panel behind the pause screen, through Settings as the example joins it: saving
 * and a later run reading the values back, the first opening writing nothing, and back to the
 * pause screen with and without the flash.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
	/// <summary>
	/// This reads the active flag of the named object's "Canvas" child, not of the object itself.
	/// </summary>
	static bool Shown(string name) => ExampleHost.Find(name).transform.FindChild("Canvas").gameObject.activeSelf;

	void OpenSettings()
	{
		Run("press PauseButton", "frames 1");
		Assert.True(GameManager.Paused());
		Run("press SettingsButton", "frames 1");
		Assert.True(Shown("SettingsPanel"));
		Assert.False(Shown("PauseScreen"));
	}

	[Fact]
	public void SettingsAreSavedAndShownByTheNextRun()
	{
		OpenSettings();
		// A fresh preferences file gives the master volume its full value of 1.
		Assert.Equal(1f, ExampleHost.Find("MasterSlider").GetComponent<Slider>().value);
		// One press of SubtitleToggle turns it off. After 30 frames the graphics page replaces the
		// settings panel.
		Run("set MasterSlider 0.3", "set MusicSlider 0.4", "set SoundSlider 0.5", "set DialogSlider 0.6", "press SubtitleToggle", "set LanguageDropdown 1", "press GraphicsButton", "frames 30");
		Assert.False(Shown("SettingsPanel"));
		Assert.True(Shown("GraphicsSettings"));
		Run("press GraphicsBackButton", "frames 1", "press BackButton", "frames 30");
		Assert.False(Shown("SettingsPanel"));
		Assert.True(Shown("PauseScreen"));
		Assert.Equal((LocalizationManager.GameLanguage)1, LocalizationManager.m_This.CurrentLanguage);

		// NextRun builds a new scene, but it reads the same preferences file in this test's
		// folder, so the saved values carry over.
		NextRun();
		Run("frames 2");
		Assert.Equal((LocalizationManager.GameLanguage)1, LocalizationManager.m_This.CurrentLanguage);
		Run("press PauseButton", "frames 1", "press SettingsButton", "frames 1");
		string[] sliders = { "MasterSlider", "MusicSlider", "SoundSlider", "DialogSlider" };
		for(int i = 0; i < sliders.Length; i++)
			Assert.Equal(0.3f + 0.1f * i, ExampleHost.Find(sliders[i]).GetComponent<Slider>().value, 3);
		Assert.False(ExampleHost.Find("SubtitleToggle").GetComponent<Toggle>().isOn);
		Assert.Equal(1, ExampleHost.Find("LanguageDropdown").GetComponent<Dropdown>().value);
	}

	[Fact]
	public void FirstOpeningWritesNothingBack()
	{
		OpenSettings();
		// Only opening the panel has written none of the six keys.
		foreach(string key in new string[] { "MasterVolume", "MusicVolume", "SoundVolume", "DialogVolume", "Subtitles", "Language" })
			Assert.False(PreviewLabs.PlayerPrefs.SystemHasKey(key));
	}

	[Fact]
	public void BackWaitsForTheFlashOrClosesAtOnce()
	{
		OpenSettings();
		// With the flash, pressing Back keeps the panel up and plays the Flash clip. Buttons stay
		// non-interactable until the panel closes 30 frames later.
		Run("press BackButton");
		Assert.True(Shown("SettingsPanel"));
		Assert.Equal("Flash", ExampleHost.Find("SettingsPanel").GetComponent<AudioSource>().lastPlayed.name);
		Run("press GraphicsButton");
		Assert.Contains("GraphicsButton is not interactable", m_Out.ToString());
		Run("frames 30");
		Assert.False(Shown("SettingsPanel"));
		Assert.True(Shown("PauseScreen"));

		// With no flash, Back closes the panel at once and runs the callback given to Open.
		ExampleHost.Find("PauseScreen").GetComponent<PauseScreen>().m_WhiteScreenFlash = null;
		bool closed = false;
		Run("press SettingsButton");
		Settings.m_This.Open(() => closed = true);
		Run("press BackButton");
		Assert.True(closed);
		Assert.False(Shown("SettingsPanel"));
		Assert.True(Shown("PauseScreen"));
	}
}
