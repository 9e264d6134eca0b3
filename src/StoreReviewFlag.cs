/*
 * Two int constants 8 apart; as const values, callers embed them at compile time.
 */
namespace Briletro
{
	public static class StoreReviewFlag
	{
		public const int GlobalFlagBitVersion = 20992;
		public const int GlobalFlagBitRewardReceived = 21000;
	}
}
