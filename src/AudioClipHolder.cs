/*
 * Holds a set of audio clips and hands out one of them at random.
 */
using UnityEngine;

public class AudioClipHolder : MonoBehaviour
{
	public AudioClip[] m_Clips;

	public AudioClip GetRandomAudioClip()
	{
		return m_Clips[Random.Range(0, m_Clips.Length)];
	}
}
