/*
 * Parses one page of a split bag transfer: parameter 0 gives the item array, other codes are
 * skipped, and items stays null when the page has no parameter 0.
 */
namespace Briletro
{
	/// <summary>
	/// 所持鞄リストの分割転送1ページ分
	/// </summary>
	public class ItemBagDividedTransEvent : EventPacketBase
	{
		public ItemDataPacketParameter[] items;

		public override EventCode GetEventCode()
		{
			return EventCode.ItemBagDividedTrans;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: items = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
