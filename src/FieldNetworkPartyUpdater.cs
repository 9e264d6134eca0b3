/*
 * Empties the field's party receive queue, forwarding matching, level-up, status, partner build,
 * like and friend talk notices to the shared receiver. Scene and map state decide some cases:
 * matching start and change events are dropped while a map change is requested. A level-up event
 * halts the whole pass while a battle or quest reward is running.
 */
using UnityEngine;

namespace Briletro
{
	public class FieldNetworkPartyUpdater
	{
		private FieldMain _field;
		private FieldNetworkReceiver _netReceiver;

		public FieldNetworkPartyUpdater(FieldMain field, FieldNetworkReceiver receiver)
		{
			_field = field;
			_netReceiver = receiver;
		}

		public void Update()
		{
			EventPacketQueue eventPacketQueue = _field.netField.partyReceiveBuffer;
			while (eventPacketQueue.EventList.Count > 0)
			{
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				case EventCode.MatchingStart:
					// While a map change is pending, the event is removed without being handled,
					// so it is lost rather than deferred.
					if (_field.IsMapChangeRequest())
					{
						eventPacketQueue.PopEvent();
					}
					else
					{
						_netReceiver.OnRecvMatchingStartEvent(eventPacketQueue.PopEventPacket2<MatchingStartEvent>());
					}
					break;
				case EventCode.MatchingChanged:
					if (_field.IsMapChangeRequest())
					{
						eventPacketQueue.PopEvent();
					}
					else
					{
						_netReceiver.OnRecvMatchingChangedEvent(eventPacketQueue.PopEventPacket2<MatchingChangedEvent>());
					}
					break;
				case EventCode.MatchingResult:
					_netReceiver.OnRecvMatchingResultEvent(eventPacketQueue.PopEventPacket2<MatchingResultEvent>());
					break;
				case EventCode.LevelUp:
					// Returning without a pop leaves the LevelUp at the head, so it and every
					// entry behind it wait for a call made outside battle and quest reward.
					if (_field.sceneList.IsBattleRun() || _field.sceneList.IsQuestRewardRun())
					{
						return;
					}
					_netReceiver.OnRecvLevelUpEvent(eventPacketQueue.PopEventPacket2<LevelUpEvent>());
					break;
				case EventCode.Status:
					_netReceiver.OnRecvStatusEvent(eventPacketQueue.PopEventPacket2<StatusEvent>());
					break;
				case EventCode.PartnerBuildUpValue:
					_netReceiver.OnRecvPartnerBuildStateEvent(eventPacketQueue.PopEventPacket2<PartnerBuildStateEvent>());
					break;
				case EventCode.LikeNotify:
					_netReceiver.OnRecvLikeNotifyEvent(eventPacketQueue.PopEventPacket2<LikeNotifyEvent>());
					break;
				case EventCode.FriendTalkPushNotice:
					_netReceiver.OnRecvFriendTalkPushNoticeEvent(eventPacketQueue.PopEventPacket2<FriendTalkPushNoticeEvent>());
					break;
				default:
					eventPacketQueue.PopEvent();
					break;
				}
			}
		}
	}
}
