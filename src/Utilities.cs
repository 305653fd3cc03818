/*
 * Screen measures: the screen's dots per inch and its diagonal in pixels.
 */
using UnityEngine;

public class Utilities
{
	public static Utilities m_This = new Utilities();

	// Used where the screen reports no dpi
	const float DEFAULT_DPI = 96f;

	public float m_ScreenDiagonal
	{
		get { return Mathf.Sqrt((float)Screen.width * Screen.width + (float)Screen.height * Screen.height); }
	}

	public static float GetDPI()
	{
		return(Screen.dpi > 0f ? Screen.dpi : DEFAULT_DPI);
	}
}
