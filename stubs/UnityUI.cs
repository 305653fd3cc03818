/*
 * Stand-in for the Unity engine's UI (UnityEngine.UI), its events (UnityEngine.Events), Canvas,
 * CanvasGroup and scene management. Nothing is drawn: the controls keep their values and fire their
 * events as Unity's do (a value-changed event fires only when the value changes).
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach(UnityAction call in m_Calls.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke(T0 arg0) { foreach(UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
	}
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class RectTransform : Transform { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		/// <summary>
		/// A fixed name whatever is loaded, where Unity gives the active scene's own name.
		/// </summary>
		public string name => "Game";
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach(GameObject go in FrameLoop.AllObjects())
				if(go.transform.parent == null)
					roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene();
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		// As in Unity, a CanvasGroup above the control that is not interactable turns it off too.
		public bool IsInteractable()
		{
			// The walk always goes to the root, unlike Unity, where a CanvasGroup with
			// ignoreParentGroups set stops it.
			for(Transform t = transform; t != null; t = t.parent)
				if(t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.interactable)
					return false;
			return interactable && enabled;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;
		public bool isOn
		{
			get => m_IsOn;
			set { if(m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		float m_Value;
		public float value
		{
			get => m_Value;
			set { float v = Mathf.Clamp(value, minValue, maxValue); if(v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
		public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, m_Value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}
		public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged = new DropdownEvent();
		public List<OptionData> options = new List<OptionData>();
		int m_Value;
		public int value
		{
			get => m_Value;
			set { int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1)); if(v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}
}
