/*
 * Static helpers that multiply two 4x4 matrices, build a rotation matrix from a quaternion and
 * fill a matrix from a flat array, each writing its result through a ref or out parameter.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Matrix4x4 の計算 (列ベクトル、result = a * b)
	/// </summary>
	public static class Matrix4x4Extension
	{
		public static void Multiply(ref Matrix4x4 a, ref Matrix4x4 b, out Matrix4x4 result)
		{
			// result is reset before a and b are read, so passing the same variable as result and
			// as a or b zeroes that input first.
			result = new Matrix4x4();
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					result[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
		}

		// 回転行列を作る
		public static void CreateFromQuaternion(ref Quaternion q, out Matrix4x4 result)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			result = Matrix4x4.identity;
			// Assumes a unit quaternion. Example: 90 degrees about z, q = (0, 0, 0.7071, 0.7071),
			// gives m00 = 0, m01 = -1, m10 = 1, m11 = 0; row and column 3 stay as identity.
			result.m00 = 1.0f - 2.0f * (yy + zz);
			result.m01 = 2.0f * (xy - wz);
			result.m02 = 2.0f * (xz + wy);
			result.m10 = 2.0f * (xy + wz);
			result.m11 = 1.0f - 2.0f * (xx + zz);
			result.m12 = 2.0f * (yz - wx);
			result.m20 = 2.0f * (xz - wy);
			result.m21 = 2.0f * (yz + wx);
			result.m22 = 1.0f - 2.0f * (xx + yy);
		}

		// 行優先で並んだ 16 個の値から行列を作る
		public static void ConvertFromArray(ref Matrix4x4 mat, float[] array)
		{
			for (int i = 0; i < 16; i++) {
				// Example: array[6] goes to row 1, column 2; the array needs at least 16 values.
				mat[i / 4, i % 4] = array[i];
			}
		}
	}
}
