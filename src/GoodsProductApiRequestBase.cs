// Base of the web shop goods API requests: the callbacks a request reports its answer through.
namespace Briletro
{
	public abstract class GoodsProductApiRequestBase
	{
		public delegate void ResultRequest(WebShopProductData[] webShopProductData);
		public delegate void FailedRequestWithData(UrlConnection connection);

		// 成功時 (the products read from the answer)
		public ResultRequest OnResultRequest;
		// 失敗時 (the connection, for its status code)
		public FailedRequestWithData OnFailedRequestWithData;
	}
}
