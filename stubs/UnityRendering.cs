/*
 * Stand-in for the Unity engine's rendering side, which draws nothing here: Mesh (keeping vertices, uv,
 * triangles, normals, colours and bounds), MeshFilter, Renderer, Material, textures and sprites, Camera
 * (its projection between world, screen and viewport follows its transform, field of view and Screen's
 * size), Resources.Load (a blank placeholder texture named after the path, since the art is missing),
 * Gizmos, and Handheld's full-screen movie player, which prints what it would play.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Triangles = new int[0];
		Vector3[] m_Normals = new Vector3[0];
		Color[] m_Colors = new Color[0];
		public Bounds bounds;

		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = (Vector2[])value.Clone(); }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
		public int vertexCount => m_Vertices.Length;

		public void Clear()
		{
			m_Vertices = new Vector3[0]; m_Uv = new Vector2[0]; m_Triangles = new int[0]; m_Normals = new Vector3[0]; m_Colors = new Color[0];
			bounds = default(Bounds);
		}

		public void RecalculateBounds()
		{
			bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
			foreach(Vector3 v in m_Vertices)
				bounds.Encapsulate(v);
		}

	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material() { }
		public Material(Material source) { m_Colors = new Dictionary<string, Color>(source.m_Colors); mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
	}

	public class Renderer : Component
	{
		Material m_Shared;
		Material m_Own;
		public bool enabled = true;
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// As in Unity, the first use of material gives this renderer its own copy of the shared one.
		public Material sharedMaterial { get => m_Own ?? m_Shared; set { m_Shared = value; m_Own = null; } }
		public Material material
		{
			get => m_Own ?? (m_Own = m_Shared == null ? new Material() : new Material(m_Shared));
			set => m_Own = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public static class Resources
	{
		// The game's art is missing: every path loads a blank placeholder texture named after it.
		public static Object Load(string path, Type systemTypeInstance) =>
			typeof(Texture).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(Object) ? new Texture2D(4, 4) { name = path } : null;
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Object.FindObjectOfType<Camera>();

		float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float ndcX = local.x / (local.z * TanHalf * aspect), ndcY = local.y / (local.z * TanHalf);
			return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * TanHalf * aspect, (position.y * 2f - 1f) * TanHalf, 1f) * position.z;
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1f)) - transform.position;
			return new Ray(transform.position + dir.normalized * nearClipPlane, dir);
		}
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		// The device's full-screen movie player; here it prints what it would play and returns at once.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld plays " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}
}

namespace UnityEngine.Video
{
	// The video player's namespace; StreamMovieAsset names it but calls nothing in it.
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
}
