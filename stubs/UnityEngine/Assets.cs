// Stand-in for the game engine: asset bundles, their load requests, and WWW downloads / forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// 中身は読めないので、バンドルは自分の名前の資産一つを持つ。その資産は Resources から引き、無ければ空の置き換え
	public class AssetBundle : Object
	{
		static readonly List<AssetBundle> _loaded = new List<AssetBundle>();
		string _assetName;
		static AssetBundle Open(string name)
		{
			var b = new AssetBundle();
			b.name = name;
			b._assetName = name.ToLowerInvariant();
			_loaded.Add(b);
			return b;
		}
		public static AssetBundle LoadFromFile(string path)
		{
			// Only the file's existence is checked here, so any existing file opens as a bundle;
			// Unity reads the file and gives null when it is not a valid bundle.
			return File.Exists(path) ? Open(Path.GetFileNameWithoutExtension(path)) : null;
		}
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return binary != null && binary.Length > 0 ? Open("asset") : null;
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(LoadFromFile(path)); }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }
		public string[] GetAllAssetNames() { return _assetName != null ? new[] { _assetName } : new string[0]; }
		public Object LoadAsset(string name) { return LoadAsset(name, EngineClone.AssetTypeOf(name)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		/// <summary>
		/// Assets come from Resources.Load, by the name without its extension, and not from the
		/// bundle's data as in Unity.
		/// </summary>
		public Object LoadAsset(string name, Type type)
		{
			if (_assetName == null) return null;
			string ext = Path.GetExtension(name);
			return Resources.Load(ext.Length > 0 ? name.Substring(0, name.Length - ext.Length) : name, type);
		}
		/// <summary>
		/// unloadAllLoadedObjects is ignored here; in Unity, true also destroys the assets already
		/// loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			_loaded.Remove(this);
			_assetName = null;
		}
	}

	// 読み込みはその場で終わっている
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle _bundle;
		internal AssetBundleCreateRequest(AssetBundle bundle) { _bundle = bundle; }
		public AssetBundle assetBundle { get { return _bundle; } }
		public new bool isDone { get { return true; } }
		public new float progress { get { return 1f; } }
	}

	// URL の中身を取りに行く。file: やパスはその場で読み、http(s) は裏で取って終わったら isDone
	public class WWW : IDisposable
	{
		static readonly System.Net.Http.HttpClient _client = new System.Net.Http.HttpClient();
		readonly System.Threading.Tasks.Task<byte[]> _task;
		byte[] _bytes;
		string _error;
		public string url { get; private set; }
		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https")) {
				_task = _client.GetByteArrayAsync(uri);
				return;
			}
			try { _bytes = File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : url); }
			catch (Exception e) { _error = e.Message; _bytes = new byte[0]; }
		}
		void Sync()
		{
			if (_bytes != null || _error != null || _task == null || !_task.IsCompleted) return;
			if (_task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion) _bytes = _task.Result;
			else { _error = _task.Exception != null ? _task.Exception.GetBaseException().Message : "canceled"; _bytes = new byte[0]; }
		}
		public bool isDone { get { Sync(); return _bytes != null; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { Sync(); return _error; } }
		public byte[] bytes { get { Sync(); return _bytes ?? new byte[0]; } }
		public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }
		public void Dispose() { }
	}

	// フォーム: 名前と値を入れた順に持つ
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		// 送る本文: name=value を & でつなぎ、フォームの URL エンコードをしたもの
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", _fields.ConvertAll(f => System.Net.WebUtility.UrlEncode(f.Key) + "=" + System.Net.WebUtility.UrlEncode(f.Value)))); } }
	}
}
