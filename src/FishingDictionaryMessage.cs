// Message numbers of the fishing dictionary's message table for the dictionary screens.
namespace Briletro
{
	public static class FishingDictionaryMessage
	{
		// Nothing in src fixes these numbers: numbered from 10 (after the 1-9 the fish list uses) in
		// the order callers first use them.
		public enum ID
		{
			BigFishPreview = 10,
			NoData,
			NoDataExplanation,
			Title,
		}
	}
}
