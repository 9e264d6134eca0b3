/*
 * A subclass whose BeginLoad writes the chosen item into the selected slot through StatusMenuMain,
 * or a removal when itemData is null, then rebuilds the avatar so the base waits on the updated
 * model.
 */
namespace Briletro
{
	/// <summary>
	/// 一覧で選んだアイテムを選択中のスロットに仮に装備して、モデルで見せる。
	/// 確定までは StatusMenuMain.RestoreEquipData で元に戻せる
	/// </summary>
	public class StatusMenuLoadPreviewCommand : StatusMenuLoadCharacterCommand
	{
		private UIEquipListItemData _itemData;
		private StatusMenuMain _menuMain;

		public StatusMenuLoadPreviewCommand(Character target, UIEquipListItemData itemData, StatusMenuMain menuMain, StatusMenuContext context, LegacyUICharacterLoadAndGesture loadAndGesture, FinishCallback callBack)
			: base(target, false, context, loadAndGesture, callBack)
		{
			_itemData = itemData;
			_menuMain = menuMain;
		}

		protected override void BeginLoad()
		{
			int partsIndex = _context.selectPartsIndex;
			// A null item means removal: unique and master data pass as null, and the sub-equip
			// path gets id 0.
			bool attach = _itemData != null;
			UniqueItemData uniqueData = attach ? _itemData.uniqueData : null;
			ItemData masterData = attach ? _itemData.masterData : null;
			if (_context.itemListEquipType == ItemEquipType.SubEquip)
			{
				_menuMain.UpdateSubEquip(partsIndex, attach ? uniqueData.uniqueId : 0, _context.currentCharacterId);
			}
			else
			{
				// Both calls get the same slot index and attach flag, and any split between
				// equipment and accessory slots is left to StatusMenuMain.
				_menuMain.UpdateEquip(partsIndex, uniqueData, masterData, _context.currentCharacterId, attach);
				_menuMain.UpdateAccessory(partsIndex, uniqueData, masterData, _context.currentCharacterId, attach);
			}
			_context.updateAvatar.UpdateHumanAvatarByCharacter(_target, true, _context.masterDatas, _context.saveData, _context.userData);
		}
	}
}
