// Stands in for the missing help page kind: which web page HelpMenuMain opens
namespace Briletro
{
	public enum HelpType
	{
		Information,
		Help,
		Terms,
		PrivacyPolicy,
		Contact,
		FAQ,
		Enquete,
	}
}
