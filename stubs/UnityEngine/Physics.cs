// Stand-in for Unity's physics queries and camera: Collider, BoxCollider, MeshCollider (the plane primitive's),
// Physics, LayerMask, Camera. Not the engine; exact ray and sphere tests against boxes and the plane.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A box of half-size h around c in the object's local space, carried by its full world transform.
	public class Collider : Component
	{
		public bool enabled = true;
		[SerializeField] internal Vector3 c, h = Vector3.one * 0.5f;
		static float A(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static Vector3 Axis(int i, float f) => new Vector3(i == 0 ? f : 0, i == 1 ? f : 0, i == 2 ? f : 0);

		internal bool Cast(Ray r, out float dist)
		{
			Vector3 o = transform.InverseTransformPoint(r.origin), d = transform.InverseTransformPoint(r.origin + r.direction) - o;
			float lo = float.NegativeInfinity, hi = float.PositiveInfinity;
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = A(o, i), di = A(d, i), a = A(c, i) - A(h, i), b = A(c, i) + A(h, i);
				if (Math.Abs(di) < 1e-9f) { if (oi < a || oi > b) return false; continue; }
				float t1 = (a - oi) / di, t2 = (b - oi) / di;
				lo = Math.Max(lo, Math.Min(t1, t2)); hi = Math.Min(hi, Math.Max(t1, t2));
			}
			dist = lo;
			return lo <= hi && lo >= 0;
		}

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 center = transform.TransformPoint(c), res = center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 ax = transform.TransformPoint(c + Axis(i, A(h, i))) - center;
				float len = ax.magnitude;
				if (len < 1e-9f) continue;
				res += ax / len * Mathf.Clamp(Vector3.Dot(p - center, ax / len), -len, len);
			}
			return res;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get => c; set => c = value; }
		public Vector3 size { get => h * 2; set => h = value / 2; }
	}

	/// <summary>
	/// Every MeshCollider in this stub is a flat 10 by 10 box in local x and z, whatever its mesh;
	/// Unity's MeshCollider takes its shape from the mesh.
	/// </summary>
	public class MeshCollider : Collider { public MeshCollider() { h = new Vector3(5, 0, 5); } }

	public struct LayerMask
	{
		public static int NameToLayer(string n) => n switch { "Default" => 0, "Cubele" => 8, "HitPlane" => 9, _ => -1 };
	}

	public static class Physics
	{
		// Enabled colliders on live active objects in the mask; -1 is every layer.
		static List<Collider> All(int mask) => Engine.objs.Where(g => g.activeInHierarchy && ((mask >> g.layer) & 1) != 0)
			.SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled).ToList();

		public static RaycastHit[] RaycastAll(Ray r, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			var l = new List<RaycastHit>();
			foreach (var c in All(layerMask))
				if (c.Cast(r, out float d) && d <= maxDistance) l.Add(new RaycastHit { collider = c, distance = d, point = r.GetPoint(d) });
			// Hits come back sorted nearest first in this stub; Unity's RaycastAll promises no
			// order.
			return l.OrderBy(x => x.distance).ToArray();
		}

		public static bool Raycast(Ray r, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			var a = RaycastAll(r, maxDistance, layerMask);
			hit = a.FirstOrDefault();
			return a.Length > 0;
		}

		public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask = -1) =>
			All(layerMask).Where(c => (c.Closest(p) - p).sqrMagnitude <= radius * radius).ToArray();
	}

	// Perspective, looking along transform.forward; the aspect follows Screen.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;
		public float aspect => (float)Screen.width / Screen.height;
		/// <summary>
		/// Picks the first enabled camera on an active object and ignores tags; Unity's Camera.main
		/// is the camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objs.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);
		float Tan => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 d = transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * Tan * aspect, (p.y / Screen.height * 2 - 1) * Tan, 1);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / (l.z * Tan * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * Tan) + 1) / 2 * Screen.height, l.z);
		}
	}
}
