/*
 * The photography overlay, shown while the player photographs. Its take-photo button puts the
 * player into focus and exposure.
 */
using UnityEngine;

public class PhotographyOverlay : MonoBehaviour
{
	public static PhotographyOverlay m_This;

	public GameObject	m_Overlay;
	public bool			m_ShowPhotographyHUD;

	void Awake()
	{
		m_This = this;
	}

	public static void Open()
	{
		m_This.m_Overlay.SetActive(true);
		m_This.m_ShowPhotographyHUD = true;
	}

	public static void Close()
	{
		m_This.m_Overlay.SetActive(false);
		m_This.m_ShowPhotographyHUD = false;
	}

	// TAKE PHOTO
	public void OnTakePhotoPressed()
	{
		Player.PlayerState = NPCState.FocusExposure;
	}
}
