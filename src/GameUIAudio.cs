/*
 * Plays the UI's sounds on its AudioSource. m_Clips holds one clip per GameUIAudioType, indexed by
 * the type.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameUIAudio : MonoBehaviour
{
	public enum GameUIAudioType
	{
		PHOTO_OPPORTUNITY
	}

	public AudioClip[] m_Clips;

	public void PlayGameAudio(GameUIAudioType type)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = m_Clips[(int)type];
		source.Play();
	}
}
