/*
 * Holds the game's current language, taking the saved one at start. GameLanguage's values are in
 * the order of the settings panel's language dropdown options, whose index is cast to it.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public enum GameLanguage
	{
		English,
		French,
		German,
		Spanish,
		Arabic
	}

	public static LocalizationManager m_This;

	public GameLanguage CurrentLanguage;

	void Awake()
	{
		m_This = this;
		CurrentLanguage = (GameLanguage)SaveManager.GetCurrentLanguage();
	}
}
