/*
 * Drives a settings panel. Opening it loads the saved master, music, effects and dialogue volumes,
 * the subtitle state and the language into the controls, and each control's handler writes its
 * change back through SaveManager. Open and Close act on the static instance registered in Start.
 * Closing runs the stored callback first, then flushes SaveManager and closes the base screen.
 * Leaving for the pause screen or the graphics screen plays a flash sound and waits for a white
 * flash callback when a flash object is set; otherwise it switches straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;

public class Settings : BaseUI
{
	public Slider		m_MasterSlider;
	public Slider		m_MusicSlider;
	public Slider		m_SoundSlider;
	public Slider		m_DialogSlider;
	public Toggle		m_SubtitleToggle;
	public Dropdown 	m_LanguageDropdown;
	
	public AudioSource	m_AudioSourceFlash;
	public AudioClip	m_AudioClipFlash;
	
	private bool		m_IsClicked = false;
	private float		m_PrevSoundValue;
	private float		m_PrevMusicValue;
	private float		m_PrevDialogValue;
	/// <summary>
	/// Stays true until the first _open has pushed saved values into the sliders, so the
	/// value-change events fired by those assignments do not write back. After that it is never set
	/// true again.
	/// </summary>
	private bool		m_Init = true;

	public static Settings m_This = null;

	public WhiteScreenFlash m_WhiteScreenFlash;

	public override void Start () 
	{
		base.Start();
		m_This = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_This = null;
	}
	
	override public void Open(ScreenClosedCallback callback)
	{
		m_This._open();
		m_This.m_Callback = callback;
	}
	
	public override void Close()
	{
		if(m_This.m_Callback != null)
		{
			m_This.m_Callback();
		}

		m_This._close();
	}
	
	protected override void _open()
	{
		base._open();

		m_CanvasGroup.interactable = true;

		// Set the sliders to the right position
		m_MasterSlider.value	= SaveManager.GetMasterVolume();
		m_MusicSlider.value		= SaveManager.GetMusicVolume();
		m_SoundSlider.value		= SaveManager.GetSoundVolume();
		m_DialogSlider.value	= SaveManager.GetDialogVolume();

		// Set the toggle
		m_SubtitleToggle.isOn = SaveManager.SubtitlesShowing();
		
		m_LanguageDropdown.value = SaveManager.GetCurrentLanguage();

		m_PrevSoundValue = m_SoundSlider.normalizedValue;
		m_PrevMusicValue = m_MusicSlider.normalizedValue;
		m_PrevDialogValue = m_DialogSlider.normalizedValue;
		m_Init = false;
	}
	
	protected override void _close()
	{
		SaveManager.Flush();
		
		base._close();
	}

	// Change the master volume
	public void AdjustMasterVolume(float newValue)
	{
		if(m_Init == false)
			SaveManager.SetMasterVolume(newValue, false);
	}

	// Change the volume of the music
	public void AdjustMusicVolume(float newValue)
	{
		if(m_Init == false)
			SaveManager.SetMusicVolume(newValue, false);
	}
	
	// Change the volume of the sfx
	public void AdjustSoundVolume(float newValue)
	{
		Debug.Log(newValue);
		if(m_Init == false)
			SaveManager.SetSoundVolume(newValue, false);
	}

	// Change the volume of the dialog
	public void AdjustDialogVolume(float newValue)
	{
		if(m_Init == false)
			SaveManager.SetDialogVolume(newValue, false);
	}

	public void OnStartPressed()
	{
		m_IsClicked = true;
	}

	public void OnEndPressed()
	{
		m_IsClicked = false;
	}

	private void _openPause()
	{
		Close();
		HUD.m_This.m_PauseScreen.Open();
	}

	public void OnBackPressed()
	{
		if(HUD.m_This.m_PauseScreen.m_WhiteScreenFlash != null)
		{
			m_CanvasGroup.interactable = false;

			// Interaction stays off while the flash plays. _openPause then closes this panel,
			// which runs its callback, and opens the pause screen.
			HUD.m_This.m_PauseScreen.m_WhiteScreenFlash.DoWhiteFlash(_openPause);

			// play sound
			m_AudioSourceFlash.PlayOneShot(m_AudioClipFlash);
		}
		else
		{
			_openPause();
		}
	}

	// Change the option of how the text is shown
	public void ToggleSubtitlesShowing()
	{
		SaveManager.ShowSubtitles(m_SubtitleToggle.isOn, false);
	}

	public void Back()
	{
		Close();
	}

	public void ReturnToSettingsCallback()
	{
		m_CanvasGroup.gameObject.SetActive(true);
		m_CanvasGroup.interactable = true;
	}
	
	public void ChangeLanguage(int choice)
	{
		// The dropdown index is cast straight to the enum, so the option order must match
		// GameLanguage's value order; for example, index 2 selects the value numbered 2.
		LocalizationManager.m_This.CurrentLanguage = (LocalizationManager.GameLanguage)choice;
		SaveManager.SetCurrentLanguage(choice, false);
	}

	protected void _openGraphics()
	{
		m_CanvasGroup.gameObject.SetActive(false);
		
		// The settings canvas stays hidden while graphics are open, and ReturnToSettingsCallback
		// reactivates it when that screen calls back.
		GraphicsSettings.Open(ReturnToSettingsCallback);
	}

	public void GoToGraphics()
	{
		if(m_WhiteScreenFlash != null)
		{
			m_CanvasGroup.interactable = false;
			
			m_WhiteScreenFlash.DoWhiteFlash(_openGraphics);
			
			// play sound
			m_AudioSourceFlash.PlayOneShot(m_AudioClipFlash);
		}
		else
		{
			_openGraphics();
		}
	}
}
