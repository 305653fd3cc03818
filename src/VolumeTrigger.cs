/*
 * Runs a scripted act and a list of actions when colliders enter, stay in or leave this trigger
 * volume, as selected by the m_WhenToTrigger flags. Each callback can be limited to the player.
 * TryExecute applies the once-only and cooldown rules before Execute runs. A linked photography
 * node enables photography while the player is inside and is cleared when the player leaves.
 */
using UnityEngine;
using FullInspector;

[RequireComponent(typeof(Collider))]
public class VolumeTrigger : BaseBehavior
{
	public TriggerTime m_WhenToTrigger;
	public string m_ColosseumActToPlay;
	public Action_Base[] m_ActionsToExecute;
	public bool m_CallOnce;
	public float m_Cooldown;
	float m_CooldownTimer;
	bool m_HasBeenCalled;
	public bool m_OnlyCallOnPlayer;
	public PhotographyNode m_PhotographyNode;

	void Update()
	{
		if(m_CooldownTimer > 0)
		{
			m_CooldownTimer -= Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// TriggerTime is tested as bit flags, so one volume can react to several events, such as
		// enter and stay together.
		if((m_WhenToTrigger & TriggerTime.OnEnter) == TriggerTime.OnEnter)
		{
			if(m_OnlyCallOnPlayer && other.gameObject != Player.m_This.gameObject)
			{
				return;
			}

			TryExecute(other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if((m_WhenToTrigger & TriggerTime.OnExit) == TriggerTime.OnExit)
		{
			if(m_OnlyCallOnPlayer && other.gameObject != Player.m_This.gameObject)
			{
				return;
			}

			TryExecute(other);
		}
		
		// Clears the player's node only if it is this volume's node, so leaving one volume does
		// not undo a node set by another.
		if(m_PhotographyNode != null && other.gameObject == Player.m_This.gameObject && Player.m_This.m_FirstPersonPhotographyNode == m_PhotographyNode)
		{
			Player.m_This.m_FirstPersonPhotographyNode = null;
			Player.m_This.m_PhotographyEnabled = false;

			if(m_CallOnce)
			{
				gameObject.SetActive(false);
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if((m_WhenToTrigger & TriggerTime.OnStay) == TriggerTime.OnStay)
		{
			if(m_OnlyCallOnPlayer && other.gameObject != Player.m_This.gameObject)
			{
				return;
			}

			TryExecute(other);
		}

		if(m_PhotographyNode != null && Player.m_This.gameObject == other.gameObject)
		{
			if(!Player.m_This.m_PhotographyEnabled)
			{
				Player.m_This.m_PhotographyEnabled = true;
				GameUI.m_This.m_GameUIAudio.PlayGameAudio(GameUIAudio.GameUIAudioType.PHOTO_OPPORTUNITY);
			}
		}
	}

	void TryExecute(Collider other)
	{
		// With m_CallOnce set, only the first call passes, whatever the timer says; otherwise the
		// cooldown must have run out. Example: with m_Cooldown at 2, stay events after an
		// execution are ignored for about two seconds while Update counts the timer down.
		if( (m_CallOnce && !m_HasBeenCalled) || (!m_CallOnce && m_CooldownTimer <= 0))
		{
			Execute(other);
		}
	}

	void Execute(Collider other)
	{
		if(!string.IsNullOrEmpty(m_ColosseumActToPlay))
		{
			Colosseum.PlayAct(m_ColosseumActToPlay);
		}

		for(int index = 0;index<m_ActionsToExecute.Length;++index)
		{
			m_ActionsToExecute[index].Execute();
		}

		if((m_WhenToTrigger & TriggerTime.OnEnter) == TriggerTime.OnEnter)
		{
			if(m_PhotographyNode != null && Player.m_This.gameObject == other.gameObject)
			{
				if(!Player.m_This.m_PhotographyEnabled)
				{
					Player.m_This.m_PhotographyEnabled = true;
					GameUI.m_This.m_GameUIAudio.PlayGameAudio(GameUIAudio.GameUIAudioType.PHOTO_OPPORTUNITY);
				}
				Player.m_This.m_FirstPersonPhotographyNode = m_PhotographyNode;
			}
		}

		m_CooldownTimer = m_Cooldown;
		m_HasBeenCalled = true;

		if(m_CallOnce && (m_PhotographyNode == null || Player.m_This.m_FirstPersonPhotographyNode != m_PhotographyNode))
		{
			// Deactivating the object stops all further trigger callbacks. While the player holds
			// this volume's photography node, that waits until the player leaves, so the exit
			// clears the node.
			gameObject.SetActive(false);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "VolumeTriggerGizmo.png");
	}
}
