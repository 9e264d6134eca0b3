using System.Collections.Generic;
using Xunit;

namespace Briletro.Tests
{
	// Job 36: the web shop lists its products by the shop record's sort id, then by its id.
	public class MenuTests
	{
		private static WebShopProductData Product(int id, int sortId)
		{
			var shopData = new AlchemyStoneShopData();
			shopData.id = id;
			shopData.sortId = sortId;
			var product = new WebShopProductData();
			product.alchemyStoneShopData = shopData;
			return product;
		}

		[Fact]
		public void WebShopProductsSortBySortIdThenId()
		{
			var list = new List<WebShopProductData> { Product(5, 2), Product(3, 1), Product(1, 2), Product(4, 1) };
			list.Sort(WebShopChangeSort.CompareByDefaultAsc);
			Assert.Equal(new[] { 3, 4, 1, 5 }, list.ConvertAll(p => p.alchemyStoneShopData.id).ToArray());
		}
	}
}
