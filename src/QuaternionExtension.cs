/*
 * Quaternion helpers. Conjugate negates the vector part. CreateFromMatrix reads a 4x4 matrix's
 * upper-left 3x3 block, which gives a unit quaternion only for a pure rotation. It branches on the
 * trace or on the largest diagonal element so the square root stays large and s is never near
 * zero. For example, the identity matrix has trace 3, so s = 4 and the result is (0, 0, 0, 1).
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Quaternion の計算
	/// </summary>
	public static class QuaternionExtension
	{
		// 共役 (単位クォータニオンなら逆回転)
		public static Quaternion Conjugate(this Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		// 行列の回転部分からクォータニオンを作る
		public static void CreateFromMatrix(ref Matrix4x4 m, out Quaternion result)
		{
			float trace = m.m00 + m.m11 + m.m22;
			if (trace > 0.0f) {
				float s = Mathf.Sqrt(trace + 1.0f) * 2.0f;
				result = new Quaternion((m.m21 - m.m12) / s, (m.m02 - m.m20) / s, (m.m10 - m.m01) / s, 0.25f * s);
			}
			else if (m.m00 > m.m11 && m.m00 > m.m22) {
				float s = Mathf.Sqrt(1.0f + m.m00 - m.m11 - m.m22) * 2.0f;
				result = new Quaternion(0.25f * s, (m.m01 + m.m10) / s, (m.m02 + m.m20) / s, (m.m21 - m.m12) / s);
			}
			else if (m.m11 > m.m22) {
				float s = Mathf.Sqrt(1.0f + m.m11 - m.m00 - m.m22) * 2.0f;
				result = new Quaternion((m.m01 + m.m10) / s, 0.25f * s, (m.m12 + m.m21) / s, (m.m02 - m.m20) / s);
			}
			else {
				float s = Mathf.Sqrt(1.0f + m.m22 - m.m00 - m.m11) * 2.0f;
				result = new Quaternion((m.m02 + m.m20) / s, (m.m12 + m.m21) / s, 0.25f * s, (m.m10 - m.m01) / s);
			}
		}
	}
}
