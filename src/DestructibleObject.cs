/*
 * A target for the player's rocks. It registers itself with the player when the scene starts;
 * a rock that reaches it calls DestroyObject, which marks it destroyed and hides it.
 */
using UnityEngine;

public class DestructibleObject : MonoBehaviour
{
	bool m_Destroyed;

	void Awake()
	{
		EventManager.OnSceneStart += OnSceneStart;
	}

	void OnDestroy()
	{
		EventManager.OnSceneStart -= OnSceneStart;
	}

	void OnSceneStart()
	{
		Player.RegisterTarget(this);
	}

	public bool IsDestroyed()
	{
		return m_Destroyed;
	}

	public void DestroyObject()
	{
		m_Destroyed = true;
		gameObject.SetActive(false);
	}
}
