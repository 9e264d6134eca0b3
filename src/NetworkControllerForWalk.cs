/*
 * Takes walking-related events out of one shared receive queue, one event type per Pop method.
 * Field entrants are tracked by object id so their visibility can be switched. Entrants are
 * recorded when popped and dropped on leaving, on a field change or by ClearSymbol; enemy entrants
 * are created hidden while symbols are hidden. Moves go straight to the command buffer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 歩行の通信: 移動を送り、参加・離脱・移動のイベントを種類ごとに取り出す。
	/// 戦闘やカットシーンの間はフィールドのシンボル (敵) を見えないものとして渡す
	/// </summary>
	public class NetworkControllerForWalk
	{
		/// <summary>
		/// Filled from outside; ClearSymbol swaps it for a new queue object.
		/// </summary>
		public EventPacketQueue receiveBuffer = new EventPacketQueue();

		private NetworkCommandBuffer _sendBuffer;
		private bool _symbolVisible = true;
		// フィールドにいる参加者 (objectId ごと)
		private Dictionary<int, EntrantCharacter> _entrants = new Dictionary<int, EntrantCharacter>();

		public NetworkControllerForWalk(NetworkCommandBuffer sendBuffer)
		{
			_sendBuffer = sendBuffer;
		}

		public void SendMove(Vector3 position, float rotationY, MoveInterpolation moveMode)
		{
			_sendBuffer.SendMove(position, rotationY, moveMode);
		}

		public EntrantCharacter PopEntrantEventForField()
		{
			FieldEntrantEvent evt = receiveBuffer.PopEventPacket<FieldEntrantEvent>(EventCode.FieldEntrant);
			if (evt == null)
			{
				return null;
			}
			// An entrant starts hidden only when it is a field enemy and symbols are hidden; any
			// other object is created visible.
			var entrant = new EntrantCharacter(evt, _symbolVisible || evt.objectType != ObjectType.FieldEnemy);
			// A second entrant event for the same object id replaces the earlier record.
			_entrants[evt.objectId] = entrant;
			return entrant;
		}

		public FieldLeavingEvent PopFieldLeavingEvent()
		{
			FieldLeavingEvent evt = receiveBuffer.PopEventPacket<FieldLeavingEvent>(EventCode.FieldLeaving);
			if (evt != null)
			{
				_entrants.Remove(evt.objectId);
			}
			return evt;
		}

		public MoveEvent PopMoveEvent()
		{
			return receiveBuffer.PopEventPacket<MoveEvent>(EventCode.Move);
		}

		public EntrantBattleChangedEvent PopEntrantBattleChangedEvent()
		{
			return receiveBuffer.PopEventPacket<EntrantBattleChangedEvent>(EventCode.EntrantBattleChanged);
		}

		public AbleToEnterBattleEvent PopAbleToEnterBattleEvent()
		{
			return receiveBuffer.PopEventPacket<AbleToEnterBattleEvent>(EventCode.AbleToEnterBattle);
		}

		// シンボルを隠す (戦闘・カットシーン中)
		public void Invisible()
		{
			_symbolVisible = false;
			foreach (EntrantCharacter entrant in _entrants.Values)
			{
				if (entrant.entrant.objectType == ObjectType.FieldEnemy)
				{
					entrant.visible = false;
				}
			}
		}

		public void Visible()
		{
			_symbolVisible = true;
			foreach (EntrantCharacter entrant in _entrants.Values)
			{
				// Every recorded entrant is shown, not only enemies.
				entrant.visible = true;
			}
		}

		// フィールドのシンボルを忘れる: 記録と、まだ渡していない敵の参加イベントを捨てる
		public void ClearSymbol()
		{
			// Ids are gathered first because a Dictionary cannot be changed while it is being
			// enumerated.
			var symbols = new List<int>();
			foreach (KeyValuePair<int, EntrantCharacter> pair in _entrants)
			{
				if (pair.Value.entrant.objectType == ObjectType.FieldEnemy)
				{
					symbols.Add(pair.Key);
				}
			}
			foreach (int id in symbols)
			{
				_entrants.Remove(id);
			}
			var rest = new EventPacketQueue();
			while (receiveBuffer.EventList.Count > 0)
			{
				// Entrant events are decoded only to read their object type. Non-enemy ones are
				// kept as raw data, and all other events keep their order in the new queue.
				if (receiveBuffer.PeekEventCode() == EventCode.FieldEntrant)
				{
					byte[] data = receiveBuffer.PopEvent();
					var evt = new FieldEntrantEvent();
					evt.Read(new NetworkReader(data));
					if (evt.objectType != ObjectType.FieldEnemy)
					{
						rest.Add(data);
					}
				}
				else
				{
					rest.Add(receiveBuffer.PopEvent());
				}
			}
			// Code that fills receiveBuffer must read the field again after this, because the
			// queue object has changed.
			receiveBuffer = rest;
		}

		// フィールドを出た (ExitField) か移った (ReplaceField): そこにいた参加者はいなくなる (あれば true)。最後に移った応答は replaceField に
		// (その AfterGold: ワープの運賃を払ったあとの所持金)。参加イベントを取り出す前に呼ぶ
		public bool DropFieldChangeEvents(out ReplaceFieldEvent replaceField)
		{
			bool changed = false;
			ReplaceFieldEvent replace = null;
			replaceField = null;
			// Each pass tries ExitField first. The replace variable keeps the last ReplaceField
			// popped, so an ExitField taken after it does not clear replaceField.
			while (receiveBuffer.PopEventPacket<ExitFieldEvent>(EventCode.ExitField) != null || (replace = receiveBuffer.PopEventPacket<ReplaceFieldEvent>(EventCode.ReplaceField)) != null)
			{
				replaceField = replace;
				_entrants.Clear();
				changed = true;
			}
			return changed;
		}
	}
}
