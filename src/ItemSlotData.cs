
/*
 * Holds one slot of an item, filled from a server ItemSlotBase by copying its JewelUID, SlotType
 * and OpenFlg fields.
 */
namespace Briletro
{
	/// <summary>
	/// アイテムに設定されているスロットのデータ
	/// サーバーからの構造を流用している。
	/// </summary>
	public struct ItemSlotData
	{
		/// <summary>用途不明</summary>
		public long uniqueId;
		/// <summary>ブーストスロットの種類</summary>
		public ItemSlotType slotType;
		/// <summary>開放済み</summary>
		public bool opened;

		public void FromPacket(ItemSlotBase packet)
		{
			this.uniqueId = packet.JewelUID;
			this.slotType = (ItemSlotType)packet.SlotType;
			this.opened = packet.OpenFlg;
		}
	}

}
