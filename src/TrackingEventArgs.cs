// The arguments of a "key_common_track_event": the tracked event's name and its values.
using System.Collections.Generic;

public class TrackingEventArgs : MEventArgs
{
	public string eventName;
	public Dictionary<string, object> eventValues;

	public TrackingEventArgs(string eventName, Dictionary<string, object> eventValues)
	{
		this.eventName = eventName;
		this.eventValues = eventValues;
	}
}
