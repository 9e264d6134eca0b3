/*
 * Holds one avatar slot's pending change. SetAvatar fills the avatar ID, category, accessory
 * transform and dyeing colors from an equipped item, or resets them when the item is null, and
 * marks the entry changed. Clear resets the ID, armor types and flags.
 */
using UnityEngine;

namespace Briletro
{
	public struct UpdateAvatarData
	{
		public int		avatarId;
		public UpdateAvatar.AvatarDataCategory	category;
		public ArmorType	prevArmorType;
		public ArmorType	nextArmorType;
		public Vector3	accessoryPosition;
		public Vector3	accessoryRotation;
		public Vector3	accessoryScale;
		public Color32[]	dyeingColors;
		public bool		customize;
		public bool		update;

		/// <summary>
		/// Set to true by SetAvatar in both branches and set back to false by Clear.
		/// </summary>
		public bool		changed;

		public void SetAvatar( int avatarId, UpdateAvatar.AvatarDataCategory category, UniqueItemData item, MasterDatas masterDatas )
		{
			this.avatarId = avatarId;
			this.category	= category;

			// 能力が設定された場合
			if( item != null )
			{
				// カスタム適応されている場合はそのカスタムを使う
				customize = item.IsCustomize();
				// カスタム適応されていない場合はマスター内のデフォルトカラーを使う
				if( !customize )
				{
					// When the item carries no customization, the master default sub-color IDs for
					// this avatar are written into the item's own dyeingColors, so the item itself
					// is modified.
					int[]	colorIdList = UpdateAvatarUtil.GetAvatarColorIdArray( item.GetItemData( masterDatas ), avatarId, masterDatas );
					if( colorIdList != null )
					{
						// 着色データを上書き
						for( int i = 0, iMax =( Mathf.Min( colorIdList.Length, dyeingColors.Length ) ); i < iMax; i++ )
						{
							// Only the shorter of the two lengths is visited: with 3 IDs and 4
							// dyeing slots, slots 0 to 2 are overwritten and slot 3 keeps the
							// item's value. A palette ID with no record also leaves its slot
							// unchanged.
							ColorPaletteData	colorData = masterDatas.masterColorPaletteData.GetById( colorIdList[i] );

							if( colorData != null )
							{
								item.dyeingColors[i] = colorData.color;
							}
						}
					}
				}

				accessoryPosition	= item.accessoryPosition;
				accessoryRotation	= item.accessoryRotation;
				accessoryScale		= item.accessoryScale;

				// Copies every dyeing slot of this struct from the item, so item.dyeingColors must
				// be at least as long as dyeingColors.
				for( int i = 0; i < dyeingColors.Length; i++ ) dyeingColors[i] = item.dyeingColors[i];
			}
			// 能力が外された場合
			else
			{
				// Removing the item resets the accessory transform to identity (zero offset and
				// rotation, unit scale) and the colors to the default.
				accessoryPosition	= Vector3.zero;
				accessoryRotation	= Vector3.zero;
				accessoryScale		= Vector3.one;
				ClearColorCustomize();
				customize = false;
			}

			changed = true;
		}

		/// <summary>
		/// Leaves category, accessory transform, dyeing colors and customize untouched.
		/// </summary>
		public void Clear()
		{
			avatarId = 0;
			prevArmorType = ArmorType.Top;
			nextArmorType = ArmorType.Top;
			update = true;
			changed = false;
		}

		/// <summary>
		/// dyeingColors must be allocated before this or SetAvatar runs, because an array field of
		/// a struct defaults to null.
		/// </summary>
		public void ClearColorCustomize()
		{
			for( int i = 0; i < dyeingColors.Length; i++ ) dyeingColors[i] = CharacterCustom.ColorsDefaultColor;
		}
	}
}
