/*
 * Holds the lottery shop state the menu shares: master shop and lineup data, the purchase flag,
 * the exchange quantity, and the player's tickets with their remaining buy limit. Server replies
 * replace or extend the tickets.
 */
namespace Briletro
{
public class UILotteryShopData
{
    public LotteryShopData lotteryShopData;
    public bool  purchaseAvailable;
    public int   stack;
	
	public int   buyLimitRemain;
	public AlstLotteryParameter[] numberList;
	public LotteryShopItemLineupData lotteryShopItemLineup;

	public UILotteryShopData()
	{
	}

	public void SetLotteryTicket(AlstLotteryParameter[] numbers, int remain)
	{
		if (numbers == null) {
			numbers = new AlstLotteryParameter[0];
		}
		numberList = numbers;
		buyLimitRemain = remain;
	}
	
	public void AddLotteryTicket(AlstLotteryParameter number, int remain)
	{
		ArrayExtension.Add(ref numberList, number);
		buyLimitRemain = remain;
	}

}

}
