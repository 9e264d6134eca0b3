// Stand-in for the sign-in and payment SDK's web request (VelviVan.XYRequest, VelviVanMono): sign-in requests are answered here
// on this machine, accepting the account typed in and refusing an empty one; payment requests answer "failed", so nothing is paid.
using System;
using System.Collections.Generic;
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

		/// <summary>Payment requests (XYPay): the billing service is not here, so they fail and nothing is paid.</summary>
		public static XYRequest CreateWithUserInfo(string url, Dictionary<string, object> param, RequestCallBack callBack, VelviVanMono mono)
		{
			var request = new XYRequest();
			if (callBack != null)
			{
				callBack(false, string.Empty);
			}
			return request;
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
