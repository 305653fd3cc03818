/*
 * Runs the same two-buffer ripple simulation on a square vertex grid, but writes the result into
 * the red channel of the vertex colours instead of moving vertices. The grid side comes from the
 * square root of the vertex count. The simulation steps every frame, while touches on the Loading
 * layer are read only once m_PhotoDevelop is set. A coroutine started in Start drops a random
 * impulse every one to five seconds, and touches on listed edge cells are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

// requirements:
// need a plane, low tri count, configured to 20x20, name it WaterPlane
// need New layer, name it Loading if your water plane is called loading then name the layer that
public class WaterPlaneEffects : MonoBehaviour
{
    public Collider m_DevelopTrigger;
    public PhotoDevelop m_PhotoDevelop;
    public int m_WaterForce;
    public int m_MaxWaveHeight;
    [Range(0.0f,1.0f)]
    public float m_RandomNoise;
    [Range(0.0f,1.0f)]
    public float m_Damp;

    private Renderer m_WaterPlane;
    private Vector2 m_LastPos;

    public int m_NoiseMult = 5;

    Mesh m_Mesh;
    int m_VertexCount;
    Color[] m_VertexColor;
    int[] m_Indices;

    int[] m_Buffer1;
    int[] m_Buffer2;

    List<int> m_EdgeIndices;

    Bounds m_Bounds;

    int m_Dimension;

    private FloatAnimator m_DistanceCutoffAnimator = new FloatAnimator();

    bool m_Swap = true;

    void Start()
    {
        m_WaterPlane = gameObject.GetComponent<Renderer>();
        m_Mesh = GetComponent<MeshFilter>().mesh;
        m_VertexCount = m_Mesh.vertexCount;
        m_Buffer1 = new int[m_VertexCount];
        m_Buffer2 = new int[m_VertexCount];
        m_Indices = new int[m_VertexCount];
        m_EdgeIndices = new List<int>();
        m_Bounds = m_Mesh.bounds;
        // The mesh is treated as square: 441 vertices give 21 a side, so a side of 20 cells, and any
        // remainder from a non-square count is dropped. Every index uses a stride of m_Dimension + 1.
        m_Dimension = (int)Mathf.Sqrt(m_VertexCount) - 1;

        // A mesh without colours gets a default array first. m_VertexColor holds a copy, and its
        // alpha carries into every frame's output.
        if (m_Mesh.colors == null || m_Mesh.colors.Length < 1)
        {
            m_Mesh.colors = new Color[m_VertexCount];
            m_VertexColor = m_Mesh.colors;
        }
        else
        {
            m_VertexColor = m_Mesh.colors;
        }

        for (int i = 0; i < m_VertexCount; ++i)
        {
            m_Indices[i] = -1;

            m_Buffer1[i] = 0;
            m_Buffer2[i] = 0;
        }

        // Edge cells are those whose ripple would reach a cell that ProcessRipple never steps,
        // where it would stay for good: the first two rows, the last three, and in each row the
        // first two cells and the one before the last. With a side of 20, this adds 21, 22, 19,
        // 42, 43, 40 and so on.
        for (int i = 0; i < 2 * (m_Dimension + 1); ++i)
        {
            m_EdgeIndices.Add(i);
        }
        
        for (int i = m_VertexCount - 3 * (m_Dimension + 1); i < m_VertexCount; ++i)
        {
            m_EdgeIndices.Add(i);
        }
        

        for (int i = m_Dimension + 1; i < m_VertexCount; i += m_Dimension + 1)
        {
            m_EdgeIndices.Add(i);
            m_EdgeIndices.Add(i + 1);
            m_EdgeIndices.Add(i - 2);
        }

        float xStep = (m_Bounds.max.x - m_Bounds.min.x) / m_Dimension;
        float zStep = (m_Bounds.max.z - m_Bounds.min.z) / m_Dimension;

        Vector3[] verts = m_Mesh.vertices;

        for (int i = 0; i < m_VertexCount; ++i)
        {
            float s = (verts[i].x - m_Bounds.min.x) / xStep;
            float t = (verts[i].z - m_Bounds.min.z) / zStep;

            // Rounds each vertex to its nearest grid slot. Slots past the buffer end are skipped
            // and keep -1, which Update then ignores.
            float index = t * (m_Dimension + 1) + s + 0.5f;

            if (index < m_Indices.Length)
            {
                m_Indices[(int)index] = i;
            }
        }

        StartCoroutine(ShowImpulse());

    
    }

        void Update()
        {
            if (m_PhotoDevelop != null)
            {
                InputHandle();   
            }

            int[] buffer;
            if (m_Swap)
            {
                ProcessRipple(m_Buffer1, m_Buffer2);
                buffer = m_Buffer2;
            }
            else
            {
                ProcessRipple(m_Buffer2, m_Buffer1);
                buffer = m_Buffer1;
            }
            m_Swap = !m_Swap;

            int invertedIndex;
            Color[] verts = new Color[m_VertexCount];

            for (int i = 0; i < buffer.Length; i++)
            {

                invertedIndex = m_Indices[i];
                if (invertedIndex == -1)
                {
                    continue;
                }

                verts[invertedIndex] = m_VertexColor[invertedIndex];

                // Maps the height into 0 to 1 around a midpoint of 0.5. Example: with
                // m_MaxWaveHeight at 100, a height of 50 gives 0.75, and anything beyond ±100
                // clamps to 1 or 0. Green and blue are zeroed.
                verts[invertedIndex].r = Mathf.InverseLerp((-m_MaxWaveHeight), m_MaxWaveHeight, buffer[i]);
                verts[invertedIndex].g = 0;
                verts[invertedIndex].b = 0;
            }

            m_Mesh.colors = verts;
        }
    

        void InputHandle()
        {
            InputManager.InputDetails[] inputs = InputManager.GetAllInputs();

            for (int i = 0; i < inputs.Length; ++i)
            {
                Ray ray = PlayerCamera.m_This.m_Camera.ScreenPointToRay(inputs[i].GetLastPosition());
                RaycastHit info;

                // The bit mask limits the ray to the layer named Loading, so colliders on other
                // layers in front do not take the touch.
                if (Physics.Raycast(ray, out info, Mathf.Infinity, 1 << LayerMask.NameToLayer("Loading")))
                {
                    
                    int column;
                    int row;

                    // UVs are clamped to 0.01–0.99 so the computed column and row stay within the
                    // grid.
                    FindWaterDimension(Mathf.Clamp(info.textureCoord.x, 0.01f, 0.99f), Mathf.Clamp(info.textureCoord.y, 0.01f, 0.99f), out column, out row);


                    // Unlike the mesh-height version, holding still also keeps stamping ripples.
                    // Cells found in the edge list are skipped.
                    if (inputs[i].GetInputState() == InputState.DragBegin ||
                        inputs[i].GetInputState() == InputState.Drag ||
                        inputs[i].GetInputState() == InputState.Hold ||
                        inputs[i].GetInputState() == InputState.HoldBegin)
                    {
						int idx = row * (m_Dimension + 1) + column;
						if(!m_EdgeIndices.Contains(idx))
						{
							RippleAtPoint(column, row);
						}
                    }


                }
            }
        }

    public void RippleAtPoint(int x, int y)
    {
        int index = y * (m_Dimension + 1) + x;
        m_Buffer1[index] = m_WaterForce;

        m_Buffer1[index - 1] = m_WaterForce;
        m_Buffer1[index + 1] = m_WaterForce;
        m_Buffer1[index + (m_Dimension + 1)] = m_WaterForce;
        m_Buffer1[index + (m_Dimension + 1) + 1] = m_WaterForce;
        m_Buffer1[index + (m_Dimension + 1) - 1] = m_WaterForce;
        m_Buffer1[index - (m_Dimension + 1)] = m_WaterForce;
        m_Buffer1[index - (m_Dimension + 1) + 1] = m_WaterForce;
        m_Buffer1[index - (m_Dimension + 1) - 1] = m_WaterForce;
        
    }   

    void ProcessRipple(int[] source, int[] dest)
    {
        int indexCheck;

        int indexLeft;
        int indexRight;
        int indexUp;
        int indexDown;
        int index;

        for (int y = 1; y < m_Dimension - 1; ++y)
        {
            for (int x = 1; x < m_Dimension; ++x)
            {
                index = y * (m_Dimension + 1) + x;

                indexLeft = index - 1;
                indexRight = index + 1;
                indexUp = index - (m_Dimension + 1);
                indexDown = index + (m_Dimension + 1);

                // The index variables are reused to hold neighbour heights; a neighbour outside
                // the buffer counts as 0.
                indexLeft = (indexLeft >= 0 && indexLeft < m_VertexCount) ? source[indexLeft] : 0;
                indexRight = (indexRight >= 0 && indexRight < m_VertexCount) ? source[indexRight] : 0;
                indexUp = (indexUp >= 0 && indexUp < m_VertexCount) ? source[indexUp] : 0;
                indexDown = (indexDown >= 0 && indexDown < m_VertexCount) ? source[indexDown] : 0;

                int newHeight = (indexLeft + indexRight + indexUp + indexDown) >> 1;

                dest[index] = newHeight - dest[index];
                // Near-flat cells, with an absolute height under 10, are multiplied by a random
                // integer from 1 up to m_NoiseMult - 1, so calm water keeps a faint shimmer.
                // Example: 6 times 3 gives 18, and a damp of 0.9 then yields 16.
                if (Mathf.Abs(dest[index]) < 10)
                {
                    dest[index] *= Random.Range(1, m_NoiseMult);
                }

                dest[index] = (int)(dest[index] * m_Damp);
            }
        }
    }

    IEnumerator ShowImpulse()
    {
        while (true)
        {
            // Waits a random 1 to 5 seconds, then ripples at a cell picked so that it and its eight
            // neighbours lie among the cells that ProcessRipple steps: column 2 to m_Dimension - 2,
            // row 2 to m_Dimension - 3.
            yield return new WaitForSeconds(Random.Range(1.0f, 5.0f));

            RippleAtPoint(Random.Range(2, m_Dimension - 1), Random.Range(2, m_Dimension - 2));
        }
    }

    /// <summary>
    /// Converts a UV pair to a cell counted from the far edge: the fraction 1 - u of the width,
    /// divided by one cell width. Example: with a side of 20 cells, u = 0.52 gives 9.6, which
    /// truncates to column 9.
    /// </summary>
    public void FindWaterDimension(float posX, float posY, out int col, out int row)
    {
        float xStep = (m_Bounds.max.x - m_Bounds.min.x) / m_Dimension;
        float zStep = (m_Bounds.max.z - m_Bounds.min.z) / m_Dimension;

        float markX = (m_Bounds.max.x - m_Bounds.min.x) - ((m_Bounds.max.x - m_Bounds.min.x) * posX);
        float markZ = (m_Bounds.max.z - m_Bounds.min.z) - ((m_Bounds.max.z - m_Bounds.min.z) * posY);

        col = (int)(markX / xStep);
        row = (int)(markZ / zStep);
    }
}
