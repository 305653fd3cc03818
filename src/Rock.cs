/*
 * A rock the player picks up and throws. PickedUp holds it in the hand, PrepareThrow keeps the target
 * and the throw's power (0..1), and Throw lets it go: each frame it then flies in a small arc from where
 * it was let go to the target, quicker with more power. On arrival it destroys every standing
 * DestructibleObject within m_HitRadius of the target, then itself.
 */
using UnityEngine;

public class Rock : MonoBehaviour
{
	// Aim offset added to a target's position by auto-aim
	public Vector3 m_Offset;
	public float m_HitRadius = 1f;

	Vector3 m_Target;
	Vector3 m_From;
	float m_Power;
	float m_FlightTime;
	float m_Time;
	bool m_Flying;

	public void PickedUp(Transform hand, bool snapToHand)
	{
		transform.SetParent(hand);
		if(snapToHand)
			transform.localPosition = Vector3.zero;
	}

	public void PrepareThrow(Player player, Vector3 target, float time)
	{
		m_Target = target;
		m_Power = Mathf.Clamp01(time);
	}

	public float GetPower()
	{
		return m_Power;
	}

	public void Throw(bool letGo)
	{
		if(letGo)
			transform.SetParent(null);
		m_From = transform.position;
		m_FlightTime = Mathf.Lerp(1f, 0.4f, m_Power);
		m_Time = 0f;
		m_Flying = true;
	}

	void Update()
	{
		if(!m_Flying)
			return;

		m_Time += Time.deltaTime;
		float t = Mathf.Clamp01(m_Time / m_FlightTime);
		transform.position = Vector3.Lerp(m_From, m_Target, t) + Vector3.up * Mathf.Sin(t * Mathf.PI);
		if(t < 1f)
			return;

		m_Flying = false;
		foreach(DestructibleObject target in Object.FindObjectsOfType<DestructibleObject>())
		{
			if(!target.IsDestroyed() && Vector3.Distance(target.transform.position, m_Target) <= m_HitRadius)
				target.DestroyObject();
		}
		Destroy(gameObject);
	}
}
