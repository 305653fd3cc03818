/*
 * Reads the controller's named axes and buttons through Input.
 */
using UnityEngine;

public static class ControllerInputManager
{
	public static float GetAxis(string name)
	{
		return Input.GetAxis(name);
	}

	public static bool GetButtonHeld(string name)
	{
		return Input.GetButton(name);
	}
}
