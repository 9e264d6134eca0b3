/*
 * Drains the field's chat receive queue, passing chat and bond talk events to the shared receiver
 * and discarding any other code, within a 2 ms real-time budget per call.
 */
using UnityEngine;

namespace Briletro
{
	public class FieldNetworkChatUpdater
	{
		private FieldMain _field;
		private FieldNetworkReceiver _netReceiver;

		public FieldNetworkChatUpdater(FieldMain field, FieldNetworkReceiver receiver)
		{
			_field = field;
			_netReceiver = receiver;
		}

		public void Update()
		{
			EventPacketQueue eventPacketQueue = _field.netField.chatReceiveBuffer;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			while (eventPacketQueue.EventList.Count > 0)
			{
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				case EventCode.Chat:
					_netReceiver.OnRecvChatEvent(eventPacketQueue.PopEventPacket2<ChatEvent>());
					break;
				case EventCode.BondTalk:
					_netReceiver.OnRecvBondTalkEvent(eventPacketQueue.PopEventPacket2<BondTalkEvent>());
					break;
				default:
					eventPacketQueue.PopEvent();
					break;
				}
				// The budget is checked after every entry, discarded ones included, so each call
				// removes at least one entry and any leftovers wait for the next call.
				if (Time.realtimeSinceStartup - realtimeSinceStartup >= 0.002f)
				{
					break;
				}
			}
		}
	}
}
