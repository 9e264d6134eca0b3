/*
 * Copies one ticket's number and purchase time, in universal-time ticks, for list rows and
 * sorting.
 */
namespace Briletro
{
public class UILotteryShopTicketItemData 
{
	public uint number;
	public long purchaseTimeTick;

	public UILotteryShopTicketItemData(AlstLotteryParameter lottery)
	{
		number = lottery.number;
		purchaseTimeTick = lottery.playTime.ticksOfUniversalTime;
	}
}
}
