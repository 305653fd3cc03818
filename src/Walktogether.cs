/*
 * Holds distance, audio and target settings for an entity that walks alongside another object, by
 * default the player. Update counts the clip cooldown down to zero and, while active, raises OnWait
 * once when the target falls behind past m_BeginWaitDistance and OnGo once when it is back within
 * m_EndWaitDistance; it plays catch-up clips while waiting and comfy clips within m_ComfyDistance
 * whenever the cooldown is over. Each clip method plays a random clip from its holder and sets a
 * new cooldown drawn between the x and y of m_ClipCooldownMinMax.
 */
using UnityEngine;
using FullInspector;


[RequireComponent(typeof(CrowdPriorityEntity))]
[RequireComponent(typeof(AudioSource))]
public class Walktogether : MonoBehaviour
{
	public float m_BeginWaitDistance;
	public float m_EndWaitDistance;
	public float m_ComfyDistance;

	public bool m_AudioEnabled = true;

	public Vector2 m_ClipCooldownMinMax;

	public AudioClipHolder m_CatchUpClips;
	public AudioClipHolder m_ComfyClips;

	float m_ClipCooldown;

	public CrowdPriorityEntity m_CrowdEntity;

	public bool m_IsActive;
	bool m_Waiting;

	public bool m_WalkWithPlayer;
	public GameObject m_WalkingWith;


	public delegate void VoidDelegate();
	public event VoidDelegate OnWait;
	public event VoidDelegate OnGo;

	void Awake()
	{
		// Player.m_This must already exist when this Awake runs, or the target cannot be read.
		if(m_WalkWithPlayer)
			m_WalkingWith = Player.m_This.gameObject;
	}

	public void ToggleWalktogether(bool onOff)
	{
		m_IsActive = onOff;
	}

	void Update()
	{
		m_ClipCooldown = Mathf.Max(0f, m_ClipCooldown - Time.deltaTime);
		
		if(!m_IsActive || m_WalkingWith == null)
			return;

		float distance = Vector3.Distance(transform.position, m_WalkingWith.transform.position);
		if(distance > m_BeginWaitDistance)
		{
			if(!m_Waiting)
				OnWait?.Invoke();
			m_Waiting = true;
			if(m_ClipCooldown <= 0f)
				PlayCatchupClip();
		}
		else if(m_Waiting && distance <= m_EndWaitDistance)
		{
			m_Waiting = false;
			OnGo?.Invoke();
		}
		if(distance <= m_ComfyDistance && m_ClipCooldown <= 0f)
			PlayComfyClip();
	}
    

	void PlayCatchupClip()
	{
		if(m_CatchUpClips == null)
			return;

		if(!m_AudioEnabled)
			return;

		GetComponent<AudioSource>().clip = m_CatchUpClips.GetRandomAudioClip();
		GetComponent<AudioSource>().Play();
		m_ClipCooldown = Random.Range(m_ClipCooldownMinMax.x, m_ClipCooldownMinMax.y);
	}

	void PlayComfyClip()
	{
		if(m_ComfyClips == null)
			return;

		if(!m_AudioEnabled)
			return;

		GetComponent<AudioSource>().clip = m_ComfyClips.GetRandomAudioClip();
		GetComponent<AudioSource>().Play();
		m_ClipCooldown = Random.Range(m_ClipCooldownMinMax.x, m_ClipCooldownMinMax.y);
	}

	void OnValidate()
	{
		// In the editor, the target field is cleared when following the player, since Awake
		// assigns the player at runtime.
		if(m_WalkWithPlayer)
		{
			m_WalkingWith = null;
		}
	}
}
