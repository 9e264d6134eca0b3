// Stand-in for the sign-in and payment SDK's web request (VelviVan.XYRequest, VelviVanMono): sign-in requests are answered here
// on this machine, accepting the account typed in and refusing an empty one; the payment SDK's registration of a purchase answers
// "failed", so nothing is paid; its other requests (product list, age verification) are posted to their address (the web server
// the game's config names, this machine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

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
		// The key the client's AESHelper shares with the sign-in server for the "data" field
		private const string SharedKey = "YOUR_16_BYTE_KEY";
		// Error code the client shows as "user name or password incorrect"
		private const int ErrorWrongAccount = 105;

		/// <summary>Sign-in requests (XYAuth): answered at once with the JSON body the SDK's server returns.</summary>
		public static XYRequest Create(string url, Dictionary<string, object> param, RequestCallBack callBack, VelviVanMono mono)
		{
			var request = new XYRequest();
			string content = Answer(url, param);
			if (callBack != null)
			{
				callBack(content != null, content ?? string.Empty);
			}
			return request;
		}

		/// <summary>Payment SDK requests (XYPay): a purchase's registration fails (billing answers unpaid); the others are posted
		/// with their fields and answered with the server's body.</summary>
		public static XYRequest CreateWithUserInfo(string url, Dictionary<string, object> param, RequestCallBack callBack, VelviVanMono mono)
		{
			var request = new XYRequest();
			string content = url.EndsWith("/register_purchase") ? null : Post(url, param);
			if (callBack != null)
			{
				callBack(content != null, content ?? string.Empty);
			}
			return request;
		}

		private static string Post(string url, Dictionary<string, object> param)
		{
			var fields = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> p in param)
			{
				fields[p.Key] = p.Value != null ? p.Value.ToString() : string.Empty;
			}
			try
			{
				using (var client = new HttpClient())
				{
					HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
					return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static string Answer(string url, Dictionary<string, object> param)
		{
			string phone = Value(param, "mobilephone");
			string pwd = Value(param, "userpwd");
			bool account = phone.Length > 0 && phone != "0";
			switch (url)
			{
				case "checkMobile":
					// "SUCCESS": no verify code is needed for this number
					return "{\"result\":\"SUCCESS\"}";
				case "sendVerifyCode":
					return account ? "{}" : Error(ErrorWrongAccount);
				case "login":
				case "register":
					if (!account || pwd.Length == 0)
					{
						return Error(ErrorWrongAccount);
					}
					return "{\"data\":\"" + Encrypt("{\"userid\":\"" + phone + "\"}") + "\"}";
				case "modifypwd":
					return account && pwd.Length > 0 ? "{}" : Error(ErrorWrongAccount);
				default:
					return null;
			}
		}

		private static string Value(Dictionary<string, object> param, string key)
		{
			object value;
			return param != null && param.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
		}

		private static string Error(int code)
		{
			return "{\"errcode\":" + code + "}";
		}

		private static string Encrypt(string text)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(SharedKey);
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(aes.EncryptEcb(plain, PaddingMode.PKCS7));
			}
		}
	}
}
