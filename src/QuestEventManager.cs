// Stands in for the missing quest event manager: the running quest event (kept in SaveData's quest event flags) and the daily dungeon offers (kept in its daily flags)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// クエストイベント (制限時間つきの討伐) の進行と、デイリーダンジョンの受注状態
	/// </summary>
	public class QuestEventManager
	{
		// 実行中のクエストイベント
		public class PlayData
		{
			public int questEventId;
			public QuestEventData masterData;
			public bool isQuestEvent;
			public bool hasReceivedReward;
			public int subduedEnemyCount;
			public DateTime startDateTime;
			// 出発前の場所 (イベントを抜けたら戻る)
			public int mapId;
			public Vector3 position;
			public float rotationY;
		}

		// デイリーダンジョン: 今日クリアしたものはオファーから外れる
		public class OfferList
		{
			/// <summary>
			/// Each record is two ints (id, day), so 8 bytes, and the daily flag area holds this
			/// many records.
			/// </summary>
			private const int MaxRecords = (SaveData.FlagQuestEventDailyEnd - SaveData.FlagQuestEventDailyStart) / 8;

			// questEventId -> クリアした日 (DateTime.Ticks / TicksPerDay)
			private Dictionary<int, int> _completeDays = new Dictionary<int, int>();
			/// <summary>
			/// Day number set by Update; CheckOffer compares against it, so Update must run before
			/// offers are checked.
			/// </summary>
			private int _today;

			public void Load(SaveData saveData)
			{
				_completeDays.Clear();
				ByteArrayInputStream stream = saveData.GetQuestEventDailyFlags();
				for (int i = 0; i < MaxRecords; i++) {
					int id = stream.ReadInt();
					int day = stream.ReadInt();
					// Slots with id 0 are empty and skipped; if an id appears twice, the later day
					// is kept.
					if (id != 0) {
						_completeDays[id] = day;
					}
				}
			}

			/// <summary>
			/// Keeps only the ids cleared today; an id saved with yesterday's day number is
			/// dropped, so it is offered again.
			/// </summary>
			public void Update(DateTime now)
			{
				_today = ToDay(now);
				// Keys are gathered first because a Dictionary cannot be changed while it is being
				// enumerated.
				var old = new List<int>();
				foreach (var pair in _completeDays) {
					if (pair.Value != _today) {
						old.Add(pair.Key);
					}
				}
				for (int i = 0; i < old.Count; i++) {
					_completeDays.Remove(old[i]);
				}
			}

			public bool CheckOffer(QuestEventData data)
			{
				int day;
				// Offered when the id has no record or its day is not today.
				return !_completeDays.TryGetValue(data.id, out day) || day != _today;
			}

			public void SetComplete(QuestEventData data, DateTime now, SaveData saveData)
			{
				// Update first drops other days' records, so the rewrite below holds only today's
				// clears.
				Update(now);
				_completeDays[data.id] = _today;

				var buffer = new ByteBuffer(MaxRecords * 8);
				var stream = new ByteArrayOutputStream(buffer);
				int count = 0;
				foreach (var pair in _completeDays) {
					// Records past MaxRecords are not written; the rest of the area is filled with
					// zero pairs, which Load reads as empty slots.
					if (count++ >= MaxRecords) break;
					stream.WriteInt(pair.Key);
					stream.WriteInt(pair.Value);
				}
				for (; count < MaxRecords; count++) {
					stream.WriteInt(0);
					stream.WriteInt(0);
				}
				saveData.SetQuestEventDailyFlags(buffer);
			}

			static int ToDay(DateTime dateTime)
			{
				// Counts whole days from DateTime's zero tick using the date part only, so any two
				// times on the same calendar day give the same value.
				return (int)(dateTime.Date.Ticks / TimeSpan.TicksPerDay);
			}
		}

		/// <summary>
		/// Replaced as a whole by the departure setup and by Load, so a caller holding an old
		/// EventData keeps the previous object.
		/// </summary>
		private PlayData _eventData = new PlayData();
		private int _selectedQuestEventId;
		private MasterDatas _masterDatas;

		public OfferList offerQuestEventList = new OfferList();

		public PlayData EventData { get { return _eventData; } }

		public QuestEventManager(MasterDatas masterDatas, SaveData saveData)
		{
			_masterDatas = masterDatas;
			// Load needs _masterDatas, set just above, to find the master record for the saved id.
			Load(saveData);
			offerQuestEventList.Load(saveData);
		}

		// クエスト一覧で選ばれたイベント (出発で実行中になる)
		public void SetSelectedQuestEventId(int questEventId)
		{
			_selectedQuestEventId = questEventId;
		}

		public void SetQuestEventDatasBeforeDeperture(MapManager mapManager, Character leader, DateTime now, MasterDatas masterDatas, SaveData saveData)
		{
			// A fresh PlayData resets the subdued count and the reward flag. The leader's map,
			// position and facing are kept for the return trip, and everything is saved at once.
			_eventData = new PlayData();
			_eventData.questEventId = _selectedQuestEventId;
			_eventData.masterData = masterDatas.masterQuestEventData.GetById(_selectedQuestEventId);
			_eventData.isQuestEvent = true;
			_eventData.startDateTime = now;
			_eventData.mapId = mapManager.mapId;
			_eventData.position = leader.Position;
			_eventData.rotationY = leader.GetRotationY();
			Save(saveData);
		}

		// 残り秒数 (limitTime は秒)。時間切れで負になる
		public float GetQuestEventRemainOfTime(DateTime now)
		{
			// With no master record the limit is 0, so the result is minus the elapsed seconds;
			// with limitTime 300 and 120 seconds gone, it gives 180.
			int limit = _eventData.masterData != null ? _eventData.masterData.limitTime : 0;
			return limit - (float)(now - _eventData.startDateTime).TotalSeconds;
		}

		public void Save(SaveData saveData)
		{
			var buffer = new ByteBuffer(SaveData.FlagQuestEventEnd - SaveData.FlagQuestEventStart);
			var stream = new ByteArrayOutputStream(buffer);
			stream.WriteInt(_eventData.questEventId);
			// Bit 0 is isQuestEvent and bit 1 is hasReceivedReward; with both true the value is 3.
			stream.WriteInt((_eventData.isQuestEvent ? 1 : 0) | (_eventData.hasReceivedReward ? 2 : 0));
			stream.WriteInt(_eventData.subduedEnemyCount);
			long ticks = _eventData.startDateTime.Ticks;
			// The 64-bit ticks are split into low and high 32-bit halves, and Load must read them
			// back in the same order.
			stream.WriteInt((int)ticks);
			stream.WriteInt((int)(ticks >> 32));
			stream.WriteInt(_eventData.mapId);
			stream.WriteInt(BitConverter.SingleToInt32Bits(_eventData.position.x));
			stream.WriteInt(BitConverter.SingleToInt32Bits(_eventData.position.y));
			stream.WriteInt(BitConverter.SingleToInt32Bits(_eventData.position.z));
			stream.WriteInt(BitConverter.SingleToInt32Bits(_eventData.rotationY));
			saveData.SetQuestEventFlags(buffer);
		}

		private void Load(SaveData saveData)
		{
			ByteArrayInputStream stream = saveData.GetQuestEventFlags();
			_eventData = new PlayData();
			_eventData.questEventId = stream.ReadInt();
			int flags = stream.ReadInt();
			_eventData.isQuestEvent = (flags & 1) != 0;
			_eventData.hasReceivedReward = (flags & 2) != 0;
			_eventData.subduedEnemyCount = stream.ReadInt();
			// The low half goes through uint so its top bit is not sign-extended. Low bits
			// 0x80000000 read as an int are negative, and ORing that in would set every high bit.
			long low = (uint)stream.ReadInt();
			long high = stream.ReadInt();
			_eventData.startDateTime = new DateTime((high << 32) | low);
			_eventData.mapId = stream.ReadInt();
			float x = BitConverter.Int32BitsToSingle(stream.ReadInt());
			float y = BitConverter.Int32BitsToSingle(stream.ReadInt());
			float z = BitConverter.Int32BitsToSingle(stream.ReadInt());
			_eventData.position = new Vector3(x, y, z);
			_eventData.rotationY = BitConverter.Int32BitsToSingle(stream.ReadInt());
			// Only the id is stored, so masterData is looked up again.
			_eventData.masterData = _masterDatas.masterQuestEventData.GetById(_eventData.questEventId);
		}
	}
}
