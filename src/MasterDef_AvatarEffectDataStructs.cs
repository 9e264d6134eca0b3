/*
 * Holds the weapon effect rows built by MasterAvatarWeaponEffectData and maps each element's bone
 * type to a locator name.
 */
using UnityEngine;

namespace Briletro
{
/// <summary>
/// Avatar Weapon Effect Row Data.
/// </summary>
public class AvatarWeaponEffectData : IdData
{
	public AvatarWeaponEffectElemData[] elems;

	/// <summary>
	/// Writes one "effects/"-prefixed name per element into paths, starting at offset, so paths
	/// needs offset + elems.Length slots.
	/// </summary>
	public void GetAvatarEffectPaths(string[] paths, int offset)
	{
		for (int n = 0; n < this.elems.Length; n++)
		{
			paths[n + offset] = "effects/" + this.elems[n].effectName;
		}		
	}
}

/// <summary>
/// Avatar Weapon Effect Elem Data.
/// </summary>
public class AvatarWeaponEffectElemData
{
	public string effectName;
	public AvatarWeaponEffectAttachBoneType boneType;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale;

	public string GetBoneName()
	{
		switch (this.boneType)
		{
			case AvatarWeaponEffectAttachBoneType.GripLocator:
				return "GripLocator";
			case AvatarWeaponEffectAttachBoneType.EffectLocator:
				return "EffectLocator";
			// Any other bone type yields an empty name.
			default:
				return string.Empty;
		}
	}
}
}
