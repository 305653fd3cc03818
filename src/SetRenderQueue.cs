/*
 * Start sets the renderer material's render queue, shared or per-object, then destroys this
 * component, so it runs once.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour 
{
	public bool m_UseSharedMaterial;
	public int m_RenderQueue = 3000;

	// Use this for initialization
	void Start () 
	{
		if(GetComponent<Renderer>()!=null)
		{
			if(m_UseSharedMaterial && GetComponent<Renderer>().sharedMaterial!=null)
			{
				GetComponent<Renderer>().sharedMaterial.renderQueue = m_RenderQueue;
			}
			else if(!m_UseSharedMaterial && GetComponent<Renderer>().material!=null)
			{
				// Reading material gives a per-renderer copy, so others using the asset keep their
				// queue.
				GetComponent<Renderer>().material.renderQueue = m_RenderQueue;
			}
		}

		Destroy(this);
	}
}
