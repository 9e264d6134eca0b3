/*
 * Reads an array of ItemMstIdWithStackParameter packets under code 0. When code 0 is absent,
 * HousingItemList stays null.
 */
namespace Briletro
{
	/// <summary>
	/// ハウジングアイテム一覧
	/// </summary>
	public class HousingItemListEvent : EventPacketBase
	{
		public ItemMstIdWithStackParameter[] HousingItemList;

		public override EventCode GetEventCode()
		{
			return EventCode.HousingItemList;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: HousingItemList = reader.ReadParameterPacketArray<ItemMstIdWithStackParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
