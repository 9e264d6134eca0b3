/*
 * Decodes the reply to opening a bazaar: a result code, a price category, and the fee fields
 * FeesTicketItemMstId, FeesTicketNumber and FeesKariGold, under keys 1 to 5.
 */
namespace Briletro
{
	public class BazarAccessEvent : EventPacketBase
	{
		/// <summary>
		/// Success is 0 and Failure is 1, matching the packed int read under key 1.
		/// </summary>
		public enum BazarResultCode
		{
			Success,
			Failure,
		}

		public BazarResultCode result;									// 結果コード
		public BazarPriceCategoryParameter PriceCategory;				// 開催料金形態
		public int FeesTicketItemMstId;									// 開催料：消費するチケットのマスターID
		public int FeesTicketNumber;									// 開催料：消費するチケットの枚数
		public int FeesKariGold;										// 開催料：消費する仮ゴールド

		public BazarAccessEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.BazarAccess;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: result = (BazarAccessEvent.BazarResultCode)reader.ReadPackInt32(); break;
				// The result and the price category are both read as packed ints and cast, not
				// read as bytes or nested packets.
				case 2: PriceCategory = (BazarPriceCategoryParameter)reader.ReadPackInt32(); break;
				case 3: FeesTicketItemMstId = reader.ReadPackInt32(); break;
				case 4: FeesTicketNumber = reader.ReadPackInt32(); break;
				case 5: FeesKariGold = reader.ReadPackInt32(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
