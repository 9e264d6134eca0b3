/*
 * Comparison functions that order ticket rows by purchase time or by number, each returning -1, 0
 * or 1 so they fit a Comparison delegate such as List.Sort.
 */
namespace Briletro
{
public class UILotteryShopTicketItemSort
{
	public static int CompareByTicketPurchaseTimeAsc(UILotteryShopTicketItemData lhs, UILotteryShopTicketItemData rhs)
	{
		if (lhs.purchaseTimeTick < rhs.purchaseTimeTick) {
			return -1;
		}
		if (lhs.purchaseTimeTick > rhs.purchaseTimeTick) {
			return 1;
		}
		return 0;
	}
	
	public static int CompareByTicketPurchaseTimeDesc(UILotteryShopTicketItemData lhs, UILotteryShopTicketItemData rhs)
	{
		// The descending versions swap the operands, so a later purchase or a higher number comes
		// first.
		if (rhs.purchaseTimeTick < lhs.purchaseTimeTick) {
			return -1;
		}
		if (rhs.purchaseTimeTick > lhs.purchaseTimeTick) {
			return 1;
		}
		return 0;
	}

	public static int CompareByTicketNumberAsc(UILotteryShopTicketItemData lhs, UILotteryShopTicketItemData rhs)
	{
		// Compares explicitly instead of subtracting, since number is unsigned.
		if (lhs.number < rhs.number) {
			return -1;
		}
		if (lhs.number > rhs.number) {
			return 1;
		}
		return 0;
	}

	public static int CompareByTicketNumberDesc(UILotteryShopTicketItemData lhs, UILotteryShopTicketItemData rhs)
	{
		if (rhs.number < lhs.number) {
			return -1;
		}
		if (rhs.number > lhs.number) {
			return 1;
		}
		return 0;
	}

}

}
