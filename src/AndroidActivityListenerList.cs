/*
 * Keeps a static list of Android activity-result listeners. Initialize must run before Add or
 * Remove, because the list is null until then and again after Terminate.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// Android の Activity 結果を受け取るリスナーの一覧
	/// </summary>
	public static class AndroidActivityListenerList
	{
		private static List<IAndroidActivityListener> _listeners;

		public static void Initialize()
		{
			_listeners = new List<IAndroidActivityListener>();
		}

		public static void Terminate()
		{
			_listeners = null;
		}

		public static void Add(IAndroidActivityListener listener)
		{
			_listeners.Add(listener);
		}

		public static void Remove(IAndroidActivityListener listener)
		{
			_listeners.Remove(listener);
		}
	}
}
