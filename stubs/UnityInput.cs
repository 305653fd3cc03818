/*
 * Stand-in for the Unity engine's Input, Screen and Cursor. The host sets what the devices hold
 * (keys, mouse, touches, controller axes and buttons) and the screen's size; scripts read them as
 * in Unity, with a key's or button's Down and Up true for the one frame in which it changed.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Input keeps two snapshots of the held keys and buttons: BeginFrame makes the current one the
	/// previous one and copies what the host holds into a new current one, so Down and Up compare
	/// the two. It also rebuilds the frame's touch list from the fingers the host holds, giving
	/// each touch Began, Moved, Stationary or Ended.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static HashSet<string> s_Held = new HashSet<string>(), s_Was = new HashSet<string>(), s_Now = new HashSet<string>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Dictionary<int, Vector2> s_Fingers = new Dictionary<int, Vector2>();
		static Dictionary<int, Touch> s_Touches = new Dictionary<int, Touch>();
		static List<Touch> s_Frame = new List<Touch>();
		static Vector3 s_Mouse;

		internal static void Reset()
		{
			s_Held.Clear(); s_Was.Clear(); s_Now.Clear(); s_Axes.Clear();
			s_Fingers.Clear(); s_Touches.Clear(); s_Frame.Clear();
			s_Mouse = Vector3.zero;
		}

		// Host side: what the devices hold from now on.
		public static void SetKey(KeyCode key, bool down) { Hold("key " + key, down); }
		public static void SetMouseButton(int button, bool down) { Hold("mouse " + button, down); }
		public static void SetButton(string name, bool down) { Hold("button " + name, down); }
		public static void SetMousePosition(float x, float y) { s_Mouse = new Vector3(x, y, 0f); }
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }
		public static void SetTouch(int fingerId, float x, float y) { s_Fingers[fingerId] = new Vector2(x, y); }
		public static void RemoveTouch(int fingerId) { s_Fingers.Remove(fingerId); }
		static void Hold(string name, bool down) { if(down) s_Held.Add(name); else s_Held.Remove(name); }

		internal static void BeginFrame()
		{
			s_Was = s_Now;
			s_Now = new HashSet<string>(s_Held);
			s_Frame.Clear();
			foreach(KeyValuePair<int, Touch> pair in new Dictionary<int, Touch>(s_Touches))
			{
				Touch t = pair.Value;
				if(!s_Fingers.ContainsKey(pair.Key))
				{
					s_Touches.Remove(pair.Key);
					t.phase = TouchPhase.Ended;
					t.deltaPosition = Vector2.zero;
					s_Frame.Add(t);
				}
			}
			foreach(KeyValuePair<int, Vector2> finger in s_Fingers)
			{
				Touch t;
				if(s_Touches.TryGetValue(finger.Key, out Touch old))
				{
					t = old;
					t.deltaPosition = finger.Value - old.position;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				else
					t = new Touch { fingerId = finger.Key, phase = TouchPhase.Began, tapCount = 1 };
				t.position = finger.Value;
				s_Touches[finger.Key] = t;
				s_Frame.Add(t);
			}
		}

		public static bool GetKey(KeyCode key) => s_Now.Contains("key " + key);
		public static bool GetKeyDown(KeyCode key) => s_Now.Contains("key " + key) && !s_Was.Contains("key " + key);
		public static bool GetKeyUp(KeyCode key) => !s_Now.Contains("key " + key) && s_Was.Contains("key " + key);
		public static bool GetMouseButton(int button) => s_Now.Contains("mouse " + button);
		public static bool GetMouseButtonDown(int button) => s_Now.Contains("mouse " + button) && !s_Was.Contains("mouse " + button);
		public static bool GetMouseButtonUp(int button) => !s_Now.Contains("mouse " + button) && s_Was.Contains("mouse " + button);
		/// <summary>
		/// A button or axis name the host never set gives false or 0 in this stub, unlike Unity,
		/// which throws for a name not set up in its input settings.
		/// </summary>
		public static bool GetButton(string name) => s_Now.Contains("button " + name);
		public static float GetAxis(string name) => s_Axes.TryGetValue(name, out float v) ? v : 0f;
		public static Vector3 mousePosition => s_Mouse;
		public static bool anyKey => s_Now.Count > 0;
		public static int touchCount => s_Frame.Count;
		public static Touch GetTouch(int index) => s_Frame[index];
		public static Touch[] touches => s_Frame.ToArray();
	}

	public static class Screen
	{
		static int s_Width = 1280, s_Height = 720;
		public static int width => s_Width;
		public static int height => s_Height;
		// The host sets the screen's dots per inch; 0 when the device reports none.
		public static float dpi { get; set; }
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}
}
