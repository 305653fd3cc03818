/*
 * The scene's scripted acts. Each act has a name and the actions it runs; PlayAct runs the actions
 * of the act of that name. A null, empty or unknown name, or a scene without a Colosseum, does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Colosseum : MonoBehaviour
{
	[System.Serializable]
	public class Act
	{
		public string m_Name;
		public Action_Base[] m_Actions;
	}

	public static Colosseum m_This;
	public List<Act> m_Acts = new List<Act>();

	void Awake()
	{
		m_This = this;
	}

	public static void PlayAct(string name)
	{
		if(m_This == null || string.IsNullOrEmpty(name))
			return;

		foreach(Act act in m_This.m_Acts)
		{
			if(act.m_Name == name)
			{
				foreach(Action_Base action in act.m_Actions)
					action.Execute();
			}
		}
	}
}
