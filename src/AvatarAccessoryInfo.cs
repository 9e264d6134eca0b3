/*
 * Holds one worn accessory's ID, two dye colours, and a position, rotation and scale adjustment
 * with mirror and customize flags. A new instance starts from ClearCustomize's defaults, and
 * CopyFrom overwrites every field from another instance.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// アバターが付けるアクセサリ: ID、染色、位置補正
	/// </summary>
	public class AvatarAccessoryInfo
	{
		public int id;
		public Color32[] subColors = new Color32[2];
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale = Vector3.one;
		public bool mirror;
		public bool customize;

		public AvatarAccessoryInfo()
		{
			ClearCustomize();
		}

		// 染色と補正を既定値に戻す (ID はそのまま)
		public void ClearCustomize()
		{
			for (int i = 0; i < subColors.Length; i++)
			{
				subColors[i] = CharacterCustom.ColorsDefaultColor;
			}
			position = Vector3.zero;
			rotation = Vector3.zero;
			scale = Vector3.one;
			mirror = false;
			customize = false;
		}

		public void CopyFrom(AvatarAccessoryInfo from)
		{
			id = from.id;
			// Copies colour values into this object's own array, so the two objects do not share
			// it. The source needs at least two colours.
			System.Array.Copy(from.subColors, subColors, subColors.Length);
			position = from.position;
			rotation = from.rotation;
			scale = from.scale;
			mirror = from.mirror;
			customize = from.customize;
		}
	}
}
