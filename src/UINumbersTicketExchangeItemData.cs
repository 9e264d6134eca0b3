// One row of the ticket exchange list: a digit-match header or a ticket, whether it hit and was exchanged.
namespace Briletro
{
	public class UINumbersTicketExchangeItemData
	{
		public byte[] number;
		public int heldTimes;
		public NumbersMatchDigitType digitType;
		public bool isHeader;
		public bool isHit;
		public bool isExchange;

		public UINumbersTicketExchangeItemData()
		{
		}

		public UINumbersTicketExchangeItemData(CasinoNumbersParameter param)
		{
			number = param.number;
			isExchange = param.isExchange;
		}
	}
}
