/*
 * Parses the full-inventory event: after the event code, it reads a counted list of tagged
 * parameters, storing the bag and each currency by its code. Fields missing from the packet keep
 * their defaults: null for itemBag and 0 for the amounts.
 */
namespace Briletro
{
	/// <summary>
	/// インベントリ全取得（所持鞄と所持金）。分割転送のときは MergingInventoryDividedTransEvent がまとめて作る
	/// </summary>
	public class InventoryAllGetEvent : EventPacketBase
	{
		public ItemBagPacketParameter itemBag;
		public int gold;
		public int gem;
		public int kariGold;
		public int casinoMedal;
		public int likePoint;

		public override EventCode GetEventCode()
		{
			return EventCode.InventoryAllGet;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: itemBag = reader.ReadParameterPacket<ItemBagPacketParameter>(); break;
					case 1: gold = reader.ReadPackInt32(); break;
					case 2: gem = reader.ReadPackInt32(); break;
					case 3: kariGold = reader.ReadPackInt32(); break;
					case 4: casinoMedal = reader.ReadPackInt32(); break;
					case 5: likePoint = reader.ReadPackInt32(); break;
					// Skipping unknown codes keeps the reader aligned for the parameters that
					// follow.
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
