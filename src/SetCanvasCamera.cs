/*
 * Subscribes in Awake to the scene-start event, then gives a non-overlay canvas the player camera,
 * skipping if this component was destroyed; unsubscribes when destroyed.
 */
using UnityEngine;

public class SetCanvasCamera : MonoBehaviour {

	private Canvas m_Canvas;


	void Awake()
	{
		EventManager.OnSceneStart += SceneStart;
	}

	void OnDestroy()
	{
		EventManager.OnSceneStart -= SceneStart;
	}
	// Use this for initialization
	void SceneStart () {
		if(this == null) return;
		m_Canvas = GetComponent<Canvas>();
		if(m_Canvas.renderMode!=RenderMode.ScreenSpaceOverlay && PlayerCamera.m_This!=null)
		{
			m_Canvas.worldCamera = PlayerCamera.m_This.m_Camera;
		}
	}
}
