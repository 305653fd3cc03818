/*
 * Start tints a per-renderer copy of the material with the chosen colour.
 */
using UnityEngine;

public class SimpleTint : MonoBehaviour 
{
	public Color m_TintColor;

	// Use this for initialization
	void Start () 
	{
		GetComponent<Renderer>().material.color = m_TintColor;
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
