// Received server events, kept as their bytes (event code first) in arrival order until a reader decodes them.
using System.Collections.Generic;

namespace Briletro
{
	public class EventPacketQueue
	{
		public List<byte[]> EventList = new List<byte[]>();

		public void Add(byte[] eventData)
		{
			EventList.Add(eventData);
		}

		public EventCode PeekEventCode()
		{
			return (EventCode)EventList[0][0];
		}

		public byte[] PopEvent()
		{
			byte[] eventData = EventList[0];
			EventList.RemoveAt(0);
			return eventData;
		}

		/// <summary>
		/// Decodes and removes the first event in the queue.
		/// </summary>
		public T PopEventPacket2<T>() where T : EventPacketBase, new()
		{
			return Decode<T>(PopEvent());
		}

		/// <summary>
		/// Decodes and removes the oldest event with the code; null when none is queued.
		/// </summary>
		public T PopEventPacket<T>(EventCode code) where T : EventPacketBase, new()
		{
			for (int i = 0; i < EventList.Count; ++i)
			{
				if ((EventCode)EventList[i][0] == code)
				{
					byte[] eventData = EventList[i];
					EventList.RemoveAt(i);
					return Decode<T>(eventData);
				}
			}
			return null;
		}

		private static T Decode<T>(byte[] eventData) where T : EventPacketBase, new()
		{
			T packet = new T();
			packet.Read(new NetworkReader(eventData));
			return packet;
		}
	}
}
