/*
 * Defines a npc in the game world: takes its Animator and CharacterController, hears the scene start,
 * and each frame runs the Update_ (and FixedUpdate_) method of its current NPCState.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gets its Animator and CharacterController in Awake and subscribes OnSceneStart to
/// EventManager.OnSceneStart, removing that subscription in OnDestroy. Each frame, Update calls the
/// empty virtual Update_ method that matches m_NPCState, and FixedUpdate does the same with the
/// FixedUpdate_ methods, so a subclass gives a state its behaviour by overriding those methods.
/// Only Free, Photography and FocusExposure have a fixed-step method. InCinematic and Prompt run
/// neither kind.
/// </summary>
public class NPC : MonoBehaviour
{
	// Hashed animation bindings
	public static int IDLETOWALKDIR = Animator.StringToHash("IDLETOWALKDIR");
	public static int MOVE_SPEED = Animator.StringToHash("MOVE_SPEED");
	public static int FORCED_IDLE = Animator.StringToHash("FORCED_IDLE");
	public static int ROCK_PICKUP = Animator.StringToHash("ROCK_PICKUP");
	public static int ROCK_THROW = Animator.StringToHash("ROCK_THROW");

	public NPCState m_NPCState = NPCState.Free;
	public Animator m_Animator;
	public CharacterController m_CharController;
	// NPCs following this one
	public List<Transform> m_NPCFollowRegestry;

	protected virtual void Awake()
	{
		m_Animator = GetComponent<Animator>();
		m_CharController = GetComponent<CharacterController>();
		// A subclass that overrides Awake or OnDestroy must call the base method. Otherwise the
		// handler is never added, or it stays subscribed after the object is destroyed.
		EventManager.OnSceneStart += OnSceneStart;
	}

	protected virtual void OnSceneStart()
	{
	}

	protected virtual void OnDestroy()
	{
		EventManager.OnSceneStart -= OnSceneStart;
	}

	protected virtual void Update()
	{
		// InCinematic and Prompt match no case, so an NPC in either state runs nothing here.
		switch(m_NPCState)
		{
			case NPCState.Free:
				Update_Free();
				break;
			case NPCState.Escort:
				Update_Escort();
				break;
			case NPCState.Photography:
				Update_Photography();
				break;
			case NPCState.FocusExposure:
				Update_FocusExposure();
				break;
			case NPCState.RockThrowing:
				Update_RockThrowing();
				break;
		}
	}

	/// <summary>
	/// This method is not virtual, so a subclass changes fixed-step behaviour only by overriding
	/// the FixedUpdate_ methods.
	/// </summary>
	void FixedUpdate()
	{
		switch(m_NPCState)
		{
			case NPCState.Free:
				FixedUpdate_Free();
				break;
			case NPCState.Photography:
				FixedUpdate_Photography();
				break;
			case NPCState.FocusExposure:
				FixedUpdate_FocusExposure();
				break;
		}
	}

	protected virtual void Update_Free() {}
	protected virtual void FixedUpdate_Free() {}
	protected virtual void Update_Escort() {}
	protected virtual void Update_Photography() {}
	protected virtual void FixedUpdate_Photography() {}
	protected virtual void Update_FocusExposure() {}
	protected virtual void FixedUpdate_FocusExposure() {}
	protected virtual void Update_RockThrowing() {}
}
