/*
 * Empties the field's PvP duel receive queue in one call, with no time budget, forwarding PvP
 * battle application events and their info events to the shared receiver.
 */
using UnityEngine;

namespace Briletro
{
	public class FieldNetworkDuelUpdater
	{
		private FieldMain _field;
		private FieldNetworkReceiver _netReceiver;

		public FieldNetworkDuelUpdater(FieldMain field, FieldNetworkReceiver receiver)
		{
			_field = field;
			_netReceiver = receiver;
		}

		public void Update()
		{
			EventPacketQueue eventPacketQueue = _field.netField.pvpDuelReceiveBuffer;
			while (eventPacketQueue.EventList.Count > 0)
			{
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				case EventCode.ApplyPvPBattle:
					_netReceiver.OnRecvApplyPvPBattleEvent(eventPacketQueue.PopEventPacket2<ApplyPvPBattleEvent>());
					break;
				case EventCode.ApplyPvPBattleInfo:
					_netReceiver.OnRecvApplyPvPBattleInfoEvent(eventPacketQueue.PopEventPacket2<ApplyPvPBattleInfoEvent>());
					break;
				// Unknown codes are popped and dropped so the head keeps advancing.
				default:
					eventPacketQueue.PopEvent();
					break;
				}
			}
		}
	}
}
