/*
 * Removes itself on Start, in the editor as well as play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShowRotationGizmo : MonoBehaviour 
{ 

	// Use this for initialization
	void Start () 
	{
		if(Application.isPlaying)
			Destroy(this);
		else
			DestroyImmediate(this);
	}

}
