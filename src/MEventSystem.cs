using System.Collections.Generic;

/// <summary>
/// Named events: fire calls each callback registered under the key, higher priority first; a
/// callback that returns true stops the ones after it.
/// </summary>
public class MEventSystem : IMEventSystem
{
	private class Entry
	{
		public EventCallBack callBack;
		public int priority;
	}

	private static MEventSystem _instance;
	private Dictionary<string, List<Entry>> _events = new Dictionary<string, List<Entry>>();

	public static MEventSystem getInstance()
	{
		if (_instance == null)
		{
			_instance = new MEventSystem();
		}
		return _instance;
	}

	public void register(string key, EventCallBack callBack, int priority = 0)
	{
		List<Entry> list;
		if (!_events.TryGetValue(key, out list))
		{
			list = new List<Entry>();
			_events.Add(key, list);
		}
		int index = list.FindIndex(e => e.priority < priority);
		list.Insert(index < 0 ? list.Count : index, new Entry { callBack = callBack, priority = priority });
	}

	public void unregister(string key, EventCallBack callBack, int priority = 0)
	{
		List<Entry> list;
		if (_events.TryGetValue(key, out list))
		{
			list.RemoveAll(e => e.callBack == callBack && e.priority == priority);
		}
	}

	public void fire(string key, MEventArgs args)
	{
		List<Entry> list;
		if (!_events.TryGetValue(key, out list))
		{
			return;
		}
		// A copy, so a callback may unregister itself while the event runs.
		foreach (Entry e in list.ToArray())
		{
			if (e.callBack(args))
			{
				return;
			}
		}
	}
}
