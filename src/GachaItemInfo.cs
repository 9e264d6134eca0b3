/*
 * Groups the loaded resources, avatar category, item data and skill id for one gacha item; the
 * constructor starts both sub colors at CharacterCustom.ColorsDefaultColor.
 */
namespace Briletro
{
	using Briletro;
	using UnityEngine;

	public class GachaItemInfo
	{
		public AvatarWeaponEffectData weaponEffectData;

		public AvatarArmorEffectData armorEffectData;
		
		public IResource mesh;

		public IResource texture;

		public IResource utilityTexture;

		public IResource[] effectResources;

		public UpdateAvatar.AvatarDataCategory avatarDataCategory;

		public IResource skill;

		public ItemData itemData;

		public int skillId;

		public Color[] subColors;

		public GachaItemInfo()
		{
			subColors = new Color[2];
			for (int i = 0; i < subColors.Length; i++)
			{
				subColors[i] = CharacterCustom.ColorsDefaultColor;
			}
		}
	}
}
