// Stand-in for the game's web servers (platform config, sign-in ids, the web APIs the title asks, the asset bundles): an
// HTTP listener on the configured address (this machine) that answers from the world file and the assets folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	public static class Web
	{
		private static HttpListener _listener;
		// Sign-in tokens handed out, with the id each belongs to
		private static readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
		// The files served under the config's asset address (name below it: bytes): the bundles of the assets folder, the
		// group manifest listing them and the root manifest listing the group, made from the files at start
		private static Dictionary<string, byte[]> _assets;
		// The topics each account hid (TopicHide), kept while the world lasts
		private static readonly Dictionary<string, HashSet<int>> _hiddenTopics = new Dictionary<string, HashSet<int>>();

		/// <summary>Starts answering under baseUrl ("http://localhost:8080/"); Server.Start must have loaded the world.</summary>
		public static void Start(string baseUrl)
		{
			Stop();
			LoadAssets();
			lock (_hiddenTopics)
			{
				_hiddenTopics.Clear();
			}
			_listener = new HttpListener();
			_listener.Prefixes.Add(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
			_listener.Start();
			HttpListener listener = _listener;
			new Thread(() => Accept(listener)) { IsBackground = true, Name = "GameServerWeb" }.Start();
		}

		public static void Stop()
		{
			if (_listener != null)
			{
				_listener.Close();
				_listener = null;
			}
		}

		private static void Accept(HttpListener listener)
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					byte[] body = Answer(context.Request);
					context.Response.StatusCode = body == null ? 404 : 200;
					if (body != null)
					{
						context.Response.OutputStream.Write(body, 0, body.Length);
					}
					context.Response.Close();
				}
			}
			catch (HttpListenerException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private static byte[] Answer(HttpListenerRequest request)
		{
			string path = request.Url.AbsolutePath;
			if (path.EndsWith("/platform_config"))
			{
				return PlatformConfig();
			}
			foreach (KeyValuePair<string, byte[]> asset in _assets)
			{
				if (path.EndsWith("/" + asset.Key))
				{
					return asset.Value;
				}
			}
			if (path.EndsWith("/auth_create"))
			{
				return Text(Guid.NewGuid().ToString("N"));
			}
			if (path.EndsWith("/getAuth"))
			{
				string token = Guid.NewGuid().ToString("N");
				lock (_tokens)
				{
					_tokens[token] = request.QueryString["gid"] ?? string.Empty;
				}
				return Text(token);
			}
			if (path.EndsWith("/auth_check") || path.EndsWith("/getAsoid"))
			{
				string id;
				bool known;
				lock (_tokens)
				{
					known = _tokens.TryGetValue(request.QueryString["at"] ?? string.Empty, out id);
				}
				return path.EndsWith("/auth_check") ? Text(known ? "true" : "false") : Text(known ? id : string.Empty);
			}
			NameValueCollection form = System.Web.HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
			if (path.EndsWith("/utility/topic_list/") || path.EndsWith("/utility/topic_hiding_register/") || path.EndsWith("/comeback/comeback_reward_grant/"))
			{
				return Topics(path, form);
			}
			if (path.EndsWith("/product/"))
			{
				return Products(form);
			}
			if (path.EndsWith("/utility/get_age_verification_code/") || path.EndsWith("/utility/regist_age_verification_code/"))
			{
				return AgeVerification(path, form);
			}
			foreach (KeyValuePair<string, JsonElement> api in Server.World.web)
			{
				if (path.EndsWith(api.Key))
				{
					// a page (a string) as it is, an API's answer as JSON
					return Text(api.Value.ValueKind == JsonValueKind.String ? api.Value.GetString() : api.Value.GetRawText());
				}
			}
			return null;
		}

		private static void LoadAssets()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "assets");
			var bundles = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				bundles[Path.GetRelativePath(folder, file).Replace('\\', '/')] = File.ReadAllBytes(file);
			}
			var groups = new SortedDictionary<string, byte[]>(StringComparer.Ordinal) { { "manifest/assets.mfs", Manifest(bundles) } };
			_assets = new Dictionary<string, byte[]>(bundles);
			_assets["manifest/assets.mfs"] = groups["manifest/assets.mfs"];
			_assets["manifest/root.mfs"] = Manifest(groups);
		}

		/// <summary>An asset manifest: int count, then each file's name (length-prefixed UTF-8) and the MD5 of its bytes.</summary>
		private static byte[] Manifest(SortedDictionary<string, byte[]> files)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(files.Count);
			foreach (KeyValuePair<string, byte[]> f in files)
			{
				w.Write(f.Key);
				w.Write(MD5.HashData(f.Value));
			}
			return ms.ToArray();
		}

		/// <summary>The world's topics for the form's account (garnorex_id) that it has not hidden: the list (the comeback
		/// campaign's topic only when its topic_id is asked), a topic hidden (TopicHide: the next lists leave it out), or the
		/// comeback check (the account's comeback topic when it had been away at least its days at its latest sign-in: the days,
		/// and the topic's gift granted into the present box once).</summary>
		private static byte[] Topics(string path, NameValueCollection form)
		{
			string account = form["garnorex_id"] ?? string.Empty;
			lock (_hiddenTopics)
			{
				HashSet<int> hidden;
				if (!_hiddenTopics.TryGetValue(account, out hidden))
				{
					_hiddenTopics[account] = hidden = new HashSet<int>();
				}
				if (path.EndsWith("/topic_hiding_register/"))
				{
					hidden.Add(int.Parse(form["topic_id"] ?? "0"));
					return Text("{\"result\":true}");
				}
				var topics = new List<string>();
				World.Account away = Server.World.accounts.Find(a => a.id == account);
				foreach (JsonElement t in Server.World.topics.EnumerateArray())
				{
					int id = t.GetProperty("topic_id").GetInt32();
					bool to = t.GetProperty("to").EnumerateArray().Any(a => a.GetString() == account);
					JsonElement days;
					bool comeback = t.TryGetProperty("comebackDays", out days);
					bool asked = path.EndsWith("/comeback_reward_grant/") ? comeback && away?.daysAway >= days.GetInt32() : form["topic_id"] != null ? form["topic_id"] == id.ToString() : !comeback;
					if (!to || hidden.Contains(id) || !asked)
					{
						continue;
					}
					if (path.EndsWith("/comeback_reward_grant/"))
					{
						Server.GrantComeback(account, t);
						int elapsed = away.daysAway;
						away.daysAway = 0;
						return Text("{\"is_comeback\":true,\"topic_id\":" + id + ",\"elapsed_days\":" + elapsed + "}");
					}
					topics.Add(t.GetRawText());
				}
				return Text(path.EndsWith("/comeback_reward_grant/") ? "{\"is_comeback\":false}" : "[" + string.Join(",", topics) + "]");
			}
		}

		/// <summary>The web shop's products of the page the form asks (category, as WebShopBootType: the goods page's 1 when not given), each
		/// with the purchases of it the form's account (garnorex_id) made.</summary>
		private static byte[] Products(NameValueCollection form)
		{
			World.Character c = Server.World.FindCharacter(form["garnorex_id"] ?? string.Empty);
			var products = new List<string>();
			foreach (JsonElement p in Server.World.web["/product/"].EnumerateArray())
			{
				JsonElement category;
				if ((p.TryGetProperty("category", out category) ? category.GetInt32() : 1).ToString() == (form["category"] ?? "1"))
				{
					JsonNode product = JsonNode.Parse(p.GetRawText());
					product["purchase_number"] = c == null ? 0 : Server.BagOf(c).bought.GetValueOrDefault(p.GetProperty("product_id").GetInt32());
					products.Add(product.ToJsonString());
				}
			}
			return Text("[" + string.Join(",", products) + "]");
		}

		/// <summary>The age verification before a purchase: the ask answers 0 for an account whose ID card was registered (1: not yet);
		/// the registration checks the posted ID card (17 digits and a check digit by ISO 7064 MOD 11-2, a region code in a province's
		/// (0-1), a birth date at 6-13 within the last 120 years): a malformed one is refused with the message the client reads, "not
		/// set idcard", one of a holder under 18 or for an account the world does not know with result -1, else the account is kept
		/// as verified.</summary>
		private static byte[] AgeVerification(string path, NameValueCollection form)
		{
			World.Account account = Server.World.accounts.Find(a => a.id == form["garnorex_id"]);
			string id = form["idcard"] ?? string.Empty;
			if (path.EndsWith("/get_age_verification_code/"))
			{
				return Text("{\"age_verification_code\":" + (account?.ageVerified == true ? 0 : 1) + "}");
			}
			int sum = 0;
			for (int i = 0; i < 17 && id.Length == 18; i++)
			{
				sum += (id[i] - '0') * ((1 << (17 - i)) % 11);
			}
			DateTime birth;
			if (!Regex.IsMatch(id, "^(1[1-5]|2[1-3]|3[1-7]|4[1-6]|5[0-4]|6[1-5]|71|8[12])[0-9]{15}[0-9X]\\z") || "10X98765432"[sum % 11] != id[17]
				|| !DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", null, DateTimeStyles.None, out birth) || birth > DateTime.Today
				|| birth.AddYears(120) < DateTime.Today)
			{
				return Text("{\"message\":\"not set idcard\"}");
			}
			if (account == null || birth.AddYears(18) > DateTime.Today)
			{
				return Text("{\"result\":-1}");
			}
			account.ageVerified = true;
			return Text("{\"result\":0}");
		}

		private static byte[] Text(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		/// <summary>The platform config table (key hash, version 1, count, then id and compressed UTF-8 text) from the world
		/// file, with the game server's address (id 101) where this server listens, ids in order.</summary>
		private static byte[] PlatformConfig()
		{
			var entries = new SortedDictionary<int, string>();
			foreach (KeyValuePair<string, string> e in Server.World.platformConfig)
			{
				entries[int.Parse(e.Key)] = e.Value;
			}
			entries[101] = Server.Address;
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(0);
			w.Write(1);
			w.Write(entries.Count);
			foreach (KeyValuePair<int, string> e in entries)
			{
				w.Write(e.Key);
				byte[] text = Encoding.UTF8.GetBytes(e.Value);
				for (uint n = (uint)text.Length; ; n >>= 7)
				{
					if (n < 0x80)
					{
						w.Write((byte)n);
						break;
					}
					w.Write((byte)(n | 0x80));
				}
				w.Write(text);
			}
			return ms.ToArray();
		}
	}
}
