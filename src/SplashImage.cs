/*
 * Cycles two renderers through randomly chosen concept textures loaded from Resources. One fades
 * in as the other fades out over five seconds, holds for three, then a new image is loaded into
 * the hidden renderer and the fade runs the other way. Each image starts at a random spot around a
 * fixed centre and drifts back toward it and along negative z every frame. FadeInIndex names the
 * renderer currently fading in, and m_ImageIndex keeps the two slots on different images.
 */
using UnityEngine;

public class SplashImage : MonoBehaviour
{
	private float m_FadeTimeMax = 5;
	private float m_DisplayTimeMax = 3;

	private float m_FadeTime = 0;
	private float m_DisplayTime = 0;

	private bool m_Fading = false;
	private bool m_Displaying = false;


	private bool m_FirstFade = true;

	public string[] m_ImageName;
	public Vector2[] m_ImageScale;
	public Texture2D[] m_ImageTexture;

	int FadeInIndex = 0;
	public int[] m_ImageIndex;
	private float[] m_ImageAlpha;

	private Vector3[] m_ImageStartPosition;
	private Vector3[] m_ImageDirection;

	private Vector3 m_CenterPoint = new Vector3(1.25f, 0.333f, 0);
	public Renderer[] m_Renderer;

	void Start ()
	{
		m_ImageTexture = new Texture2D[m_ImageName.Length];

		// Setup array indices /////////////////////
		m_ImageIndex = new int[2];
		m_ImageIndex[0] = 0;
		m_ImageIndex[1] = 1;

		// Setup alpha values of sprites //////////////
		m_ImageAlpha = new float[2];
		m_ImageAlpha[0] = 0;
		m_ImageAlpha[1] = 0;

		// Setup start positions of sprites /////////////////
		m_ImageStartPosition = new Vector3[2];
		m_ImageStartPosition[0] = Vector3.zero;
		m_ImageStartPosition[1] = Vector3.zero;

		// Setup directions ///////////////////
		m_ImageDirection = new Vector3[2];
		m_ImageDirection[0] = Vector3.zero;
		m_ImageDirection[1] = Vector3.zero;


		// Set images
		SetImage(0);
		SetImage(1);

		// Set 2nd image color to zero
		m_Renderer[1].material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 0));

		// Start fading
		m_Fading = true;
		m_FadeTime = m_FadeTimeMax;
	}

	void SetImage(int renderIndex)
	{
		// Select image
		m_ImageIndex[renderIndex] = Random.Range(0, m_ImageName.Length);
		// Rerolls until the two slots differ. In Start, slot 1 still holds its preset 1, so the
		// first pick for slot 0 avoids image 1.
		while (m_ImageIndex[0] == m_ImageIndex[1])
		{
			// Choose different image
			m_ImageIndex[renderIndex] = Random.Range(0, m_ImageName.Length);
		}
		m_ImageTexture[renderIndex] = (Texture2D)Resources.Load("Concept/" + m_ImageName[m_ImageIndex[renderIndex]], typeof(Texture2D));
		// m_ImageScale below is indexed by image, so it must run parallel to m_ImageName.
		m_Renderer[renderIndex].material.mainTexture = m_ImageTexture[renderIndex];

		// Set scale
		m_Renderer[renderIndex].transform.localScale = new Vector3(m_ImageScale[m_ImageIndex[renderIndex]].x, m_ImageScale[m_ImageIndex[renderIndex]].y, 1);

		// Set position
		float xPositionArea = 1.5f;
		float yPositionArea = 1.333f;
		m_ImageStartPosition[renderIndex] = new Vector3(Random.Range(-xPositionArea, xPositionArea), Random.Range(-yPositionArea, yPositionArea), transform.position.z) + m_CenterPoint;
		m_Renderer[renderIndex].transform.position = m_ImageStartPosition[renderIndex];

		// Set direction
		m_ImageDirection[renderIndex] = (Vector3.forward - m_Renderer[renderIndex].transform.position) + m_CenterPoint;
		// The x and y drift is the negated random offset times 0.05. At position (2.0, 1.0) the
		// offset is (0.75, 0.667), giving (-0.0375, -0.0333, -0.05) units per second.
		m_ImageDirection[renderIndex] = new Vector3(m_ImageDirection[renderIndex].x, m_ImageDirection[renderIndex].y, -1) * 0.05f;
	}

	void Update ()
	{
		if (m_Fading)
		{
			// Fade in and out
			m_FadeTime -= Time.deltaTime;
			// fadeValue falls from 1 to 0, and the incoming renderer gets 1 - fadeValue; for
			// example, 2 s in, fadeValue is 0.6 and the incoming alpha is 0.4.
			float fadeValue = m_FadeTime / m_FadeTimeMax;
			if (FadeInIndex == 0)
			{
				// On the first fade renderer 1 is already at alpha 0 from Start, so only renderer
				// 0 fades in.
				if (!m_FirstFade)
				{
					m_Renderer[1].material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, fadeValue));
				}
				m_Renderer[0].material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 1 - fadeValue));
			}
			else
			{
				m_Renderer[0].material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, fadeValue));
				m_Renderer[1].material.SetColor("_Color", new Color(0.6f, 0.6f, 0.6f, 1 - fadeValue));
			}
			
			// Finished fading
			if (m_FadeTime <= 0)
			{
				m_Fading = false;
				m_Displaying = true;
				m_DisplayTime = m_DisplayTimeMax;
			}
		}
		
		// When displaying, count down before fading
		if (m_Displaying)
		{
			m_DisplayTime -= Time.deltaTime;
			
			// Finished displaying
			if (m_DisplayTime <= 0)
			{
				m_FirstFade = false;
				
				// Change images
				if (FadeInIndex == 0)
				{
					FadeInIndex = 1;
				}
				else
				{
					FadeInIndex = 0;
				}
				// The renderer now fading in is the one left at alpha 0, so its image is swapped
				// while it is hidden.
				SetImage(FadeInIndex);

				m_Fading = true;
				m_Displaying = false;
				m_FadeTime = m_FadeTimeMax;
			}
		}

		m_Renderer[0].transform.Translate(m_ImageDirection[0] * Time.deltaTime);
		m_Renderer[1].transform.Translate(m_ImageDirection[1] * Time.deltaTime);

	}
}
