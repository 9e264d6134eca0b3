/*
 * Empties the field's dealing receive queue in one call, forwarding dealing state and dealing
 * refusal events to the shared receiver.
 */
using UnityEngine;

namespace Briletro
{
	public class FieldNetworkDealingUpdater
	{
		private FieldMain _field;
		private FieldNetworkReceiver _netReceiver;

		public FieldNetworkDealingUpdater(FieldMain field, FieldNetworkReceiver receiver)
		{
			_field = field;
			_netReceiver = receiver;
		}

		public void Update()
		{
			EventPacketQueue eventPacketQueue = _field.netField.dealingReceiveBuffer;
			while (eventPacketQueue.EventList.Count > 0)
			{
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				case EventCode.DealingState:
					_netReceiver.OnRecvDealingStateEvent(eventPacketQueue.PopEventPacket2<DealingStateEvent>());
					break;
				case EventCode.DealingrRefusal:
					_netReceiver.OnRecvDealingRefusalEvent(eventPacketQueue.PopEventPacket2<DealingRefusalEvent>());
					break;
				// Other codes are removed unprocessed; the loop ends only once every entry has
				// been popped, so each branch must remove the head.
				default:
					eventPacketQueue.PopEvent();
					break;
				}
			}
		}
	}
}
