/*
 * One draw option of a gacha, with its price, draw count and limits.
 */
namespace Briletro
{
	public class GachaSetData
	{
		public int setId;
		public int price;
		public int stack;
		public bool purchaseAvailable;
		public bool ticketAvailable;
		public bool buyLimitFlag;
		public int buyLimitRemain;
		public WebCoinType coinType;
	}
}
