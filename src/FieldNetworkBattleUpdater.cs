/*
 * Drains the field's battle receive queue and hands each decoded battle event to the shared
 * FieldNetworkReceiver. Update dispatches every queued entry by its event code in one pass. The
 * entrant, leaving, select and action methods each pull only their own event kind, looping under a
 * 2 ms real-time budget. The other per-type methods handle at most one event per call.
 * UpdateExitBattle also empties the queue, but it acts only on exit events and drops everything
 * else.
 */
using UnityEngine;

namespace Briletro
{
	public class FieldNetworkBattleUpdater
	{
		/// <summary>
		/// Source of the battle receive buffer, which every method looks up again on each call.
		/// </summary>
		private FieldMain _field;
		/// <summary>
		/// Receives every decoded battle event; this class only routes events to it.
		/// </summary>
		private FieldNetworkReceiver _netReceiver;

		public FieldNetworkBattleUpdater(FieldMain field, FieldNetworkReceiver receiver)
		{
			_field = field;
			_netReceiver = receiver;
		}

		/// <summary>
		/// Runs until the queue is empty, so one call processes everything queued at that moment
		/// with no time limit. Each case must remove the head entry, because the loop ends only
		/// when EventList is empty.
		/// </summary>
		public void Update()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			Debug.Log("BattleReceiveBuffer eventCode:");
			while (eventPacketQueue.EventList.Count > 0)
			{
				// Only the head entry's code is read here; the chosen case decides which typed pop
				// removes it.
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				case EventCode.BattleEntrant:
					_netReceiver.OnRecvBattleEntrantEvent(eventPacketQueue.PopEventPacket2<BattleEntrantEvent>());
					break;
				case EventCode.BattleLeaving:
					_netReceiver.OnRecvBattleLeavingEvent(eventPacketQueue.PopEventPacket2<BattleLeavingEvent>());
					break;
				case EventCode.BattleSelect:
					_netReceiver.OnRecvBattleSelectEvent(eventPacketQueue.PopEventPacket2<BattleSelectEvent>());
					break;
				case EventCode.Action:
					_netReceiver.OnRecvActionEvent(eventPacketQueue.PopEventPacket2<ActionEvent>());
					break;
				case EventCode.ActionFinished:
					_netReceiver.OnRecvActionFinishedEvent(eventPacketQueue.PopEventPacket2<ActionFinishedEvent>());
					break;
				case EventCode.ExitBattle:
					_netReceiver.OnRecvExitBattleEvent(eventPacketQueue.PopEventPacket2<ExitBattleEvent>());
					break;
				case EventCode.ResurrectionChoices:
					_netReceiver.OnRecvResurrectionChoicesEvent(eventPacketQueue.PopEventPacket2<ResurrectionChoicesEvent>());
					break;
				case EventCode.ResurrectionChoicesReply:
					_netReceiver.OnRecvResurrectionChoicesReplyEvent(eventPacketQueue.PopEventPacket2<ResurrectionChoicesReplyEvent>());
					break;
				case EventCode.RaidInfomation:
					_netReceiver.OnRecvRaidInformationEvent(eventPacketQueue.PopEventPacket2<RaidInformationEvent>());
					break;
				// Codes with no battle handler are removed unprocessed so they cannot stall the
				// loop.
				default:
					eventPacketQueue.PopEvent();
					break;
				}
			}
		}

		/// <summary>
		/// Delivers only BattleEntrant events, stopping when the typed pop yields null or the time
		/// budget runs out.
		/// </summary>
		public void UpdateBattleEntrant()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			// Start time for the budget; realtimeSinceStartup is unscaled, so slowing or pausing
			// game time does not stretch it.
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			while (true)
			{
				BattleEntrantEvent battleEntrantEvent = eventPacketQueue.PopEventPacket<BattleEntrantEvent>(EventCode.BattleEntrant);
				if (battleEntrantEvent == null)
				{
					break;
				}
				_netReceiver.OnRecvBattleEntrantEvent(battleEntrantEvent);
				// The check comes after the handler, so an available event is handled before any
				// stop. If each handler takes 0.8 ms, the loop stops after the third event, at 2.4
				// ms, and the rest wait for a later call.
				if (Time.realtimeSinceStartup - realtimeSinceStartup >= 0.002f)
				{
					break;
				}
			}
		}

		public void UpdateBattleLeaving()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			while (true)
			{
				BattleLeavingEvent battleLeavingEvent = eventPacketQueue.PopEventPacket<BattleLeavingEvent>(EventCode.BattleLeaving);
				if (battleLeavingEvent == null)
				{
					break;
				}
				_netReceiver.OnRecvBattleLeavingEvent(battleLeavingEvent);
				if (Time.realtimeSinceStartup - realtimeSinceStartup >= 0.002f)
				{
					break;
				}
			}
		}

		public void UpdateBattleSelect()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			while (true)
			{
				BattleSelectEvent battleSelectEvent = eventPacketQueue.PopEventPacket<BattleSelectEvent>(EventCode.BattleSelect);
				if (battleSelectEvent == null)
				{
					break;
				}
				_netReceiver.OnRecvBattleSelectEvent(battleSelectEvent);
				if (Time.realtimeSinceStartup - realtimeSinceStartup >= 0.002f)
				{
					break;
				}
			}
		}

		public void UpdateAction()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			while (true)
			{
				ActionEvent actionEvent = eventPacketQueue.PopEventPacket<ActionEvent>(EventCode.Action);
				if (actionEvent == null)
				{
					break;
				}
				_netReceiver.OnRecvActionEvent(actionEvent);
				if (Time.realtimeSinceStartup - realtimeSinceStartup >= 0.002f)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Handles at most one ActionFinished event per call, and any further ones stay queued; the
		/// next three methods follow the same pattern for their own codes.
		/// </summary>
		public void UpdateActionFinished()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			ActionFinishedEvent actionFinishedEvent = eventPacketQueue.PopEventPacket<ActionFinishedEvent>(EventCode.ActionFinished);
			if (actionFinishedEvent != null)
			{
				_netReceiver.OnRecvActionFinishedEvent(actionFinishedEvent);
			}
		}

		public void UpdateResurrectionChoices()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			ResurrectionChoicesEvent resurrectionChoicesEvent = eventPacketQueue.PopEventPacket<ResurrectionChoicesEvent>(EventCode.ResurrectionChoices);
			if (resurrectionChoicesEvent != null)
			{
				_netReceiver.OnRecvResurrectionChoicesEvent(resurrectionChoicesEvent);
			}
		}

		public void UpdateResurrectionChoicesReply()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			ResurrectionChoicesReplyEvent resurrectionChoicesReplyEvent = eventPacketQueue.PopEventPacket<ResurrectionChoicesReplyEvent>(EventCode.ResurrectionChoicesReply);
			if (resurrectionChoicesReplyEvent != null)
			{
				_netReceiver.OnRecvResurrectionChoicesReplyEvent(resurrectionChoicesReplyEvent);
			}
		}

		public void UpdateRaidInformation()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			RaidInformationEvent raidInformationEvent = eventPacketQueue.PopEventPacket<RaidInformationEvent>(EventCode.RaidInfomation);
			if (raidInformationEvent != null)
			{
				_netReceiver.OnRecvRaidInformationEvent(raidInformationEvent);
			}
		}

		/// <summary>
		/// Empties the whole queue but acts only on ExitBattle, so pending battle events queued
		/// alongside it are discarded and never reach the receiver.
		/// </summary>
		public void UpdateExitBattle()
		{
			EventPacketQueue eventPacketQueue = _field.netField.battleReceiveBuffer;
			while (eventPacketQueue.EventList.Count > 0)
			{
				EventCode eventCode = eventPacketQueue.PeekEventCode();
				switch (eventCode)
				{
				// These battle codes are dropped exactly like unknown codes in the default branch.
				case EventCode.BattleEntrant:
				case EventCode.BattleLeaving:
				case EventCode.BattleSelect:
				case EventCode.ActionFinished:
				case EventCode.ResurrectionChoices:
				case EventCode.ResurrectionChoicesReply:
				case EventCode.Action:
				case EventCode.RaidInfomation:
					eventPacketQueue.PopEvent();
					break;
				case EventCode.ExitBattle:
					_netReceiver.OnRecvExitBattleEvent(eventPacketQueue.PopEventPacket2<ExitBattleEvent>());
					break;
				default:
					eventPacketQueue.PopEvent();
					break;
				}
			}
		}
	}
}
