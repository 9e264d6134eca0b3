/*
 * Routes an item's category to the matching master avatar table (weapon, accessory, top, bottom,
 * head or hand) to obtain its armor type, its default sub-color palette IDs or its broad avatar
 * category. ModifyHumanAvatar walks each occupied slot of a HumanAvatarData, looks up that slot's
 * palette IDs and overwrites every color that IsColorCustomize reports as uncustomized with the
 * palette color. Zero IDs mark empty slots and are skipped, and missing master or palette records
 * leave values as they are.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Keeps no state besides two read-only index arrays whose entry at position i is i, for
	/// positions 0 to 7.
	/// </summary>
	public static class UpdateAvatarUtil
	{
		// ビットのオンオフ確認用
		public static readonly int[]	equipIndexList = { 0, 1, 2, 3, 4, 5, 6, 7 };
		// ビットのオンオフ確認用
		public static readonly int[]	avatarIndexList = { 0, 1, 2, 3, 4, 5, 6, 7 };

		// アバターIDからアーマータイプを取得する(アクセサリーはArmorType.Max)
		public static ArmorType GetAvatarArmorType( ItemData itemData, int avatarId, MasterDatas masterDatas )
		{
			// Weapons and both accessory categories return Max at once. Armor categories look up
			// the table for their body part, and a missing record or an unlisted category also
			// falls through to Max. For example, a Bottom item whose avatarId is absent from the
			// bottom table yields Max, the same as an accessory.
			switch( itemData.itemCategory )
			{
			case ItemCategory.HeadAccessory:
			case ItemCategory.Shield:
			case ItemCategory.Sword:
			case ItemCategory.TwoHandSword:
			case ItemCategory.Dagger:
			case ItemCategory.Axe:
			case ItemCategory.TwoHandAxe:
			case ItemCategory.Mallet:
			case ItemCategory.TwoHandMallet:
			case ItemCategory.Spear:
			case ItemCategory.TwoHandSpear:
			case ItemCategory.Rod:
			case ItemCategory.Bow:
			case ItemCategory.BareHands:
			case ItemCategory.Blade:
			case ItemCategory.DualWeapon:
			case ItemCategory.Accessory:
				return ArmorType.Max;
			case ItemCategory.Top:
			case ItemCategory.Body:
			case ItemCategory.Set:
			case ItemCategory.FullSet:
			case ItemCategory.Suits:
			{
				AvatarTopData	avatar = masterDatas.masterAvatarTopData.GetById( avatarId );
				if( avatar != null ) return avatar.armorType;
			}
				break;
			case ItemCategory.Bottom:
			{
				AvatarBottomData	avatar = masterDatas.masterAvatarBottomData.GetById( avatarId );
				if( avatar != null ) return avatar.armorType;
			}
			break;
			case ItemCategory.HalfHelm:
			case ItemCategory.FullFace:
			case ItemCategory.Helm:
			{
				AvatarHeadData	avatar = masterDatas.masterAvatarHeadData.GetById( avatarId );
				if( avatar != null ) return avatar.armorType;
			}
				break;
			case ItemCategory.Hands:
			{
				AvatarHandData	avatar = masterDatas.masterAvatarHandData.GetById( avatarId );
				if( avatar != null ) return avatar.armorType;
			}
				break;
			default:
				break;
			}
			return ArmorType.Max;
		}

		/// <summary>
		/// Uses the same routing as GetAvatarArmorType, except that weapons and accessories have
		/// their own tables here. Returns null when the category is unlisted or no record matches,
		/// so callers must check for null before indexing.
		/// </summary>
		public static int[] GetAvatarColorIdArray( ItemData itemData, int avatarId, MasterDatas masterDatas )
		{
			switch( itemData.itemCategory )
			{
			case ItemCategory.Shield:
			case ItemCategory.Sword:
			case ItemCategory.TwoHandSword:
			case ItemCategory.Dagger:
			case ItemCategory.Axe:
			case ItemCategory.TwoHandAxe:
			case ItemCategory.Mallet:
			case ItemCategory.TwoHandMallet:
			case ItemCategory.Spear:
			case ItemCategory.TwoHandSpear:
			case ItemCategory.Rod:
			case ItemCategory.Bow:
			case ItemCategory.BareHands:
			case ItemCategory.Blade:
			case ItemCategory.DualWeapon:
			{
				AvatarWeaponData	avatar = masterDatas.masterAvatarWeaponData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
				break;
			case ItemCategory.HeadAccessory:
			case ItemCategory.Accessory:
			{
				AvatarAccessoryData	avatar = masterDatas.masterAvatarAccessoryData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
				break;
			case ItemCategory.Top:
			case ItemCategory.Body:
			case ItemCategory.Set:
			case ItemCategory.FullSet:
			case ItemCategory.Suits:
			{
				AvatarTopData	avatar = masterDatas.masterAvatarTopData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
			break;
			case ItemCategory.Bottom:
			{
				AvatarBottomData	avatar = masterDatas.masterAvatarBottomData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
			break;
			case ItemCategory.HalfHelm:
			case ItemCategory.FullFace:
			case ItemCategory.Helm:
			{
				AvatarHeadData	avatar = masterDatas.masterAvatarHeadData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
				break;
			case ItemCategory.Hands:
			{
				AvatarHandData	avatar = masterDatas.masterAvatarHandData.GetById( avatarId );
				if( avatar != null ) return avatar.subColorIds;
			}
				break;
			default:
				break;
			}
			return null;
		}

		/// <summary>
		/// Returns 0 both when no ID array exists and when the index is past its end. For example,
		/// with ids {12, 40} and subColorIndex 2 the result is 0. A stored ID of 0 is
		/// indistinguishable from these cases.
		/// </summary>
		public static int GetAvatarColorId( ItemData itemData, int avatarId, MasterDatas masterDatas, int subColorIndex )
		{
			int[]	ids = GetAvatarColorIdArray( itemData, avatarId, masterDatas );
			// Only the upper bound is tested, so callers must pass a non-negative index.
			if( ids != null && subColorIndex < ids.Length ) return ids[subColorIndex];
			return 0;
		}

		/// <summary>
		/// Returns Weapon or Accessory for those category groups and Armor for everything else.
		/// </summary>
		public static UpdateAvatar.AvatarDataCategory GetAvatarCategory( ItemData itemData )
		{
			switch( itemData.itemCategory )
			{
			case ItemCategory.Shield:
			case ItemCategory.Sword:
			case ItemCategory.TwoHandSword:
			case ItemCategory.Dagger:
			case ItemCategory.Axe:
			case ItemCategory.TwoHandAxe:
			case ItemCategory.Mallet:
			case ItemCategory.TwoHandMallet:
			case ItemCategory.Spear:
			case ItemCategory.TwoHandSpear:
			case ItemCategory.Rod:
			case ItemCategory.Bow:
			case ItemCategory.BareHands:
			case ItemCategory.Blade:
			case ItemCategory.DualWeapon:
				return UpdateAvatar.AvatarDataCategory.Weapon;
			case ItemCategory.HeadAccessory:
			case ItemCategory.Accessory:
				return UpdateAvatar.AvatarDataCategory.Accessory;
			case ItemCategory.Top:
			case ItemCategory.Bottom:
			case ItemCategory.HalfHelm:
			case ItemCategory.FullFace:
			case ItemCategory.Helm:
			case ItemCategory.Body:
			case ItemCategory.Set:
			case ItemCategory.FullSet:
			case ItemCategory.Suits:
			case ItemCategory.Hands:
				return UpdateAvatar.AvatarDataCategory.Armor;
			// Unlisted categories are grouped with armor rather than rejected.
			default:
				return UpdateAvatar.AvatarDataCategory.Armor;
			}
		}

		/// <summary>
		/// Each slot follows one pattern: skip a zero ID, fetch the master record, then for each
		/// index below the shorter of the palette-ID and color array lengths, replace the color
		/// with the palette color unless it counts as customized. Writes go straight into
		/// humanAvatar's fields and color arrays.
		/// </summary>
		public static void ModifyHumanAvatar( HumanAvatarData humanAvatar, MasterDatas masterDatas )
		{
			// メイン武器
			if( humanAvatar.mainWeapon.id != 0 )
			{
				// Main weapon colors come from the weapon table keyed by the weapon's own ID.
				AvatarWeaponData	avatar = masterDatas.masterAvatarWeaponData.GetById( humanAvatar.mainWeapon.id );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.mainWeapon.subColors.Length ) ); i < iMax; i++ )
						{
							// A color already differing from the uncustomized marker is kept, so
							// user dyeing survives while untouched slots take the master default.
							if( !IsColorCustomize( ref humanAvatar.mainWeapon.subColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.mainWeapon.subColors[i] = colorData.color;
							}
						}
					}
				}

				// サブ武器がない場合
				if( humanAvatar.subWeapon.id == 0 )
				{
					// メイン武器の設定からサブ武器を取得
					AvatarWeaponSetData	set = masterDatas.masterAvatarWeaponSetData.GetById( humanAvatar.mainWeapon.id );
					// Runs only when the main weapon is set and the sub weapon is empty, and it
					// precedes the sub weapon block below. That order lets the sub weapon derived
					// from the weapon set table get its colors filled in this same call.
					if( set != null ) humanAvatar.subWeapon.id = set.setWeaponId;
				}
			}
			// 右手
			if( humanAvatar.rightHandId != 0 )
			{
				// Right and left hands both read the hand table but fill separate color arrays.
				AvatarHandData		avatar = masterDatas.masterAvatarHandData.GetById( humanAvatar.rightHandId );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.rightHandSubColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.rightHandSubColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.rightHandSubColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// サブ武器
			if( humanAvatar.subWeapon.id != 0 )
			{
				// Reached either with a sub weapon set by the caller or with the one derived from
				// the main weapon's set above.
				AvatarWeaponData avatar = masterDatas.masterAvatarWeaponData.GetById( humanAvatar.subWeapon.id );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.subWeapon.subColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.subWeapon.subColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.subWeapon.subColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// 左手
			if( humanAvatar.leftHandId != 0 )
			{
				AvatarHandData		avatar = masterDatas.masterAvatarHandData.GetById( humanAvatar.leftHandId );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.leftHandSubColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.leftHandSubColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.leftHandSubColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// 頭
			if( humanAvatar.headId != 0 )
			{
				// Head armor uses the head table keyed by headId.
				AvatarHeadData		avatar = masterDatas.masterAvatarHeadData.GetById( humanAvatar.headId );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.headSubColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.headSubColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.headSubColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// アクセサリー
			if( humanAvatar.headAccessory.id != 0 )
			{
				// The head accessory shares the accessory table with the accessories array handled
				// at the end.
				AvatarAccessoryData		avatar = masterDatas.masterAvatarAccessoryData.GetById( humanAvatar.headAccessory.id );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.headAccessory.subColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.headAccessory.subColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.headAccessory.subColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// 上半身
			if( humanAvatar.topId != 0 )
			{
				// Top and bottom use their own tables; an ID with no record leaves the colors as
				// passed in.
				AvatarTopData avatar = masterDatas.masterAvatarTopData.GetById( humanAvatar.topId );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.topSubColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.topSubColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.topSubColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// 下半身
			if( humanAvatar.bottomId != 0 )
			{
				AvatarBottomData	avatar = masterDatas.masterAvatarBottomData.GetById( humanAvatar.bottomId );
				if( avatar != null )
				{
					int[]	colorIdList = avatar.subColorIds;
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, humanAvatar.bottomSubColors.Length ) ); i < iMax; i++ )
						{
							if( !IsColorCustomize( ref humanAvatar.bottomSubColors[i] ) )
							{
								ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

								if( colorData != null ) humanAvatar.bottomSubColors[i] = colorData.color;
							}
						}
					}
				}
			}
			// アクセサリー
			for( int i = 0; i < humanAvatar.accessories.Length; i++ )
			{
				// Each accessory entry is handled independently, so an empty entry does not stop
				// the later ones from being processed.
				if( humanAvatar.accessories[i].id != 0 )
				{
					AvatarAccessoryData		avatar = masterDatas.masterAvatarAccessoryData.GetById( humanAvatar.accessories[i].id );
					if( avatar != null )
					{
						int[]	colorIdList = avatar.subColorIds;
						if( colorIdList != null )
						{
							// 着色データを上書き
							for( int j = 0, jMax =( Mathf.Min( colorIdList.Length, humanAvatar.accessories[i].subColors.Length ) ); j < jMax; j++ )
							{
								// The inner index j walks colors of accessory i; both the palette
								// lookup and the write use j.
								if( !IsColorCustomize( ref humanAvatar.accessories[i].subColors[j] ) )
								{
									ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[j] );

									if( colorData != null ) humanAvatar.accessories[i].subColors[j] = colorData.color;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only reads subColor despite the ref parameter. Returns false solely for exactly (255,
		/// 255, 255, 1); any other value counts as customized. For example, (255, 255, 255, 255)
		/// returns true because alpha is not 1, so ModifyHumanAvatar keeps that color.
		/// </summary>
		public static bool IsColorCustomize( ref Color32 subColor )
		{
			if(
				subColor.r != 255 ||
				subColor.g != 255 ||
				subColor.b != 255 ||
				subColor.a != 1
			) return true;
			return false;
		}
	}
}
