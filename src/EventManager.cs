/*
 * Scene-wide events: OnSceneStart once the scene starts (after every Awake), OnResolutionChanged
 * whenever the screen's size changes.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
	public delegate void VoidDelegate();
	public static event VoidDelegate OnSceneStart;
	public static event VoidDelegate OnResolutionChanged;

	int m_Width;
	int m_Height;

	void Start()
	{
		m_Width = Screen.width;
		m_Height = Screen.height;
		if(OnSceneStart != null)
			OnSceneStart();
	}

	void Update()
	{
		if(Screen.width == m_Width && Screen.height == m_Height)
			return;

		m_Width = Screen.width;
		m_Height = Screen.height;
		if(OnResolutionChanged != null)
			OnResolutionChanged();
	}
}
