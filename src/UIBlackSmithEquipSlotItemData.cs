/*
 * Holds one equip-slot row: its slot type and index, whether the slot is open, the attached item,
 * a passive name and a selection flag.
 */
namespace Briletro {
	public class UIBlackSmithEquipSlotItemData {
		public int allIndex;

		public UIEquipSlotPassiveType equipPassiveType;			// 表の何行目拡張したかの情報
		public ItemSlotType slotType;

		public int slotIndex;
		public bool slotOpened;
		public UniqueItemData slotAttachItem;

		public string passiveName;

		public bool selected;
	}
}
