/*
 * Static Log writes a message into a UI Text, replacing the previous one; calls made before an
 * instance's Start are dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDebugText : MonoBehaviour
{
	public Text m_TextObject;
	public int m_LineBuffer;
	public string m_Lines;

	public static ScreenDebugText m_This;

	public static void Log(string message)
	{
		if(m_This != null) 
		{
			m_This.m_TextObject.text = message;
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	void Start()
	{
		m_This = this;
	}
}
