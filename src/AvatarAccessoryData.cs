/*
 * Holds one accessory master row and derives its asset paths and per-gender placement from it. The
 * model, texture, utility texture and physics-bone paths sit under models/equip/, and the motion
 * path uses the model name under animations/equip/. The offset, rotation and scale arrays are read
 * by gender.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Accessory Row Data.
/// </summary>
public class AvatarAccessoryData : IdData
{
	public string modelName;
	public string textureName;
	public string utilityTextureName;
	public string physicsBoneName;
	/// <summary>
	/// 染色可能bit
	/// </summary>
	public int colorBit;
	public EquipmentBoneType equipmentBoneType;
	/// <summary>
	/// 付け位置: 男性、それ以外の順に 2 つ
	/// </summary>
	public Vector3[] offsets;
	public Vector3[] rotations;
	public Vector3[] scales;
	public AvatarAccessoryFlag flags;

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
		path = "animations/equip/" + this.modelName + "/common";
	}

	public bool HasUtilityTexture()
	{
		// Needs a non-null name. An empty name means there is no utility texture, and the
		// physics-bone name below follows the same rule.
		return this.utilityTextureName.Length > 0;
	}

	public bool IsPhysicsBoneEnabled()
	{
		return this.physicsBoneName.Length > 0;
	}

	public bool IsDyeing()
	{
		// True when colorBit has any of the bit values 2, 4 or 8 set. A colorBit of 1 alone gives
		// false.
		return (this.colorBit & 14) != 0;
	}

	public bool HasMotion()
	{
		return (this.flags & AvatarAccessoryFlag.HasMotion) != 0;
	}

	public Vector3 GetOffset(GenderType gender)
	{
		return gender == GenderType.Male ? this.offsets[0] : this.offsets[1];
	}

	public Vector3 GetRotation(GenderType gender)
	{
		return gender == GenderType.Male ? this.rotations[0] : this.rotations[1];
	}

	public Vector3 GetScale(GenderType gender)
	{
		return gender == GenderType.Male ? this.scales[0] : this.scales[1];
	}
}
}
