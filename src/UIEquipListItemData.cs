/*
 * Holds the state of one equipment list cell: its position in the full list, the owned and master
 * item, which character and slot have it equipped, and the disabled and selected flags that
 * UIEquipListItem shows as tint and frame.
 */
namespace Briletro
{
	// 装備アイテム一覧の1行分のデータ
	public class UIEquipListItemData
	{
		// 装備しているキャラクター: 表示中のキャラか、他のキャラか
		public enum EquipType
		{
			None,
			My,
			Other,
		}

		// 装備しているのがプレイヤーかパートナー (嫁) か、どの装備欄か
		public enum EquipPlayerType
		{
			None,
			PlayerMain,
			PlayerAva,
			PlayerSub,
			YomeMain,
			YomeAva,
			YomeSub,
		}

		public int allIndex;					// 一覧内の位置
		public UniqueItemData uniqueData;
		public ItemData masterData;
		public ItemIconType itemIconType;
		public ItemEquipType itemEquipType;
		public EquipPlayerType equipPlayer;
		public EquipType equipType;
		public bool disable;
		public bool selected;

		public UIEquipListItemData(int allIndex, UniqueItemData uniqueData, ItemData masterData)
		{
			this.allIndex = allIndex;
			this.uniqueData = uniqueData;
			this.masterData = masterData;
		}
	}
}
