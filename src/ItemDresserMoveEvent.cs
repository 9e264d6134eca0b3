/*
 * Parses the dresser move reply: parameter 0 gives one result entry per moved item, other codes
 * are skipped, and results stays null when parameter 0 is missing.
 */
namespace Briletro
{
	/// <summary>
	/// 装備アイテムを所持鞄からドレッサーへ移した結果 (アイテムごとの結果)
	/// </summary>
	public class ItemDresserMoveEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.ItemDresserMove;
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
						results = reader.ReadParameterPacketArray<ItemDresserMoveResultParameter>();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public ItemDresserMoveResultParameter[] results;
	}
}
