namespace Briletro
{
	/// <summary>
	/// One banner of the shop's carousel: its image file, the page it leads to and its title.
	/// </summary>
	public class UIBannerData
	{
		public string bannerFileName;
		public string transitionPage;
		public string title;
	}
}
