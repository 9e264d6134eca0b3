// Message numbers of the fishing dictionary's message table for the dictionary screens.
namespace Briletro
{
	public static class FishingDictionaryMessage
	{
		// Nothing in src fixes these numbers: numbered from 16 (after the 1-15 of FishingDictionaryMsgNo, the fish list's
		// texts and size units) in the order callers first use them.
		public enum ID
		{
			BigFishPreview = 16,
			NoData,
			NoDataExplanation,
			Title,
		}
	}
}
