/*
 * The saved settings: master, music, sound and dialogue volumes, subtitles and language, kept as
 * floats in the game's preferences store so they last from one run to the next. Where nothing is
 * saved it gives full volume, subtitles on and the first language. The bool of each setter says
 * whether to write the store at once; otherwise Flush writes it.
 */
public static class SaveManager
{
	const string MASTER_VOLUME	= "MasterVolume";
	const string MUSIC_VOLUME	= "MusicVolume";
	const string SOUND_VOLUME	= "SoundVolume";
	const string DIALOG_VOLUME	= "DialogVolume";
	const string SUBTITLES		= "Subtitles";
	const string LANGUAGE		= "Language";

	static float GetFloat(string key, float defaultValue)
	{
		if(PreviewLabs.PlayerPrefs.SystemHasKey(key))
			return(PreviewLabs.PlayerPrefs.SystemGetFloat(key));

		return(defaultValue);
	}

	static void SetFloat(string key, float value, bool flush)
	{
		PreviewLabs.PlayerPrefs.SystemSetFloat(key, value);
		if(flush)
			Flush();
	}

	public static float GetMasterVolume()
	{
		return(GetFloat(MASTER_VOLUME, 1.0f));
	}

	public static void SetMasterVolume(float volume, bool flush)
	{
		SetFloat(MASTER_VOLUME, volume, flush);
	}

	public static float GetMusicVolume()
	{
		return(GetFloat(MUSIC_VOLUME, 1.0f));
	}

	public static void SetMusicVolume(float volume, bool flush)
	{
		SetFloat(MUSIC_VOLUME, volume, flush);
	}

	public static float GetSoundVolume()
	{
		return(GetFloat(SOUND_VOLUME, 1.0f));
	}

	public static void SetSoundVolume(float volume, bool flush)
	{
		SetFloat(SOUND_VOLUME, volume, flush);
	}

	public static float GetDialogVolume()
	{
		return(GetFloat(DIALOG_VOLUME, 1.0f));
	}

	public static void SetDialogVolume(float volume, bool flush)
	{
		SetFloat(DIALOG_VOLUME, volume, flush);
	}

	public static bool SubtitlesShowing()
	{
		return(GetFloat(SUBTITLES, 1.0f) != 0.0f);
	}

	public static void ShowSubtitles(bool show, bool flush)
	{
		SetFloat(SUBTITLES, show ? 1.0f : 0.0f, flush);
	}

	public static int GetCurrentLanguage()
	{
		return((int)GetFloat(LANGUAGE, 0.0f));
	}

	public static void SetCurrentLanguage(int language, bool flush)
	{
		SetFloat(LANGUAGE, language, flush);
	}

	public static void Flush()
	{
		PreviewLabs.PlayerPrefs.Flush();
	}
}
