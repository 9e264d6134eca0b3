/*
 * Options for showing quest announcements, with None at 0 and the offer, progress and complete
 * announcements at 1 to 3.
 */
namespace Briletro
{
	public enum QuestOutsideOption : int
	{
		None = 0,
		OfferAnnounce = 1,
		ProgressAnnounce = 2,
		CompleteAnnounce = 3,
	}
}
