// Message numbers of casino.msg for the blackjack hand total.
namespace Briletro
{
	// Nothing in src fixes these numbers: numbered from 101 (the blackjack block, whose menu uses
	// 120-125) in the order BlackjackHand first uses them.
	public static class CasinoMessageType
	{
		public const int BLACKJACK_BUST = 101;
		public const int BLACKJACK_BLACKJACK = 102;
		public const int BLACKJACK_HANDSUM_FORMAT = 103;
	}
}
