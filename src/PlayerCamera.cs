/*
 * The player's camera. Walking reads its ground-plane right and forward; photography places it at
 * a node, zooms its field of view within limits, raises its exposure while the player holds and
 * focuses on what lies ahead of it.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public enum CameraState
	{
		Fixed,
		Tween
	}

	public static PlayerCamera m_This;

	public Camera		m_Camera;
	public CameraState	cameraState = CameraState.Fixed;
	// Walking keeps its direction while the view changes under it
	public bool			m_MaintainDirection;
	public bool			EnableDOF;

	// Photography sway, from the camera focus prefab
	public GameObject	m_CameraSwayAnim;
	public GameObject	m_CameraNode;
	public bool			m_Swaying;
	// Field of view from before photography
	public float		m_LastFOV;
	public float		m_MinFOV = 20.0f;
	public float		m_MaxFOV = 60.0f;

	public float		m_Exposure;
	public float		m_MinExposure = 0.0f;
	public float		m_MaxExposure = 1.0f;
	// What lies ahead of the camera, null when nothing does
	public Transform	m_FocusTarget;

	void Awake()
	{
		m_This = this;
		m_Camera = GetComponent<Camera>();
	}

	public static Vector3 FlattenedRight()
	{
		Vector3 right = m_This.transform.right;
		right.y = 0.0f;
		return(right.normalized);
	}

	public static Vector3 FlattenedForward()
	{
		Vector3 forward = m_This.transform.forward;
		forward.y = 0.0f;
		return(forward.normalized);
	}

	public static void InitiatePhotography(Vector3 position, Quaternion rotation)
	{
		m_This.transform.position = position;
		m_This.transform.rotation = rotation;
		m_This.cameraState = CameraState.Fixed;
	}

	public static void SetCameraZoom(float delta)
	{
		m_This.m_Camera.fieldOfView = Mathf.Clamp(m_This.m_Camera.fieldOfView + delta, m_This.m_MinFOV, m_This.m_MaxFOV);
	}

	// Exposing starts again from the lowest exposure
	public void ResetExposure()
	{
		m_Exposure = m_MinExposure;
	}

	// Raises the exposure by speed a second
	public void SetExposure(float speed)
	{
		m_Exposure = Mathf.Clamp(m_Exposure + speed * Time.deltaTime, m_MinExposure, m_MaxExposure);
	}

	public void SetFocusTarget()
	{
		RaycastHit hit;
		if(Physics.Raycast(new Ray(transform.position, transform.forward), out hit))
			m_FocusTarget = hit.transform;
		else
			m_FocusTarget = null;
	}
}
