/*
 * Runs photography: the sway settings, the reticle, which shows whether the camera looks at
 * something, and the snapshot, which keeps a record of the photograph and leaves photography.
 * Leaving gives the camera back its field of view from before and frees the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhotographyManager : MonoBehaviour
{
	public class Photograph
	{
		public Vector3		m_Position;
		public Quaternion	m_Rotation;
		public float		m_FieldOfView;
		public float		m_Exposure;
		public Transform	m_FocusTarget;
	}

	public static PhotographyManager m_This;

	public float	m_SwaySpeedLook = 1.0f;
	public float	m_SwayDistance = 0.5f;
	public float	m_SwayMagnitudeLook = 1.0f;

	public Image	m_Reticle;
	public Color	m_ReticleColor = Color.white;
	public Color	m_ReticleTargetColor = new Color(1.0f, 0.8f, 0.0f);

	public List<Photograph> m_Photographs = new List<Photograph>();

	void Awake()
	{
		m_This = this;
	}

	public static void ExitPhotography()
	{
		Player.PlayerState = NPCState.Free;
		PlayerCamera.m_This.m_Camera.fieldOfView = PlayerCamera.m_This.m_LastFOV;
		CameraManager.LockCursor(false);
	}

	public static void ReticleUpdate()
	{
		PlayerCamera.m_This.SetFocusTarget();
		m_This.m_Reticle.color = (PlayerCamera.m_This.m_FocusTarget != null) ? m_This.m_ReticleTargetColor : m_This.m_ReticleColor;
	}

	public static void Snapshot()
	{
		PlayerCamera camera = PlayerCamera.m_This;
		Photograph photograph = new Photograph();
		photograph.m_Position = camera.transform.position;
		photograph.m_Rotation = camera.transform.rotation;
		photograph.m_FieldOfView = camera.m_Camera.fieldOfView;
		photograph.m_Exposure = camera.m_Exposure;
		photograph.m_FocusTarget = camera.m_FocusTarget;
		m_This.m_Photographs.Add(photograph);

		ExitPhotography();
	}
}
