/*
 * Converts between RGB and HSV, with the HSV components carried in a Color's r, g and b channels,
 * each in 0..1. It also packs a Color32 into an int with red in the low byte and alpha in the high
 * byte. The HSV methods set alpha to 1.
 */
namespace Briletro
{
	using UnityEngine;

	public static class ColorExtension
	{
		public static void SetHSV(float h, float s, float v, out Color result)
		{
			if (s == 0.0f)
			{
				result.r = v;
				result.g = v;
				result.b = v;
			}
			else
			{
				// h is mapped to six sectors: i picks the sector and f is the position inside it.
				// Example: h=0.5, s=v=1 gives i=3, f=0, p=0, q=1, so the result is (0,1,1). The
				// default case catches h=1, where i=6.
				h *= 6.0f;
				var i = (int)h;
				var f = h - i;
				var p = v*(1.0f - s);
				var q = v*(1.0f - s*f);
				var t = v*(1.0f - s*(1.0f - f));

				switch (i)
				{
					case 0:
					default:
						result.r = v;
						result.g = t;
						result.b = p;
						break;
					case 1:
						result.r = q;
						result.g = v;
						result.b = p;
						break;
					case 2:
						result.r = p;
						result.g = v;
						result.b = t;
						break;
					case 3:
						result.r = p;
						result.g = q;
						result.b = v;
						break;
					case 4:
						result.r = t;
						result.g = p;
						result.b = v;
						break;
					case 5:
						result.r = v;
						result.g = p;
						result.b = q;
						break;
				}
			}
			result.a = 1.0f;
		}

		public static void GetHSV(ref Color col, out Color result)
		{
			var max = Mathf.Max(col.r, Mathf.Max(col.g, col.b));
			if (max == 0.0f)
			{
				result.r = 0.0f;
				result.g = 0.0f;
				result.b = 0.0f;
				result.a = 1.0f;
				return;
			}
			var min = Mathf.Min(col.r, Mathf.Min(col.g, col.b));
			var delta = max - min;
			var s = delta/max;
			float h = 0.0f;
			if (s != 0.0f)
			{
				if (col.r == max)
				{
					// Hue is measured inside the sector of the largest channel, then wrapped to be
					// non-negative and scaled to 0..1. For example, (1,0.5,0) gives 0.5/6 ≈ 0.083.
					h = (col.g - col.b)/delta;
				}
				else if (col.g == max)
				{
					h = 2.0f + (col.b - col.r)/delta;
				}
				else
				{
					h = 4.0f + (col.r - col.g)/delta;
				}
				if (h < 0.0f)
				{
					h += 6.0f;
				}
				h /= 6.0f;
			}
			result.r = h;
			result.g = s;
			result.b = max;
			result.a = 1.0f;
		}

		/// <summary>
		/// Converts the Color to a 4 byte ABGR 32bit value.
		/// </summary>
		public static int ToRGBA8888(ref Color32 col)
		{
			{
				int v = col.r;
				v |= col.g << 8;
				v |= col.b << 16;
				// An alpha of 128 or more sets the sign bit, so the int is negative.
				v |= col.a << 24;
				return v;
			}
		}

		public static Color32 FromRGBA8888(int v)
		{
			Color32 dummy;
			FromRGBA8888(v, out dummy);
			return dummy;
		}

		public static void FromRGBA8888(int v, out Color32 result)
		{
			result = new Color32();
			result.r = (byte)(v >> 0);
			result.g = (byte)(v >> 8);
			result.b = (byte)(v >> 16);
			result.a = (byte)(v >> 24);
		}
	}
}
