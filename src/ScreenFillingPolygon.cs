/*
 * Builds a quad at the chosen camera's near clip plane and assigns it as the shared mesh. The quad
 * is stretched past the viewport by the screen's aspect ratio. It runs once from Start, in the
 * editor too, and does nothing without a camera.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class ScreenFillingPolygon : MonoBehaviour 
{
	public Camera m_RenderCamera;
	private Vector3 m_TopLeft;
	private Vector3 m_TopRight;
	private Vector3 m_BottomRight;
	private Vector3 m_BottomLeft;

	// Use this for initialization
	void Start () 
	{
		DrawMesh();
	}

	void DrawMesh()
	{
		if(m_RenderCamera == null) return;

		MeshFilter mf = GetComponent<MeshFilter>();
		// For a 1920x1080 screen the aspect is about 1.778, so max becomes about 0.389 and
		// viewport y runs from about -0.389 to 1.389.
		float max = ((float)Screen.width/(float)Screen.height);
		max = (max-1)*0.5f;
		m_TopLeft = m_RenderCamera.ViewportToWorldPoint(new Vector3(0,  0 - max, m_RenderCamera.nearClipPlane));
		m_TopRight = m_RenderCamera.ViewportToWorldPoint(new Vector3(0, 1 + max, m_RenderCamera.nearClipPlane));
		m_BottomLeft = m_RenderCamera.ViewportToWorldPoint(new Vector3(1, 0 - max, m_RenderCamera.nearClipPlane));
		m_BottomRight = m_RenderCamera.ViewportToWorldPoint(new Vector3(1, 1 + max, m_RenderCamera.nearClipPlane));

		// Corners become offsets from the camera's position and serve as local-space vertices.
		m_TopLeft -= m_RenderCamera.transform.position;
		m_TopRight -= m_RenderCamera.transform.position;
		m_BottomLeft -= m_RenderCamera.transform.position;
		m_BottomRight -= m_RenderCamera.transform.position;

		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]{m_TopLeft, m_TopRight, m_BottomLeft, m_BottomRight};
		mesh.uv = new Vector2[]{new Vector2(0,0),new Vector2(0,1),new Vector2(1,0),new Vector2(1,1)};
		mesh.triangles = new int[]{0,1,2, 2,1,3};
		mf.sharedMesh = mesh;
	}
}
