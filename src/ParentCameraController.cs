/*
 * On the camera focus prefab. While the player photographs, focuses and exposes, or is escorted,
 * the player camera follows this object's position and rotation, so turning it turns the view.
 */
using UnityEngine;

public class ParentCameraController : MonoBehaviour
{
	void LateUpdate()
	{
		NPCState state = Player.PlayerState;
		if(state == NPCState.Photography || state == NPCState.FocusExposure || state == NPCState.Escort)
		{
			PlayerCamera.m_This.transform.position = transform.position;
			PlayerCamera.m_This.transform.rotation = transform.rotation;
		}
	}
}
