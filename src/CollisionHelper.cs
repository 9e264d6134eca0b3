/*
 * Overlap tests between simple 3D primitives: axis-aligned boxes given as center and half sizes,
 * spheres, capped cylinders, ray against triangle, and cone against point. Every method is static
 * and keeps no state. Vectors are passed by ref, and each test returns false as soon as one check
 * fails.
 */
namespace Briletro
{
	using UnityEngine;

	/// <summary>
	/// Contains helper methods for finding intersections on collision detection primitives.
	/// </summary>
	public static class CollisionHelper
	{
		/// <summary>
		/// Checks if two AABBs, given by their centers and half sizes, overlap.
		/// </summary>
		public static bool IntersectAABBAABB(ref Vector3 v1, ref Vector3 r1, ref Vector3 v2, ref Vector3 r2)
		{
			// Per-axis separation test: the boxes are apart once the center distance on any axis
			// exceeds the summed half sizes. Equal distance counts as touching and still returns
			// true.
			if (MathHelper.Abs(v1.x - v2.x) > r1.x + r2.x)
			{
				return false;
			}
			if (MathHelper.Abs(v1.z - v2.z) > r1.z + r2.z)
			{
				return false;
			}
			if (MathHelper.Abs(v1.y - v2.y) > r1.y + r2.y)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks if the point is within the AABB.
		/// </summary>
		public static bool IntersectAABBPoint(ref Vector3 v1, ref Vector3 r1, ref Vector3 v2)
		{
			// Same check with the point treated as a zero-size box, so points on a face are
			// inside.
			if (MathHelper.Abs(v1.x - v2.x) > r1.x)
			{
				return false;
			}
			if (MathHelper.Abs(v1.z - v2.z) > r1.z)
			{
				return false;
			}
			if (MathHelper.Abs(v1.y - v2.y) > r1.y)
			{
				return false;
			}
			return true;
		}

		public static bool IntersectSphereSphere(ref Vector3 v1, float r1, ref Vector3 v2, float r2)
		{
			var x = v2.x - v1.x;
			var y = v2.y - v1.y;
			var z = v2.z - v1.z;
			var r = r1 + r2;
			// Squared lengths are compared so no square root is needed; touching spheres (lv ==
			// lr) count as intersecting.
			var lv = x*x + y*y + z*z;
			var lr = r*r;

			return lv <= lr ? true : false;
		}

		public static bool IntersectSpherePoint(ref Vector3 v1, float r1, ref Vector3 v2)
		{
			var x = v2.x - v1.x;
			var y = v2.y - v1.y;
			var z = v2.z - v1.z;
			var lv = x*x + y*y + z*z;
			var lr = r1*r1;

			return lv <= lr ? true : false;
		}

		// http://www.flipcode.com/archives/Intersection_Testing_Cylinder.shtml

		public static bool IntersectCylinderPoint(ref Vector3 start1, ref Vector3 end1, float r1, ref Vector3 v1)
		{
			// Cylinder = p1, p2, r
			// Point = v1

			var B = end1 - start1;
			var B2 = v1 - start1;

			// t1 is the point's projection onto the axis scaled by the axis length. A negative
			// value is behind the start cap; a value above D (squared axis length) is past the end
			// cap.
			var t1 = Vector3.Dot(B2, B);
			if (t1 < 0)
			{
				return false;
			}

			var D = B.sqrMagnitude;
			if (t1 > D)
			{
				return false;
			}

			// Squared distance from the axis is |B2|² minus t1²/D. Example: axis (0,0,0)-(0,2,0),
			// point (1,1,0): t1=2, D=4, P=2-1=1, so r1=1 still hits.
			var P = B2.sqrMagnitude - (t1*t1)/D;
			var R2 = r1*r1;

			if (P > R2)
			{
				return false;
			}

			return true;
		}

		public static bool IntersectRayTriangle(
			ref Vector3 origin,
			ref Vector3 direction,
			ref Vector3 v1,
			ref Vector3 v2,
			ref Vector3 v3,
			out float resultT,
			out float resultU,
			out float resultV
		)
		{
			Vector3 e = v2 - v1;
			Vector3 t = v3 - v1;
			Vector3 p = Vector3.Cross(direction, t);

			float det = Vector3.Dot(e, p);
			// Only det above epsilon continues, so triangles facing away by winding, and rays
			// parallel to the plane, report no hit. u and v stay scaled by det, are compared with
			// it, and are divided only once at the end.
			if (det > Mathf.Epsilon)
			{
				Vector3 s = origin - v1;
				float u = Vector3.Dot(s, p);
				if (u >= 0 && u <= det)
				{
					Vector3 q = Vector3.Cross(s, e);
					float v = Vector3.Dot(direction, q);
					if (v >= 0 && u + v <= det)
					{
						float invDet = 1.0f/det;
						resultT = Vector3.Dot(t, q)*invDet;
						resultU = u*invDet;
						resultV = v*invDet;
						return true;
					}
				}
			}

			resultT = 0.0f;
			resultU = 0.0f;
			resultV = 0.0f;
			return false;
		}

		/// <summary>
		/// Note: angle is 360 deg and not 180 deg (radians or not).
		/// </summary>
		/// <param name="origin"></param>
		/// <param name="direction"></param>
		/// <param name="angle"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static bool IntersectConePoint(ref Vector3 origin, ref Vector3 direction, float angle, ref Vector3 point)
		{
			if (angle <= 0.0f)
			{
				return false;
			}

			var triOrigin = point - origin;
			// The direction vector's length is the cone's reach; points farther from origin than
			// that are outside.
			if (triOrigin.sqrMagnitude > direction.sqrMagnitude)
			{
				return false;
			}

			if (angle >= (360.0f))
			{
				return true;
			}

			var dot = Vector3.Dot(triOrigin.normalized, direction.normalized);
			// angle is the full opening in degrees, so half of it is tested. Example: 90 gives cos
			// 45° ≈ 0.707, and the point's dot must be larger.
			var cosAngle = Mathf.Cos((angle * 0.5f) * Mathf.Deg2Rad);

			if (dot <= cosAngle)
			{
				return false;
			}

			return true;
		}
	}
}
