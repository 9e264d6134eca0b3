// One held numbers ticket in the list: its four digits and the draw it was bought for.
namespace Briletro
{
	public class UINumbersTicketItemData
	{
		public byte[] number;
		public int heldTimes;

		public UINumbersTicketItemData(CasinoNumbersParameter param)
		{
			number = param.number;
		}
	}
}
