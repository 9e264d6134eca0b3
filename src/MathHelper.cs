namespace Briletro
{
	#pragma warning disable 675
	
	using UnityEngine;

	public static class MathHelper
	{
		public static int Abs(int v)
		{
			// int.MinValue has no positive counterpart and comes back unchanged.
			return v > 0 ? v : -v;
		}

		public static float Abs(float v)
		{
			return v > 0 ? v : -v;
		}

		/// <summary>
		/// Gets the specified percentage result without changing the sign.
		/// </summary>
		/// <param name="percent"></param>
		/// <param name="numerator"></param>
		/// <param name="denominator"></param>
		/// <returns></returns>
		public static int Percentage2(int percent, int numerator, int denominator)
		{
			// The product is computed in 64 bits so percent*numerator cannot overflow before
			// division. Only the upper bound is clamped; a zero denominator throws.
			long t = (percent * (long)numerator)/denominator;

			return t > int.MaxValue ? int.MaxValue : (int)t;
		}

		public static int Percent(int numerator, int denominator)
		{
			return Percentage2(100, numerator, denominator);
		}

		/// <summary>
		/// Percentages a value from 0 to hundred percent.
		/// </summary>
		/// <param name="percent"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int Percentage(int percent, int value)
		{
			return Percentage2(percent, value, 100);
		}

		public static int SafeMultiply(int a, int b)
		{
			long c = a * (long)b;
			// Clamps only positive overflow; a negative product below int.MinValue still wraps
			// when cast.
			return c > int.MaxValue ? int.MaxValue : (int)c;
		}

		public static float Round(float v)
		{
			FloatInt f;
			f = new FloatInt();
			f.f = v;
			// Builds +0.5 or -0.5 with the sign bit of v, then truncates, rounding halves away
			// from zero. Example: 2.5 gives 3, -2.5 gives -3.
			f.i = (int)(((uint)f.i & 0x80000000u) | 0x3f000000u);
			return (int)(v + f.f);
		}

		public static int RoundToInt(float v)
		{
			FloatInt f;
			f = new FloatInt();
			f.f = v;
			f.i = (int)(((uint)f.i & 0x80000000u) | 0x3f000000u);
			return (int)(v + f.f);
		}

		public static float Ceiling(float v)
		{
			FloatInt f;
			f = new FloatInt();
			f.f = v;
			// For non-negative v the shifted mask is 0x3f7fffff, just under 1.0, so truncation
			// moves any fractional part up; for negative v the mask is zero and truncation toward
			// zero is already the ceiling.
			f.i = (((int)((uint)f.i ^ 0x80000000u)) >> 31) & 0x3f7fffff;
			return (int)(v + f.f);
		}

		public static int Ceil(int v, int divisor)
		{
			// Integer ceiling division for non-negative v and positive divisor. Example: Ceil(10,
			// 4) = 3.
			return (v + (divisor - 1))/divisor;
		}

		public static float Floor(float v)
		{
			FloatInt f;
			f = new FloatInt();
			f.f = v;
			// For negative v the arithmetic shift gives all ones, masked to 0xbf7fffff, just above
			// -1.0; for non-negative v it adds 0. Example: -1.2 gives -2.
			f.i = (int)((f.i >> 31) & 0xbf7fffff);
			return (int)(v + f.f);
		}

		public static float Truncate(float v)
		{
			return (int)v;
		}

		public static float Fmod(float v1, float v2)
		{
			// Truncation makes the result take the sign of v1. Example: Fmod(-5, 3) = -2.
			return v1 - MathHelper.Truncate(v1/v2)*v2;
		}

		public static float Frac(float v)
		{
			return v - MathHelper.Truncate(v);
		}

		public static int RoundUp(int v, int align)
		{
			// align must be a power of two for the mask to work. Example: RoundUp(13, 8) = 16.
			return (v + (align - 1)) & ~(align - 1);
		}

		public static int RoundDown(int v, int align)
		{
			return (v) & ~(align - 1);
		}

		public static bool IsPowerTwo(int v)
		{
			// Also returns true for 0.
			return ((v & (v - 1)) == 0);
		}

		/// <summary>
		/// http://en.wikipedia.org/wiki/Hacker's_Delight
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static int UpperPowerTwo(int v)
		{
			// Smears the highest set bit into all lower bits, then adds 1. Example: 17 gives 32,
			// 16 stays 16; 0 gives 0.
			v--;
			v |= v >> 1;
			v |= v >> 2;
			v |= v >> 4;
			v |= v >> 8;
			v |= v >> 16;
			v++;
			return v;
		}

		public static int LowerPowerTwo(int v)
		{
			// Without the decrement, this gives the highest power of two not above v. Example: 17
			// gives 16.
			v |= v >> 1;
			v |= v >> 2;
			v |= v >> 4;
			v |= v >> 8;
			v |= v >> 16;
			v++;
			return v >> 1;
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + ((to - from)*t);
		}

		public static int LerpToInt(float from, float to, float t)
		{
			return (int)Lerp(from, to, t);
		}

		public static Vector2 Lerp(Vector2 from, Vector2 to, float t)
		{
			return from + ((to - from)*t);
		}

		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			return from + ((to - from)*t);
		}

		/// <summary>
		/// Performs a Hermite spline interpolation.
		/// </summary>
		/// <param name="v1">Source position.</param>
		/// <param name="t1">Source Tangent.</param>
		/// <param name="v2">Source Position.</param>
		/// <param name="t2">Source Tangent</param>
		/// <param name="amount">Weighting factor.</param>
		/// <returns></returns>
		public static float Hermite(float v1, float t1, float v2, float t2, float amount)
		{
			float a2 = amount*amount;
			float a3 = a2*amount;

			return
				v1*((2.0f*a3) - (3.0f*a2) + 1.0f)
				+ (t1*(a3 - (2.0f*a2) + amount))
				+ (t2*(a3 - a2))
				+ (v2*((-2.0f*a3) + (3.0f*a2)));
		}

		/// <summary>
		/// Performs a Cardinal Spline interpolation.
		/// </summary>
		/// <param name="v1">Source position.</param>
		/// <param name="v2">Source position.</param>
		/// <param name="v3">Source position.</param>
		/// <param name="v4">Source position.</param>
		/// <param name="tension">Tension.</param>
		/// <param name="amount">Weighting factor.</param>
		/// <returns></returns>
		public static float CardinalSpline(float v1, float v2, float v3, float v4, float tension, float amount)
		{
			return
				(v1*(((2.0f - amount)*amount - 1.0f)*amount*tension))
				+ (v2*(((3.0f*amount - 5.0f)*amount*amount + 2.0f)*tension))
				+ (v3*(((4.0f - 3.0f*amount)*amount + 1.0f)*amount*tension))
				+ (v4*((amount - 1.0f)*amount*amount*tension));
		}

		/// <summary>
		/// Performs a Catmull-Rom interpolation using the specified positions.
		/// </summary>
		/// <param name="v1">The first position in the interpolation.</param>
		/// <param name="v2">The second position in the interpolation.</param>
		/// <param name="v3">The third position in the interpolation.</param>
		/// <param name="v4">The fourth position in the interpolation.</param>
		/// <param name="amount">Weighting factor.</param>
		/// <returns>A position that is the result of the specified positions.</returns>
		/// <remarks>
		/// Catmull-Rom splines are tangent to (start + end points)/2. This spline allows
		/// the tangents at each point (f(t) and f(t+1)) to be calculated using only the previous
		/// and next point.
		/// Catmull-Rom splines still need a start and end tangent.
		/// Catmull-Rom is a special type of Cardinal Spline where tension is set at 0.5f.
		/// </remarks>
		public static float CatmullRom(float v1, float v2, float v3, float v4, float amount)
		{
			return CardinalSpline(v1, v2, v3, v4, 0.5f, amount);
		}

		public static float RoundedCatmullRom(float v1, float v2, float v3, float v4, float amount)
		{
			float rv32 = v3 - v2;
			float rv12 = v1 - v2;
			float v22 = rv32 - rv12;
			float rv43 = v4 - v3;
			float rv23 = -rv32;
			float v32 = rv43 - rv23;
			// Equals |v3 - v2| and scales the phantom end points by the segment length.
			float dist = Mathf.Sqrt(rv32*rv32);
			return MathHelper.CatmullRom(v2 - v22*dist, v2, v3, v3 + v32*dist, amount);
		}

		/// <summary>
		/// http://mathworld.wolfram.com/KBSpline.html
		/// </summary>
		/// <param name="v1"></param>
		/// <param name="v2"></param>
		/// <param name="v3"></param>
		/// <param name="v4"></param>
		/// <param name="amount"></param>
		/// <param name="tension"></param>
		/// <param name="continuity"></param>
		/// <param name="bias"></param>
		/// <returns></returns>
		public static float KBSpline(float v1, float v2, float v3, float v4, float amount, float tension, float continuity,
									 float bias)
		{
			float _tanin = 0;
			float _tanout = 0;
			// Kochanek-Bartels tangents; tension, continuity and bias at 0 give Catmull-Rom
			// tangents.
			_tanin = (1f - tension)*(1f - continuity)*(1f + bias)*0.5f*(v2 - v1)
					 + (1f - tension)*(1f + continuity)*(1f - bias)*0.5f*(v3 - v2);
			_tanout = (1f - tension)*(1f + continuity)*(1f + bias)*0.5f*(v3 - v2)
					  + (1f - tension)*(1f - continuity)*(1f - bias)*0.5f*(v4 - v3);

			return MathHelper.Hermite(v2, _tanin, v3, _tanout, amount);
		}

		public static float QuadraticBezier(float v1, float v2, float v3, float amount)
		{
			float i = 1.0f - amount;
			return (v1*(i*i) + v2*(2f*amount*i) + v3*(amount*amount));
		}

		public static float CubicBezier(float v1, float v2, float v3, float v4, float amount)
		{
			float i = 1.0f - amount;
			float i2 = i*i;
			float amount2 = amount*amount;

			return
				(v1*(i2*i)) +
				(v2*(3f*amount*i2)) +
				(v3*(3f*amount2*i)) +
				(v4*(amount2*amount));
		}

		/// <summary>
		/// http://mathworld.wolfram.com/B-Spline.html
		/// </summary>
		/// <param name="v1"></param>
		/// <param name="v2"></param>
		/// <param name="v3"></param>
		/// <param name="v4"></param>
		/// <param name="amount"></param>
		/// <returns></returns>
		public static float BSpline(float v1, float v2, float v3, float v4, float amount)
		{
			float amount2 = amount*amount;
			float amount3 = amount2*amount;
			return
				(v1*((-amount3 + (3.0f*amount2) - (3.0f*amount) + 1f)/6f)) +
				(v2*(((3.0f*amount3) - (6f*amount2) + 4f)/6f)) +
				(v3*((-(3.0f*amount3) + (3.0f*amount2) + (3.0f*amount) + 1)/6f)) +
				(v4*((amount3)/6.0f));
		}

		public static float WrapAngle(float v)
		{
			// Result lies in [0, 360); -30 becomes 330.
			return Mathf.Repeat(v, 360);
		}

		/// <summary>
		/// Converts an 8 bit fixed point value (1 bit sign, 2 bit integer, 5 bit fraction) to float.
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static float Fixed8ToFloat(sbyte v)
		{
			// 5 fractional bits. Example: 48 gives 1.5.
			return v/32.0f;
		}

		/// <summary>
		/// Converts a 16 bit fixed point value (1 bit sign, 7 bit integer, 8 bit fraction) to float.
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static float Fixed16ToFloat(short v)
		{
			// 8 fractional bits. Example: 384 gives 1.5.
			return v/256.0f;
		}

		/// <summary>
		/// Converts a 32 bit fixed point value (1 bit sign, 19 bit integer, 12 bit fraction) to float.
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public static float Fixed32ToFloat(int v)
		{
			// 12 fractional bits. Example: 6144 gives 1.5.
			return v/4096.0f;
		}
	}
}
