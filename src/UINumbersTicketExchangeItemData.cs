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
			// its own copy: the list marks the ticket's digits once it is placed in a group
			number = (byte[])param.number.Clone();
			isExchange = param.isExchange;
		}
	}
}
