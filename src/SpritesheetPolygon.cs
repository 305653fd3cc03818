/*
 * Builds a quad of the given width and height, centred on the object, and maps its UVs to one cell
 * of a sprite-sheet grid. Rows are counted from the top of the texture. When the button is off and
 * both disabled indices are set, the disabled cell is used instead. The mesh is rebuilt on Start,
 * on each SetBtnState call and whenever inspector values change.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SpritesheetPolygon : MonoBehaviour 
{
	public float m_Width = 1;
	public float m_Height = 1;
	public int m_TotalRows = 1;
	public int m_TotalCols = 1;
	public int m_Column; // left ---> right
	public int m_Row; // bottom -> top
	public int m_DisabledColumn = -1;
	public int m_DisabledRow = -1;
	public bool m_IsEnabled;

	protected MeshFilter m_ThisMeshFilter;

	void Start () 
	{
		DrawMesh();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetBtnState(bool state)
	{
		m_IsEnabled = state;
		DrawMesh();
	}

	private void DrawMesh()
	{
		MeshFilter mf;
		if(m_ThisMeshFilter!=null)
		{
			mf = m_ThisMeshFilter;
		}
		else
		{
			mf = m_ThisMeshFilter = GetComponent<MeshFilter>();
		}
		float w = m_Width*0.5f;
		float h = m_Height*0.5f;

		Vector3 topleft = new Vector3(-w, h, 0f);
		Vector3 topright = new Vector3(w, h, 0f);
		Vector3 bottomleft = new Vector3(-w, -h, 0f);
		Vector3 bottomright = new Vector3(w, -h, 0f);

		Mesh mesh = mf.mesh;
		if(mesh==null)
		{	
			mesh = new Mesh();
		}
		mesh.Clear();
		mesh.vertices = new Vector3[]{topleft, topright, bottomleft, bottomright};

		float widthInTile = 1f/m_TotalCols;
		float heightInTile = 1f/m_TotalRows;

		// With 4 rows and row 0, base v is 0.75, so the cell spans v 0.75 to 1; column 1 of 4
		// starts at u 0.25.
		Vector2 uvbase = new Vector2(widthInTile * m_Column, 
		                             heightInTile * ((m_TotalRows-m_Row - 1)));

		// Both disabled indices must differ from -1; otherwise a disabled button keeps its normal
		// cell.
		if(!m_IsEnabled && m_DisabledRow!=-1 && m_DisabledColumn!=-1)
		{
			uvbase = new Vector2(widthInTile * m_DisabledColumn, 
			                                      heightInTile * ((m_TotalRows - m_DisabledRow - 1)));
		}
		
		// UV order matches the vertex order above, so the top corners take the cell's upper edge.
		mesh.uv = new Vector2[]{uvbase + new Vector2(0,heightInTile), 
			uvbase + new Vector2(widthInTile,heightInTile),
			uvbase + new Vector2(0,0),
			uvbase + new Vector2(widthInTile,0),};
		mesh.normals = new Vector3[]{new Vector3(0, 0, -1),new Vector3(0, 0, -1),new Vector3(0, 0, -1),new Vector3(0, 0, -1)};
		mesh.triangles = new int[]{0,1,2, 2,1,3};
		mf.mesh = mesh;
	}

	void OnValidate()
	{
		DrawMesh();
	}
}
