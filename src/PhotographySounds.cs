/*
 * On the camera focus prefab. The camera's low-pass and reverb filters, handed over by the player,
 * are on while the player photographs and off otherwise.
 */
using UnityEngine;

public class PhotographySounds : MonoBehaviour
{
	public AudioLowPassFilter	m_LowFilter;
	public AudioReverbFilter	m_ReverbFilter;

	void Update()
	{
		bool photographing = Player.PlayerState == NPCState.Photography || Player.PlayerState == NPCState.FocusExposure;
		m_LowFilter.enabled = photographing;
		m_ReverbFilter.enabled = photographing;
	}
}
