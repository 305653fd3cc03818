/*
 * Turns the touches, and the mouse's left button as one more input, into InputDetails each frame.
 * Each moves through InputState: DownBegin on press; Down, then Pending while pressed and still;
 * HoldBegin, Hold after m_HoldTime; DragBegin, Drag once it moves past m_DragDistance; on release
 * HoldEnd, DragEnd, or CheckingTap then Tap for a short press; then None, and it is dropped.
 * It also sets Globals.m_ActiveControlMethod from the device last used.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public class InputDetails
	{
		public int m_Id;
		public Vector3 m_CurrentPosition;
		Vector3 m_LastPosition;
		Vector3 m_StartPosition;
		InputState m_State = InputState.DownBegin;
		float m_HeldTime;
		public bool m_Released;
		public bool m_Pressed = true;

		public InputDetails(int id, Vector3 position)
		{
			m_Id = id;
			m_CurrentPosition = m_LastPosition = m_StartPosition = position;
		}

		public InputState GetInputState() { return m_State; }
		public Vector3 GetLastPosition() { return m_LastPosition; }
		public Vector3 GetStartPosition() { return m_StartPosition; }
		public Vector3 GetDeltaPosition() { return m_CurrentPosition - m_LastPosition; }
		public bool ShouldRemove() { return m_State == InputState.None; }

		// Still pressed this frame, at position
		public void Move(Vector3 position)
		{
			m_Pressed = true;
			m_LastPosition = m_CurrentPosition;
			m_CurrentPosition = position;
			m_HeldTime += Time.deltaTime;

			if(m_State == InputState.DragBegin || m_State == InputState.Drag)
				m_State = InputState.Drag;
			else if((position - m_StartPosition).magnitude > m_This.m_DragDistance)
				m_State = InputState.DragBegin;
			else if(m_State == InputState.HoldBegin || m_State == InputState.Hold)
				m_State = InputState.Hold;
			else if(m_HeldTime >= m_This.m_HoldTime)
				m_State = InputState.HoldBegin;
			else
				m_State = (m_State == InputState.DownBegin) ? InputState.Down : InputState.Pending;
		}

		// Not pressed this frame
		public void Release()
		{
			m_LastPosition = m_CurrentPosition;
			if(m_State == InputState.DragBegin || m_State == InputState.Drag)
				m_State = InputState.DragEnd;
			else if(m_State == InputState.HoldBegin || m_State == InputState.Hold)
				m_State = InputState.HoldEnd;
			else if(!m_Released)
				m_State = InputState.CheckingTap;
			else if(m_State == InputState.CheckingTap)
				m_State = InputState.Tap;
			else
				m_State = InputState.None;
			m_Released = true;
		}
	}

	public static InputManager m_This;

	public float m_HoldTime = 0.5f;
	// Pixels from the start before a press becomes a drag
	public float m_DragDistance = 10f;

	const int MOUSE_ID = -1;
	List<InputDetails> m_Inputs = new List<InputDetails>();

	void Awake()
	{
		m_This = this;
	}

	void Update()
	{
		if(Input.touchCount > 0 || ControllerInputManager.GetAxis("L_XAxis") != 0f || ControllerInputManager.GetAxis("L_YAxis") != 0f)
			Globals.m_ActiveControlMethod = ControlMethod.TouchScreen;
		else if(Input.anyKey)
			Globals.m_ActiveControlMethod = ControlMethod.MouseKeyboard;

		foreach(InputDetails input in m_Inputs)
			input.m_Pressed = false;

		for(int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				Press(touch.fingerId, touch.position);
		}
		if(Input.touchCount == 0 && Input.GetMouseButton(0))
			Press(MOUSE_ID, Input.mousePosition);

		for(int i = m_Inputs.Count - 1; i >= 0; --i)
		{
			if(!m_Inputs[i].m_Pressed)
				m_Inputs[i].Release();
			if(m_Inputs[i].ShouldRemove())
				m_Inputs.RemoveAt(i);
		}
	}

	void Press(int id, Vector3 position)
	{
		InputDetails input = m_Inputs.Find(x => x.m_Id == id && !x.m_Released);
		if(input == null)
			m_Inputs.Add(new InputDetails(id, position));
		else
			input.Move(position);
	}

	// The live inputs, oldest first
	public static InputDetails[] GetAllInputs()
	{
		return m_This.m_Inputs.ToArray();
	}

	// The first in that state among the first count inputs (1: only the first finger), or null
	public static InputDetails GetFirstInput(InputState state, int count)
	{
		for(int i = 0; i < m_This.m_Inputs.Count && i < count; ++i)
		{
			if(m_This.m_Inputs[i].GetInputState() == state)
				return m_This.m_Inputs[i];
		}
		return null;
	}
}
