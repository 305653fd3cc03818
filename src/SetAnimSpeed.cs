/*
 * Start picks one random speed between the min and max fields and gives it to every state of the
 * Animation component.
 */
using UnityEngine;

public class SetAnimSpeed : MonoBehaviour 
{
	public float m_AnimationSpeedMin;
	public float m_AnimationSpeedMax;

	private float m_SetAnimationSpeed;

	// Use this for initialization
	void Start () 
	{
		m_SetAnimationSpeed = Random.Range(m_AnimationSpeedMin, m_AnimationSpeedMax);

		foreach (AnimationState state in GetComponent<Animation>())
		{
			state.speed = m_SetAnimationSpeed;
		}
	}
}
