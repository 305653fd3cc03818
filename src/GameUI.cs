/*
 * The scene's game UI; gives access to its sound player.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
	public static GameUI m_This;
	public GameUIAudio m_GameUIAudio;

	void Awake()
	{
		m_This = this;
	}
}
