/*
 * Locks and hides the cursor, or frees and shows it.
 */
using UnityEngine;

public static class CameraManager
{
	public static void LockCursor(bool lockCursor)
	{
		Cursor.lockState = lockCursor ? CursorLockMode.Locked : CursorLockMode.None;
		Cursor.visible = !lockCursor;
	}
}
