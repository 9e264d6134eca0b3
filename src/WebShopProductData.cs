namespace Briletro
{
	/// <summary>
	/// One product of the web shop: its shop master record, how its tile looks (name, icon, cost
	/// text and icon, banner) and how many of it may still be bought.
	/// </summary>
	public class WebShopProductData
	{
		public AlchemyStoneShopData alchemyStoneShopData;
		public int ProductIdNumber;
		public string courseId;
		public string name;
		public int iconId;
		public int saleIconId;
		public bool saleFlag;
		public int bannerId;
		public string costButtonText;
		public CostIconType costIcon;
		public WebShopSubCategoryInfo subCategory;
		public int purchase_limit;
		public int purchase_number;
		public bool NoTopic;
		public bool NeedsSuspend;
	}
}
