/*
 * Animates ripples on a mesh lying in the XZ plane by running an integer wave simulation on a
 * 22-by-22 vertex grid and writing the result into vertex heights. Two buffers alternate each
 * frame as the previous and next state. Touches that hit a collider stamp peaks into m_Buffer1,
 * ProcessRipple spreads them, and the newest buffer lifts each vertex from its original position.
 * Nothing runs until m_PhotoDevelop is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaterEffects : MonoBehaviour
{
    public int m_WaterForce = 1000;
    public float m_MaxWaveHeight = 2.0f;
    [HideInInspector]
    public PhotoDevelop m_PhotoDevelop;

    /// <summary>
    /// Cells per side. Every index uses a stride of m_Rows + 1, because a plane of 21 cells has 22
    /// vertices per row.
    /// </summary>
    const int m_Rows = 21;
    const int m_Cols = 21;

    [Range(0.001f, 0.999f)]
    public float m_Damp = 0.999f; // value between 0.950 and 0.999 will give best results

    private int[] m_Buffer1;
    private int[] m_Buffer2;

    private int[] m_VertexIndices;
    private Vector3[] m_Vertices;

    private Mesh m_Mesh;

    private bool swap = false; // field to adjust processing depending of current buffer we are reading 
    // we can avoid this field and get rid of if in main update if we use only buffer and one more temporary buffer
   
    private Bounds bounds;
    float xLength;
    float yLength;
    float xStep;
    float yStep;

    void Start()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        m_Mesh = meshFilter.mesh;
        m_Vertices = m_Mesh.vertices;
        m_Buffer1 = new int[m_Vertices.Length];
        m_Buffer2 = new int[m_Vertices.Length];

        bounds = m_Mesh.bounds;
        xLength = bounds.max.x - bounds.min.x;
        yLength = bounds.max.z - bounds.min.z;

        xStep = (bounds.max.x - bounds.min.x) / m_Rows;
        yStep = (bounds.max.z - bounds.min.z) / m_Cols;
        m_VertexIndices = new int[m_Vertices.Length];

        // set all vertices index for particular position to -1
        for (int i = 0; i < m_Vertices.Length; i++)
        {
            m_VertexIndices[i] = -1;

            m_Buffer1[i] = 0;
            m_Buffer2[i] = 0;
        }

        for (int i = 0; i < m_Vertices.Length; i++)
        {
            // Each vertex's grid slot is its cell coordinates rounded to the nearest integer.
            // Example: a vertex 3 steps along x and 2 along z gives 2 * 22 + 3 + 0.5 = 47.5, so
            // slot 47 maps to that vertex.
            float s = (m_Vertices[i].x - bounds.min.x) / xStep;
            float t = (m_Vertices[i].z - bounds.min.z) / yStep;

            float index = t * (m_Rows+1) + s + 0.5f;
            m_VertexIndices[(int)index] = i;
        }
    }

    void RippleAtPoint(int x, int y)
    {
        // Sets the touched cell and its eight neighbours to full force. x and y must be at least
        // one cell from every edge, or the offsets wrap into the next row or fall outside the
        // buffer.
        int index = y * (m_Rows+1) + x;
        m_Buffer1[index] = m_WaterForce;

        m_Buffer1[index - 1] = m_WaterForce;
        m_Buffer1[index + 1] = m_WaterForce;
        m_Buffer1[index + (m_Rows + 1)] = m_WaterForce;
        m_Buffer1[index + (m_Rows + 1) + 1] = m_WaterForce;
        m_Buffer1[index + (m_Rows + 1) - 1] = m_WaterForce;
        m_Buffer1[index - (m_Rows + 1)] = m_WaterForce;
        m_Buffer1[index - (m_Rows + 1) + 1] = m_WaterForce;
        m_Buffer1[index - (m_Rows + 1) - 1] = m_WaterForce;
    }

    void ProcessRipple(int[] source, int[] dest)
    {
        int i = 0;
        for (int y = 1; y < m_Rows - 1; ++y)
        {
            for(int x = 1; x < m_Cols; x++)
            {
                i = y * (m_Rows + 1) + x;

                int left = i - 1;
                int right = i + 1;
                int up = i - (m_Rows + 1);
                int down = i + (m_Rows + 1);

                // The next height is half the sum of the four neighbours minus this cell's value
                // from two steps ago; the shift does the halving. Example: one neighbour at 1000
                // and an old value of 0 gives 500, and a damp of 0.999 makes it 499. The int cast
                // truncates, so small waves fade to zero.
                int newHeight = (source[left] + source[right] + source[up] + source[down]) >> 1;

                dest[i] = newHeight - dest[i];

                dest[i] = (int)(dest[i] * m_Damp);
            }
        }
    }

    void InputHandle()
    {
        InputManager.InputDetails[] inputs = InputManager.GetAllInputs();

        for(int index = 0;index < inputs.Length;++index)
        {
            Ray ray = PlayerCamera.m_This.m_Camera.ScreenPointToRay( inputs[index].GetLastPosition() );
            RaycastHit info;
            if(Physics.Raycast(ray, out info) && info.collider.gameObject == gameObject)
            {

                float markX = xLength - xLength * info.textureCoord.x;
                float markZ = yLength - yLength * info.textureCoord.y;
                float column = markX / xStep;
                float row = markZ / yStep;

                // Only drag states stamp a ripple, so a touch that never moves leaves the water
                // still. The cell is kept so that it and its neighbours lie among the cells that
                // ProcessRipple steps; a stamp outside them would stay for good.
                if(inputs[index].GetInputState() == InputState.DragBegin ||
                    inputs[index].GetInputState() == InputState.Drag)
                {
                    RippleAtPoint(Mathf.Clamp((int)column, 2, m_Cols - 2), Mathf.Clamp((int)row, 2, m_Rows - 3));
                }		
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // if photo unlocked
        if (m_PhotoDevelop != null)
        {
            InputHandle();

            int[] newBuffer;
            if (swap)
            {
                ProcessRipple(m_Buffer1, m_Buffer2);
                newBuffer = m_Buffer2;
            }

            else
            {
                ProcessRipple(m_Buffer2, m_Buffer1);
                newBuffer = m_Buffer1;
            }

            swap = !swap;

            int len = m_Vertices.Length;
            Vector3[] verts = new Vector3[len];

            for (int i = 0; i < newBuffer.Length; i++)
            {
                int vertIndex = m_VertexIndices[i];
                verts[vertIndex] = m_Vertices[vertIndex];
                // Offsets start from the original vertex copy, so they do not build up over
                // frames. A buffer value equal to m_WaterForce lifts the vertex by
                // m_MaxWaveHeight. Example: 500 of 1000 with a height of 2 lifts it by 1.
                verts[vertIndex].y += newBuffer[i] * (1.0f / m_WaterForce) * m_MaxWaveHeight;
            }
    
            m_Mesh.vertices = verts;
        }
    }
}
