/*
 * Builds 4x4 color matrices for hue rotation, saturation, brightness, contrast and colorize, each
 * written field by field into an out Matrix4x4. Hue, saturation and colorize weight the channels
 * by the shared LuminanceColor. Brightness and contrast put their offsets in the bottom row
 * (m30..m32). Every matrix leaves m03, m13 and m23 at zero and m33 at one.
 */
namespace Briletro
{
	using UnityEngine;

	/// <summary>
	/// Computes the various 4x4 color matrix's for color blending purposes
	/// such as colorize, brightness, contrast, and saturation.
	/// </summary>
	public class ColorMatrix4x4
	{
		/// <summary>
		/// The color that luminates/grayscales.
		/// Default: r=0.22 g=0.707 b=0.071
		/// </summary>
		public static readonly Color LuminanceColor = new Color(0.22f, 0.707f, 0.071f);

		public static void CreateHue(float hue, out Matrix4x4 result)
		{
			float r = LuminanceColor.r, g = LuminanceColor.g, b = LuminanceColor.b;
			// hue is in radians; at 0, cos is 1 and sin is 0, so every term reduces to the
			// identity.
			var cos = Mathf.Cos(hue);
			var sin = Mathf.Sin(hue);

			result.m00 = r + cos*(1 - r) + sin*(-r);
			result.m01 = g + cos*(-g) + sin*(-g);
			result.m02 = b + cos*(-b) + sin*(1 - b);
			result.m03 = 0f;
			result.m10 = r + cos*(-r) + sin*0.143f;
			result.m11 = g + cos*(1 - g) + sin*0.14f;
			result.m12 = b + cos*(-b) + sin*(-0.283f);
			result.m13 = 0f;
			result.m20 = r + cos*(-r) + sin*(-(1 - r));
			result.m21 = g + cos*(-g) + sin*g;
			result.m22 = b + cos*(1 - b) + sin*b;
			result.m23 = 0f;
			result.m30 = 0f;
			result.m31 = 0f;
			result.m32 = 0f;
			result.m33 = 1f;
		}

		public static void CreateSaturation(float saturation, out Matrix4x4 result)
		{
			// Each row blends the luminance weights with the identity. Saturation 1 gives the
			// identity. Saturation 0 gives three equal rows (0.22, 0.707, 0.071), a gray
			// weighting. Values above 1 make the off-diagonal weights negative.
			float r = LuminanceColor.r*(1 - saturation);
			float g = LuminanceColor.g*(1 - saturation);
			float b = LuminanceColor.b*(1 - saturation);

			result.m00 = r + saturation;
			result.m01 = g;
			result.m02 = b;
			result.m03 = 0f;
			result.m10 = r;
			result.m11 = g + saturation;
			result.m12 = b;
			result.m13 = 0f;
			result.m20 = r;
			result.m21 = g;
			result.m22 = b + saturation;
			result.m23 = 0f;
			result.m30 = 0f;
			result.m31 = 0f;
			result.m32 = 0f;
			result.m33 = 1f;
		}

		public static void CreateBrightness(float brightness, out Matrix4x4 result)
		{
			result.m00 = 1f;
			result.m01 = 0f;
			result.m02 = 0f;
			result.m03 = 0f;
			result.m10 = 0f;
			result.m11 = 1f;
			result.m12 = 0f;
			result.m13 = 0f;
			result.m20 = 0f;
			result.m21 = 0f;
			result.m22 = 1f;
			result.m23 = 0f;
			// All three channels get the same brightness offset, and 0 gives the identity.
			result.m30 = brightness;
			result.m31 = brightness;
			result.m32 = brightness;
			result.m33 = 1f;
		}

		public static void CreateContrast(float contrast, out Matrix4x4 result)
		{
			result.m00 = 1 + contrast;
			result.m01 = 0f;
			result.m02 = 0f;
			result.m03 = 0f;
			result.m10 = 0f;
			result.m11 = 1 + contrast;
			result.m12 = 0f;
			result.m13 = 0f;
			result.m20 = 0f;
			result.m21 = 0f;
			result.m22 = 1 + contrast;
			result.m23 = 0f;
			// The offset holds 0.5 fixed, since (1+c)*0.5 - 0.5c = 0.5, so values spread away from
			// mid gray. For example, c=1 doubles the scale with an offset of -0.5.
			result.m30 = -(0.5f*contrast);
			result.m31 = -(0.5f*contrast);
			result.m32 = -(0.5f*contrast);
			result.m33 = 1f;
		}

		/// <summary>
		/// Create a color multiplication matrix based upon a color
		/// and an amount. The result is then stored through the Out parameter.
		/// </summary>
		/// <param name="r">Red component.</param>
		/// <param name="g">Green component.</param>
		/// <param name="b">Blue component.</param>
		/// <param name="amount">Weighting factor.</param>
		/// <param name="result"></param>
		public static void CreateColorize(float r, float g, float b, float amount, out Matrix4x4 result)
		{
			float q = LuminanceColor.r, w = LuminanceColor.g, e = LuminanceColor.b;
			// i is the share of the identity that is kept. Amount 0 gives the identity; amount 1
			// replaces each row with that channel's tint times the luminance weights.
			float i = 1 - amount;

			result.m00 = i + amount*r*q;
			result.m01 = amount*r*w;
			result.m02 = amount*r*e;
			result.m03 = 0f;
			result.m10 = amount*g*q;
			result.m11 = i + amount*g*w;
			result.m12 = amount*g*e;
			result.m13 = 0f;
			result.m20 = amount*b*q;
			result.m21 = amount*b*w;
			result.m22 = i + amount*b*e;
			result.m23 = 0f;
			result.m30 = 0f;
			result.m31 = 0f;
			result.m32 = 0f;
			result.m33 = 1f;
		}
	}
}
