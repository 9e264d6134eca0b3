// Stand-in for the game engine: the Java bridge of the mobile platform and the gyroscope. The platform is desktop, so Java calls answer default values, and the display metrics the desktop screen's;
// the device's web view plugin is stood in for by WebViewPlugin below.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; private set; }
		readonly object[] _args;
		readonly WebViewPlugin _webView;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			_args = args;
			if (className == WebViewPlugin.ClassName) _webView = new WebViewPlugin();
		}
		public void Call(string methodName, params object[] args) { if (_webView != null) _webView.Call(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			// a java.io.File's toString is its path
			if (methodName == "toString" && className == "java.io.File") return (ReturnType)_args[0];
			return Blank<ReturnType>(methodName);
		}
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			// The game's display plugin answers width, height, ydpi, xdpi: here the desktop screen's.
			if (methodName == "getDisplayMetrics") return (ReturnType)(object)new float[] { Screen.width, Screen.height, Screen.dpi, Screen.dpi };
			// the device's shared storage is the data folder
			if (methodName == "getExternalStorageDirectory") return (ReturnType)(object)new AndroidJavaObject("java.io.File", EngineLoop.DataFolder);
			return Blank<ReturnType>(methodName);
		}
		public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(fieldName); }
		// No device behind: a Java object asked for is a blank one whose calls answer default values.
		static T Blank<T>(string name) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T); }
		public void Dispose() { }
	}

	// The device's web view plugin: a native view over the game that loads the page asked for from its address; while it
	// is shown its page's text (tags left out) is on the screen as the text of an object of its own, WebViewPage.
	class WebViewPlugin
	{
		public const string ClassName = "com.garnorex.unity.UnityWebView";
		GameObject _page;
		string _text = string.Empty;
		bool _visible;

		public void Call(string methodName, object[] args)
		{
			switch (methodName)
			{
			case "loadUrl": Show(Fetch((string)args[0])); break;
			case "loadHTMLString": Show((string)args[0]); break;
			case "setVisible": _visible = (bool)args[0]; Show(_text); break;
			case "destroy": if (_page != null) Object.Destroy(_page); _page = null; break;
			}
		}

		// A page that does not load leaves the view blank.
		static string Fetch(string url)
		{
			try
			{
				using (var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) }) return http.GetStringAsync(url).Result;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		void Show(string html)
		{
			_text = Regex.Replace(Regex.Replace(html ?? string.Empty, "<[^>]*>", " "), "\\s+", " ").Trim();
			if (_page == null)
			{
				_page = new GameObject("WebViewPage");
				_page.AddComponent<UI.Text>();
			}
			_page.GetComponent<UI.Text>().text = _text;
			_page.SetActive(_visible && _text.Length > 0);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Java のインターフェースを C# で受ける側。呼ばれることはない
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
	}

	// 机上の機械なので傾きは変わらず、姿勢は常に初期のまま
	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get { return Quaternion.identity; } }
	}
}
