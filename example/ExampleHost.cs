/*
 * Runs the example's commands against the scene: frames, keys, mouse, touches, the controller's
 * axes and buttons, pressing and setting UI controls, placing objects, calling methods as
 * animation events and SendMessage do, and showing an object's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class ExampleHost
{
	const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
	static readonly CultureInfo INV = CultureInfo.InvariantCulture;

	public static void Execute(string line, TextWriter output)
	{
		// A null separator splits on any whitespace and empty entries are dropped, so "mouse   10
		// 20" yields three words. Leading blanks are removed too, so a line whose first word
		// starts with # is skipped even when it is indented.
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#"))
			return;
		try
		{
			Run(a, output);
		}
		catch (Exception e)
		{
			// Reflection wraps a called method's exception in an outer one, so the inner message
			// is reported when there is one. A missing argument also ends here: "place Rock 1"
			// reports an index error for the absent third coordinate.
			output.WriteLine(a[0] + " failed: " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" read as one half whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, INV); }

	static void Run(string[] a, TextWriter output)
	{
		switch (a[0])
		{
			case "frames": FrameLoop.RunFrames(int.Parse(a[1])); return;
			case "key": Input.SetKey(ParseKey(a[1]), true); return;
			case "release": Input.SetKey(ParseKey(a[1]), false); return;
			case "mouse": Input.SetMousePosition(F(a[1]), F(a[2])); return;
			case "click": Input.SetMouseButton(int.Parse(a[1]), true); return;
			case "unclick": Input.SetMouseButton(int.Parse(a[1]), false); return;
			case "touch": Input.SetTouch(int.Parse(a[1]), F(a[2]), F(a[3])); return;
			case "lift": Input.RemoveTouch(int.Parse(a[1])); return;
			case "axis": Input.SetAxis(a[1], F(a[2])); return;
			// Any value other than "0" holds the button, so "button Fire1 1" presses it and
			// "button Fire1 0" lets it go.
			case "button": Input.SetButton(a[1], a[2] != "0"); return;
		}

		// A missed name is reported only for the five object commands; any other word falls
		// through to the unknown-command line.
		GameObject go = a.Length > 1 ? Find(a[1]) : null;
		if (a.Length > 1 && go == null && (a[0] == "press" || a[0] == "set" || a[0] == "place" || a[0] == "call" || a[0] == "show"))
		{
			output.WriteLine("no object named " + a[1]);
			return;
		}
		switch (a[0])
		{
			case "press": Press(go, output); return;
			case "set": Set(go, a[2], output); return;
			case "place": go.transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); return;
			// Words after the method name become its arguments, so "call Player Foo 1 2" passes
			// two.
			case "call": Call(go, a[2], a.Skip(3).ToArray(), output); return;
			case "show": Show(go, output); return;
		}
		output.WriteLine("unknown command: " + string.Join(" ", a));
	}

	static KeyCode ParseKey(string name)
	{
		// The match ignores case, so "space" and "Space" name the same key; an unknown name throws
		// and Execute reports it.
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	// Every object of the scene, active or not, children included.
	public static IEnumerable<GameObject> AllObjects()
	{
		// Roots are pushed in reverse and children from last to first, so objects pop in hierarchy
		// order: each object, then its children depth first, then its next sibling. Walking
		// transforms also reaches inactive objects, such as those under Prefabs.
		var stack = new Stack<Transform>(SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).Reverse());
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; --i)
				stack.Push(t.GetChild(i));
		}
	}

	public static GameObject Find(string name)
	{
		// With duplicate names, the object earliest in that walk wins.
		return AllObjects().FirstOrDefault(g => g.name == name);
	}

	static void Press(GameObject go, TextWriter output)
	{
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		Selectable control = (Selectable)button ?? toggle;
		// Content of a closed screen is inactive, so pressing its button reports it not
		// interactable instead of invoking it.
		if (control == null)
			output.WriteLine(go.name + " is not a button or toggle");
		else if (!control.IsInteractable() || !control.isActiveAndEnabled)
			output.WriteLine(go.name + " is not interactable");
		else if (button != null)
			button.onClick.Invoke();
		else
			toggle.isOn = !toggle.isOn;
	}

	static void Set(GameObject go, string value, TextWriter output)
	{
		Slider slider = go.GetComponent<Slider>();
		Dropdown dropdown = go.GetComponent<Dropdown>();
		// A slider wins when an object has both. Its value clamps to the slider's range, so "set
		// MasterSlider 2" on the default 0 to 1 range gives 1.
		if (slider != null)
			slider.value = F(value);
		else if (dropdown != null)
			dropdown.value = int.Parse(value);
		else
			output.WriteLine(go.name + " is not a slider or dropdown");
	}

	// Calls METHOD on the first component that has it with that many parameters, as animation
	// events and SendMessage reach private methods too; set_Name with one argument sets a field too.
	static void Call(GameObject go, string method, string[] args, TextWriter output)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				// This matches a method by exact name and parameter count on this type alone,
				// because ALL includes DeclaredOnly.
				MethodInfo m = t.GetMethods(ALL).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null)
				{
					// The field is tried only when the type declares no such method, so a
					// property's set_Name setter is used first. "set_m_Size 3" with no such method
					// writes 3 into a field m_Size.
					FieldInfo f = t.GetField(method.Replace("set_", ""), ALL);
					if (f != null && method.StartsWith("set_") && args.Length == 1)
					{
						f.SetValue(f.IsStatic ? null : c, Convert(args[0], f.FieldType));
						return;
					}
					// Nothing fits on this type, so the search moves to its base class, and after
					// the last base to the next component.
					continue;
				}
				object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
				object result = m.Invoke(m.IsStatic ? null : c, values);
				if (m.ReturnType != typeof(void))
					output.WriteLine(Format(result));
				return;
			}
		}
		output.WriteLine("no method " + method + " with " + args.Length + " arguments on " + go.name);
	}

	static object Convert(string s, Type type)
	{
		// The word "null" passes null for any parameter type, strings included.
		if (s == "null")
			return null;
		if (type.IsEnum)
			return Enum.Parse(type, s, true);
		if (type == typeof(string))
			return s;
		// Other types go through ChangeType with the invariant culture, so "true", "3" and "0.25"
		// parse the same everywhere.
		return System.Convert.ChangeType(s, type, INV);
	}

	static void Show(GameObject go, TextWriter output)
	{
		output.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " position " + Format(go.transform.position) + " rotation " + Format(go.transform.eulerAngles));
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform)
				continue;
			output.WriteLine("  " + c.GetType().Name);
			// Each class's own members are listed while walking up to the engine's base types, so
			// inherited game fields appear without Behaviour's own members.
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					output.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					// Indexers and properties without a public getter are skipped, since they
					// cannot be read without arguments.
					if (p.GetIndexParameters().Length > 0 || p.GetMethod == null || !p.GetMethod.IsPublic)
						continue;
					string value;
					// A getter that throws shows its exception's type name in parentheses instead
					// of stopping the listing.
					try { value = Format(p.GetValue(p.GetMethod.IsStatic ? null : c)); }
					catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
					output.WriteLine("    " + p.Name + " = " + value);
				}
			}
			Animation animation = c as Animation;
			if (animation != null)
				foreach (AnimationState state in animation)
					output.WriteLine("    state " + state.name + " speed " + Format(state.speed));
			Animator animator = c as Animator;
			if (animator != null)
				foreach (KeyValuePair<string, object> p in animator.parameters)
					output.WriteLine("    parameter " + p.Key + " = " + Format(p.Value));
		}
	}

	static string Format(object value)
	{
		// Meshes and materials are checked first, because the engine-object case below would print
		// only their name.
		Mesh mesh = value as Mesh;
		if (mesh != null)
			return "vertices " + Format(mesh.vertices) + " uv " + Format(mesh.uv) + " colors " + Format(mesh.colors);
		Material material = value as Material;
		if (material != null)
			return "color " + Format(material.color) + " queue " + material.renderQueue + " texture " + Format(material.mainTexture);
		// The engine's equality reports a destroyed object as null, so that prints "null".
		if (value is UnityEngine.Object)
			return (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
		if (value == null)
			return "null";
		// Floats print with up to three decimals and no trailing zeros: 1.23456 prints 1.235 and 2
		// prints 2.
		if (value is float)
			return ((float)value).ToString("0.###", INV);
		// Strings must come before the enumerable case, which would otherwise list their
		// characters.
		if (value is string)
			return "\"" + value + "\"";
		// Arrays and lists print as "[a, b]", with each item formatted recursively; dictionaries
		// fall through to ToString.
		if (value is IEnumerable && !(value is IDictionary))
		{
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		}
		return System.Convert.ToString(value, INV);
	}
}
