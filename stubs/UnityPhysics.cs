/*
 * Stand-in for the Unity engine's physics: box, sphere and mesh colliders and the CharacterController,
 * Physics.Raycast against them (a MeshCollider's hit gives the texture coordinate from the triangle's
 * uv) with a layer mask, LayerMask's layer names, and trigger callbacks (OnTriggerEnter, Stay, Exit)
 * when a trigger's bounds overlap another collider's. No rigid bodies and no forces.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds => WorldBounds();
		internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default(RaycastHit); return false; }

		// The world bounds of a box given in local space.
		internal Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for(int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1))));
			return b;
		}

		// Ray against a box given in local space (the slab test, in the box's own space).
		internal bool RaycastBox(Ray ray, Vector3 center, Vector3 size, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for(int i = 0; i < 3; i++)
			{
				float h = size[i] * 0.5f;
				if(Math.Abs(d[i]) < 1e-8f)
				{
					if(o[i] < -h || o[i] > h)
						return false;
					continue;
				}
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if(t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if(t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			// A ray that starts inside the box takes its exit distance here, so the box is hit,
			// unlike Unity, whose raycasts miss a collider that contains the ray's origin.
			float dist = near >= 0f ? near : far;
			if(near > far || dist < 0f || dist > maxDistance)
				return false;
			Vector3 n = Vector3.zero;
			n[axis] = -Math.Sign(d[axis]);
			hit = new RaycastHit { point = ray.GetPoint(dist), distance = dist, normal = transform.TransformDirection(n).normalized, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() => BoxBounds(center, size);
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => RaycastBox(ray, center, size, out hit, maxDistance);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		float WorldRadius() { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius() * 2f);
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius(), b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			if(disc < 0f)
				return false;
			float dist = -b - (float)Math.Sqrt(disc);
			// A ray starting inside the sphere likewise hits the far side, where Unity would miss.
			if(dist < 0f)
				dist = -b + (float)Math.Sqrt(disc);
			if(dist < 0f || dist > maxDistance)
				return false;
			hit = new RaycastHit { point = ray.GetPoint(dist), distance = dist, normal = (ray.GetPoint(dist) - c).normalized, collider = this };
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds WorldBounds() => sharedMesh == null ? base.WorldBounds() : BoxBounds(sharedMesh.bounds.center, sharedMesh.bounds.size);

		// Ray against each triangle (Moller-Trumbore), nearest hit; textureCoord from the triangle's uv.
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			if(sharedMesh == null)
				return false;
			Vector3[] v = sharedMesh.vertices;
			Vector2[] uv = sharedMesh.uv;
			int[] tris = sharedMesh.triangles;
			bool found = false;
			for(int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = transform.TransformPoint(v[tris[i]]), b = transform.TransformPoint(v[tris[i + 1]]), c = transform.TransformPoint(v[tris[i + 2]]);
				Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// Triangles are hit from either side, unlike Unity, which by default
				// (Physics.queriesHitBackfaces false) skips back faces.
				if(Math.Abs(det) < 1e-9f)
					continue;
				Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, dist = Vector3.Dot(e2, q) / det;
				if(u < 0f || w < 0f || u + w > 1f || dist < 0f || dist > maxDistance || (found && dist >= hit.distance))
					continue;
				Vector2 tc = uv.Length == v.Length ? uv[tris[i]] * (1f - u - w) + uv[tris[i + 1]] * u + uv[tris[i + 2]] * w : Vector2.zero;
				hit = new RaycastHit { point = ray.GetPoint(dist), distance = dist, normal = Vector3.Cross(e1, e2).normalized, collider = this, textureCoord = tc, triangleIndex = i / 3 };
				found = true;
			}
			return found;
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	// A capsule that moves by Move and stands on the ground plane at its transform's height.
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		internal override Bounds WorldBounds() => BoxBounds(center, new Vector3(radius * 2f, height, radius * 2f));
		/// <summary>
		/// A box of the capsule's width and height stands in for the capsule here and in the
		/// bounds, unlike Unity, which uses the rounded shape.
		/// </summary>
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => RaycastBox(ray, center, new Vector3(radius * 2f, height, radius * 2f), out hit, maxDistance);
		/// <summary>
		/// Collides with nothing: y = 0 is the only ground, giving Below when the move ends at or
		/// under it, unlike Unity, which sweeps the capsule against colliders and can also report
		/// Sides or Above.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			bool below = p.y <= 0f;
			transform.position = new Vector3(p.x, Math.Max(p.y, 0f), p.z);
			return below ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	/// <summary>
	/// Empty, unlike Unity's Collision, which carries contacts, the other collider and relative
	/// velocity.
	/// </summary>
	public class Collision { }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public int triangleIndex { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider == null ? null : collider.transform;
	}

	public struct LayerMask
	{
		// The project's layers: Unity's built-in ones, then the game's.
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Loading" };
		public static int NameToLayer(string name) => Array.IndexOf(s_Names, name);
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> s_Overlaps = new HashSet<(Collider, Collider)>();

		internal static void Reset() { s_Overlaps.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach(Collider c in Object.FindObjectsOfType<Collider>())
				if(c.enabled)
					all.Add(c);
			return all;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach(Collider c in Colliders())
			{
				if((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				if(c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);

		// Pairs of a trigger and another collider whose bounds overlap: Enter when they begin to,
		// Stay while they do, Exit when they stop; each object's scripts hear of the other's collider.
		internal static void UpdateTriggers()
		{
			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			// Overlap means intersecting world bounding boxes, unlike Unity, which tests the
			// colliders' actual shapes.
			foreach(Collider trigger in all)
				foreach(Collider other in all)
					if(trigger.isTrigger && other != trigger && other.gameObject != trigger.gameObject
						&& !(other.isTrigger && now.Contains((other, trigger))) && trigger.bounds.Intersects(other.bounds))
						now.Add((trigger, other));
			foreach((Collider a, Collider b) in now)
				Send(a, b, s_Overlaps.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach((Collider a, Collider b) in s_Overlaps)
				if(!now.Contains((a, b)))
					Send(a, b, "OnTriggerExit");
			s_Overlaps = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			if(a != null && a.gameObject.activeInHierarchy)
				a.gameObject.SendMessage(message, b);
			if(b != null && b.gameObject.activeInHierarchy)
				b.gameObject.SendMessage(message, a);
		}
	}
}
