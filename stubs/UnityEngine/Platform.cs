// Stand-in for the game engine: the Java bridge of the mobile platform and the gyroscope. The platform is desktop, so Java calls answer default values, and the display metrics the desktop screen's.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; private set; }
		readonly object[] _args;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; _args = args; }
		public void Call(string methodName, params object[] args) { }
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
