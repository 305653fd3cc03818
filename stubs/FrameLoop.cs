/*
 * Stand-in for the Unity engine's player loop, driven by the host: Awake when a script's object is
 * active, Start before its first Update, then FixedUpdate (at 1/60 s), the trigger callbacks, Update,
 * coroutines, LateUpdate and end-of-frame coroutines each frame; Destroy takes effect at the frame's
 * end and calls OnDestroy, DestroyImmediate at once. An exception thrown by a script is logged and
 * the loop goes on. Also Time, Debug (which writes to the console) and Application (always playing,
 * as there is no editor).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each RunFrame moves game time on by exactly one sixtieth of a second and calls FixedUpdate
	/// once on each live, started script. The step is therefore the same whatever the host's real
	/// frame rate. In Unity, by contrast, both frame time and the number of fixed steps follow the
	/// real clock.
	/// </summary>
	public static class FrameLoop
	{
		static List<GameObject> s_Objects = new List<GameObject>();
		static HashSet<Component> s_Awoken = new HashSet<Component>();
		static HashSet<Component> s_Started = new HashSet<Component>();
		static List<Component> s_Scripts = new List<Component>();
		static List<Object> s_ToDestroy = new List<Object>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		// Destroys every object, as loading a new scene does, and clears the timers, for a fresh scene.
		public static void Reset()
		{
			foreach(GameObject go in s_Objects.ToArray())
				DestroyObject(go);
			s_Objects.Clear();
			s_Awoken.Clear();
			s_Started.Clear();
			s_Scripts.Clear();
			s_ToDestroy.Clear();
			s_Coroutines.Clear();
			Physics.Reset();
			Time.Reset();
			Input.Reset();
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			foreach(Transform child in go.transform)
				Register(child.gameObject);
		}

		internal static List<GameObject> AllObjects() => new List<GameObject>(s_Objects);

		internal static void Awake(Component c)
		{
			if(!(c is MonoBehaviour) || c.m_Destroyed || !s_Awoken.Add(c))
				return;
			s_Scripts.Add(c);
			CallMessage(c, "Awake", null);
		}

		public static void RunFrames(int count)
		{
			for(int i = 0; i < count; i++)
				RunFrame();
		}

		public static void RunFrame()
		{
			Time.Advance();
			Input.BeginFrame();
			Steamworks.SteamAPI.RunCallbacks();
			foreach(Component c in Live())
				if(s_Started.Add(c))
					CallMessage(c, "Start", null);
			// In this stub FixedUpdate runs once every frame, even while Time.timeScale is 0 and
			// whatever fixedDeltaTime holds. Unity runs it as many times as scaled time has passed
			// fixedDeltaTime, and not at all while time is stopped.
			Call("FixedUpdate");
			Physics.UpdateTriggers();
			Call("Update");
			RunCoroutines(false);
			Call("LateUpdate");
			RunCoroutines(true);
			DestroyPending();
		}

		// The scripts that run this frame: awake, enabled and on an active object.
		static List<Component> Live()
		{
			List<Component> live = new List<Component>();
			foreach(Component c in s_Scripts)
				if(!c.m_Destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
					live.Add(c);
			return live;
		}

		static void Call(string method)
		{
			foreach(Component c in Live())
				if(!c.m_Destroyed && s_Started.Contains(c))
					CallMessage(c, method, null);
		}

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			if(s_Methods.TryGetValue((type, name + args), out MethodInfo found))
				return found;
			for(Type t = type; t != null && found == null; t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == name && m.GetParameters().Length <= args)
						found = m;
			s_Methods[(type, name + args)] = found;
			return found;
		}

		// Calls a script's method by name, as Unity's messages do; the value is passed when it takes one.
		internal static void CallMessage(Component c, string method, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), method, 1);
			if(m == null)
				return;
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			try
			{
				object result = m.Invoke(c, args);
				if(result is IEnumerator routine && c is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach(Coroutine co in s_Coroutines)
				if(co.m_Owner == owner && (routine == null || co.m_Stack.Contains(routine)))
					co.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach(Coroutine co in s_Coroutines.ToArray())
			{
				if(co.m_Done || co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy)
				{
					co.m_Done = true;
					continue;
				}
				if(endOfFrame != co.m_Wait is WaitForEndOfFrame || (!endOfFrame && co.m_Frame == Time.frameCount))
					continue;
				if(co.m_Wait is float until && Time.time < until - 1e-4f)
					continue;
				if(co.m_Wait is Coroutine inner && !inner.m_Done)
					continue;
				Step(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		static void Step(Coroutine co)
		{
			while(co.m_Stack.Count > 0)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch(Exception e)
				{
					Debug.LogError(e);
					co.m_Done = true;
					return;
				}
				if(!more)
				{
					co.m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if(current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Frame = Time.frameCount;
				co.m_Wait = current is WaitForSeconds w ? (object)(Time.time + w.m_Seconds) : current;
				return;
			}
			co.m_Done = true;
		}

		internal static void Destroy(Object o)
		{
			if(o != null && !s_ToDestroy.Contains(o))
				s_ToDestroy.Add(o);
		}

		static void DestroyPending()
		{
			while(s_ToDestroy.Count > 0)
				DestroyNow(s_ToDestroy[0]);
		}

		internal static void DestroyNow(Object o)
		{
			s_ToDestroy.Remove(o);
			if(o is GameObject go)
				DestroyObject(go);
			else if(o is Component c && !c.m_Destroyed)
			{
				if(s_Awoken.Contains(c))
					CallMessage(c, "OnDestroy", null);
				c.m_Destroyed = true;
			}
			else
				o.m_Destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if(go.m_Destroyed)
				return;
			foreach(Transform child in go.transform)
				DestroyObject(child.gameObject);
			foreach(Component c in go.m_Components)
			{
				if(s_Awoken.Contains(c))
					CallMessage(c, "OnDestroy", null);
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			go.m_ActiveInHierarchy = false;
			if(go.transform.parent is Transform parent)
				parent.m_Children.Remove(go.transform);
			s_Objects.Remove(go);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 1f / 60f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Here this is the sum of the fixed steps, not the wall clock Unity reports, so it does
		/// not advance between RunFrame calls.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
		}

		internal static void Advance()
		{
			// The frame time is fixed at one sixtieth of a second instead of being measured as in
			// Unity, so a slow host plays the game slower rather than in larger steps.
			unscaledDeltaTime = 1f / 60f;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			unscaledTime += unscaledDeltaTime;
			frameCount++;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static bool isPlaying => true;
	}
}
