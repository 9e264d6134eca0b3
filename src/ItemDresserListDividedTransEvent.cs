/*
 * Parses one page of a split dresser item list: parameter 0 fills items, other codes are skipped,
 * and items stays null when parameter 0 is absent.
 */
namespace Briletro
{
	/// <summary>
	/// ドレッサーアイテムリストの分割転送の1ページ分
	/// </summary>
	public class ItemDresserListDividedTransEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.ItemDresserDividedList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				switch (reader.ReadParameterCode())
				{
					case 0:
						items = reader.ReadParameterPacketArray<ItemDataPacketParameter>();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ItemDataPacketParameter[] items;
	}
}
