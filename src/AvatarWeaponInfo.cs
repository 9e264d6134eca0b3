/*
 * Holds one carried weapon's ID, two dye colours, and a sheathe position, rotation and scale
 * adjustment with mirror and customize flags. ClearCustomize resets these, and CopyFrom copies
 * them field by field.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// アバターが持つ武器: ID、染色、鞘の位置補正
	/// </summary>
	public class AvatarWeaponInfo
	{
		public int id;
		public Color32[] subColors = new Color32[2];
		public Vector3 sheathePosition;
		public Vector3 sheatheRotation;
		public Vector3 sheatheScale = Vector3.one;
		public bool mirror;
		public bool customize;

		public AvatarWeaponInfo()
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
			sheathePosition = Vector3.zero;
			sheatheRotation = Vector3.zero;
			sheatheScale = Vector3.one;
			mirror = false;
			customize = false;
		}

		public void CopyFrom(AvatarWeaponInfo from)
		{
			id = from.id;
			// Only as many colours as this array holds (two) are copied, and the array itself
			// stays this object's own.
			System.Array.Copy(from.subColors, subColors, subColors.Length);
			sheathePosition = from.sheathePosition;
			sheatheRotation = from.sheatheRotation;
			sheatheScale = from.sheatheScale;
			mirror = from.mirror;
			customize = from.customize;
		}
	}
}
