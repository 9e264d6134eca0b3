/*
 * Parses the start of a split inventory transfer: pageNum, bagMax and the currencies arrive as
 * tagged parameters in any order, each matched by code. Codes 1 to 5 carry the same currencies as
 * in the all-get event, while pageNum uses 0 and bagMax uses 6.
 */
namespace Briletro
{
	/// <summary>
	/// インベントリ分割転送開始通知。鞄の大きさと所持金、続く ItemBagDividedTransEvent のページ数
	/// </summary>
	public class InventoryDividedTransEvent : EventPacketBase
	{
		public int pageNum;
		public int bagMax;
		public int gold;
		public int gem;
		public int kariGold;
		public int casinoMedal;
		public int likePoint;

		public override EventCode GetEventCode()
		{
			return EventCode.InventoryDividedTrans;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: pageNum = reader.ReadPackInt32(); break;
					case 1: gold = reader.ReadPackInt32(); break;
					case 2: gem = reader.ReadPackInt32(); break;
					case 3: kariGold = reader.ReadPackInt32(); break;
					case 4: casinoMedal = reader.ReadPackInt32(); break;
					case 5: likePoint = reader.ReadPackInt32(); break;
					case 6: bagMax = reader.ReadPackInt32(); break;
					// Unknown codes are skipped, and missing ones leave 0.
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
