/*
 * A point in the scene to photograph from, handed to the player by a trigger volume. Execute puts
 * the player's first-person view there, sets the rotation that the look bounds are measured from
 * and opens the photography overlay.
 */
using UnityEngine;

public class PhotographyNode : MonoBehaviour
{
	public void Execute()
	{
		Player.m_This.m_FirstPersonViewController.transform.position = transform.position;
		Player.m_This.m_FirstPersonViewController.transform.rotation = transform.rotation;
		Player.m_This.m_OriginalRotation = transform.rotation;
		PhotographyOverlay.Open();
	}
}
