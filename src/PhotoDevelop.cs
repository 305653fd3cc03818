/*
 * The component of the scene where a photo develops. At start it hands itself to every
 * WaterEffects and WaterPlaneEffects in the scene, which then read touches on the water.
 */
using UnityEngine;

public class PhotoDevelop : MonoBehaviour
{
	void Start()
	{
		foreach(WaterEffects water in Object.FindObjectsOfType<WaterEffects>())
			water.m_PhotoDevelop = this;

		foreach(WaterPlaneEffects plane in Object.FindObjectsOfType<WaterPlaneEffects>())
			plane.m_PhotoDevelop = this;
	}
}
