/*
 * One weapon master row: asset names, the item ids of the sheathed, drawn and sub-weapon sheathe
 * forms, motion settings and dye color ids, plus helpers that build resource paths from those
 * names.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Weapon Row Data.
/// </summary>
public class AvatarWeaponData : IdData
{
	public string modelName;
	public string textureName;
	public string utilityTextureName;
	public string physicsBoneName;
	/// <summary>
	/// 染色可能bit
	/// </summary>
	public int colorBit;

	/// <summary>
	/// 鞘の武器アイテムID。
	/// </summary>
	public int sheatheId;

	/// <summary>
	/// 抜刀時の武器アイテムID。
	/// </summary>
	public int drawId;
	
	/// <summary>
	/// サブ武器の鞘の武器アイテムID。
	/// 0 以外ならばサブ武器として装備可能。
	/// </summary>
	public int subSheatheId;

	public int motionType;
	public string motionName;
	public AvatarWeaponFlag flags;

	public int[] subColorIds;
	
	public void GetFullPath(out string modelPath, out string texturePath)
	{
		modelPath = "models/equip/" + this.modelName;
		texturePath = "models/equip/" + this.textureName;
	}

	public void GetUtilityTexturePath(out string path)
	{
		path = "models/equip/" + this.utilityTextureName;
	}

	public void GetPhysicsBonePath(out string path)
	{
		path = "models/equip/" + this.physicsBoneName + ".bin";
	}

	public void GetMotionPath(out string path)
	{
		// Built from modelName, not motionName.
		path = "animations/equip/" + this.modelName + "/common";
	}
	
	public bool HasUtilityTexture()
	{
		// Loaders store string.Empty for formats without a utility texture, which makes this
		// false.
		return this.utilityTextureName.Length > 0;
	}

	public bool IsPhysicsBoneEnabled()
	{
		return this.physicsBoneName.Length > 0;
	}

	public bool IsDyeing()
	{
		// 14 masks bits 1 to 3 and ignores bit 0: colorBit 1 gives false, while 2 or 6 gives true.
		return (this.colorBit & 14) != 0;
	}

	public bool HasMotion()
	{
		return (this.flags & AvatarWeaponFlag.HasMotion) != 0;
	}
	
	public bool CanEquipAsSubWeapon()
	{
		return this.subSheatheId != 0;
	}
}
}
