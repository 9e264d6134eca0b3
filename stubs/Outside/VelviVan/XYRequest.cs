// Stand-in for the sign-in and payment SDK's web request (VelviVan.XYRequest, VelviVanMono): its servers are not on this machine, so every request answers "failed" and nothing is paid.
using System.Collections.Generic;

namespace VelviVan
{
	public delegate void RequestCallBack(bool succeed, string content);

	/// <summary>The object the SDK runs its requests on.</summary>
	public class VelviVanMono
	{
		private static VelviVanMono _inst;

		public static VelviVanMono GetInst()
		{
			if (_inst == null)
			{
				_inst = new VelviVanMono();
			}
			return _inst;
		}
	}

	public class XYRequest
	{
		public static XYRequest Create(string url, Dictionary<string, object> param, RequestCallBack callBack, VelviVanMono mono)
		{
			var request = new XYRequest();
			// The SDK's servers are not reachable from here: the request fails as an unreachable one does.
			if (callBack != null)
			{
				callBack(false, string.Empty);
			}
			return request;
		}

		public static XYRequest CreateWithUserInfo(string url, Dictionary<string, object> param, RequestCallBack callBack, VelviVanMono mono)
		{
			return Create(url, param, callBack, mono);
		}
	}
}
