// Stand-in for the game engine: colliders and ray, sphere and capsule casts against the colliders the code has placed (tested on their world bounds).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> _all = new List<Collider>();
		public Collider() { _all.Add(this); }
		public bool enabled { get; set; } = true;
		// 自分の空間での範囲。部品の種類ごとに決まる
		internal virtual bool LocalBounds(out Bounds b) { b = new Bounds(); return false; }
		// 自分の空間の範囲の八隅を世界へ写した範囲
		public Bounds bounds
		{
			get
			{
				Bounds local;
				if (!LocalBounds(out local) || transform == null) return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
				Vector3 mn = local.min, mx = local.max;
				var w = new Vector3[8];
				for (int i = 0; i < 8; i++) {
					w[i] = transform.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z));
				}
				return Physics.Enclose(w);
			}
		}
		internal bool Live { get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Physics.Cast(this, ray.origin, ray.direction, 0f, maxDistance, out hitInfo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
		internal override bool LocalBounds(out Bounds b) { b = new Bounds(center, size); return true; }
	}

	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override bool LocalBounds(out Bounds b)
		{
			var v = sharedMesh != null ? sharedMesh.vertices : null;
			b = Physics.Enclose(v);
			return v != null && v.Length > 0;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// 点をすべて囲む範囲
		internal static Bounds Enclose(Vector3[] points)
		{
			if (points == null || points.Length == 0) return new Bounds();
			Vector3 mn = points[0], mx = points[0];
			foreach (var p in points) {
				mn = new Vector3(Math.Min(mn.x, p.x), Math.Min(mn.y, p.y), Math.Min(mn.z, p.z));
				mx = new Vector3(Math.Max(mx.x, p.x), Math.Max(mx.y, p.y), Math.Max(mx.z, p.z));
			}
			return new Bounds((mn + mx) * 0.5f, mx - mn);
		}
		// 範囲を半径ぶん広げた箱と光線の交差 (slab 法)。当たった面の法線も返す。始点が箱の中なら当たらない (エンジンと同じ)
		internal static bool Cast(Collider c, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			Vector3 bmn = b.min, bmx = b.max;
			// Widening the bounds by the radius on every side sweeps a box with square corners.
			// Near its edges and corners, a sphere that Unity's true swept sphere would pass by
			// still reports a hit here.
			float[] mn = { bmn.x - radius, bmn.y - radius, bmn.z - radius }, mx = { bmx.x + radius, bmx.y + radius, bmx.z + radius };
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-8f) {
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0) return false;
			Vector3 n = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
			hit.normal = n;
			hit.distance = tmin;
			hit.point = origin + dir * tmin - n * radius;
			hit.collider = c;
			return true;
		}
		static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (var c in Collider._all.ToArray()) {
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (Cast(c, origin, dir, radius, maxDistance, out h)) hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(CastAll(ray.origin, ray.direction, 0f, maxDistance, layerMask), out hitInfo);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(CastAll(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return First(CastAll(origin, direction, radius, maxDistance, layerMask), out hitInfo);
		}
		// 両端の球を流して近いほうを当たりとする
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			// Only the two end spheres are swept. A collider that the middle of the capsule would
			// strike but neither end reaches is therefore missed, unlike Unity, which sweeps the
			// whole capsule.
			var hits = CastAll(point1, direction, radius, maxDistance, layerMask);
			hits.AddRange(CastAll(point2, direction, radius, maxDistance, layerMask));
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return First(hits, out hitInfo);
		}
		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			var hits = CastAll(origin, direction, 0f, maxDistance, layerMask);
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++) results[i] = hits[i];
			return n;
		}
	}

	public class Collider2D : Behaviour
	{
		internal static readonly List<Collider2D> _all = new List<Collider2D>();
		public Collider2D() { _all.Add(this); }
		public Vector2 offset { get; set; }
		internal bool Live { get { return this != null && enabled && gameObject != null && gameObject.activeInHierarchy; } }
		internal virtual bool ContainsLocal(Vector3 p) { return false; }
		// 世界の点を自分の空間へ戻し、自分の XY 平面で形に入るかを見る
		public bool OverlapPoint(Vector2 point)
		{
			return ContainsLocal(transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z)));
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override bool ContainsLocal(Vector3 p)
		{
			return Math.Abs(p.x - offset.x) <= size.x * 0.5f && Math.Abs(p.y - offset.y) <= size.y * 0.5f;
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		// 光線と各 2D 部品の平面との交点が形の中にあれば当たり。近い順に返す
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			foreach (var c in Collider2D._all.ToArray()) {
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Transform t = c.transform;
				Vector3 lo = t.InverseTransformPoint(ray.origin), ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
				if (Math.Abs(ld.z) < 1e-8f) continue;
				float k = -lo.z / ld.z;
				if (k < 0f) continue;
				Vector3 lp = lo + ld * k;
				if (!c.ContainsLocal(lp)) continue;
				Vector3 wp = t.TransformPoint(lp);
				float d = (wp - ray.origin).magnitude;
				if (d > distance) continue;
				hits.Add(new RaycastHit2D { point = wp, normal = -ray.direction, distance = d, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
