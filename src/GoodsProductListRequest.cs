// Stands in for the web shop's goods product list request (getProductList), written from LegacyUIShopWindow's use.
using System.Collections.Generic;

namespace Briletro
{
	public class GoodsProductListRequest : GoodsProductApiRequestBase
	{
		private UrlConnection _connection;
		private Message _shopMessage;

		public GoodsProductListRequest(Authenticate authenticate, Message shopMessage, WebShopBootType category = WebShopBootType.Shop)
		{
			_shopMessage = shopMessage;
			_connection = UrlConnectionFactory.Create(eWebAPIName.getProductList, authenticate, GlobalData.gameConfigData);
			// the page whose products are asked: the goods page's, or the exchange page's
			_connection.GetHttpBody().AddField("category", (int)category);
			_connection.didFailWithError = (connection) =>
			{
				if (OnFailedRequestWithData != null)
					OnFailedRequestWithData(connection);
			};
			_connection.connectionDidFinishLoading = (connection) =>
			{
				// The answer is a JSON array of products; anything else is reported as a failure.
				List<object> productList = JsonDecoder.Decode(connection.GetText()) as List<object>;
				if (productList == null)
				{
					if (OnFailedRequestWithData != null)
						OnFailedRequestWithData(connection);
					return;
				}
				if (OnResultRequest != null)
					OnResultRequest(parseProducts(productList));
			};
		}

		public void Send()
		{
			_connection.Start();
		}

		private WebShopProductData[] parseProducts(List<object> productList)
		{
			WebShopProductData[] products = new WebShopProductData[productList.Count];
			for (int i = 0; i < productList.Count; i++)
			{
				Dictionary<string, object> dic = productList.GetObject(i);
				WebShopProductData data = new WebShopProductData();
				data.ProductIdNumber = dic.GetInt("product_id");
				data.courseId = dic.GetString("course_id");
				data.name = dic.GetString("name");
				data.iconId = dic.GetInt("icon_id");
				data.saleIconId = dic.GetInt("sale_icon_id");
				data.saleFlag = dic.GetBool("sale_flag");
				data.bannerId = dic.GetInt("banner_id");
				data.costIcon = (CostIconType)dic.GetInt("cost_type");
				data.subCategory = (WebShopSubCategoryInfo)dic.GetInt("sub_category");
				data.purchase_limit = dic.GetInt("purchase_limit");
				data.purchase_number = dic.GetInt("purchase_number");
				data.NoTopic = dic.GetBool("no_topic");
				// Ticket prices carry their unit as in the gacha buttons; other costs show the bare number.
				string price = dic.GetInt("price").ToString();
				data.costButtonText = data.costIcon == CostIconType.GachaTicket ? TextUtil.Replace(_shopMessage.GetMessage(45), price) : price;
				products[i] = data;
			}
			return products;
		}
	}
}
