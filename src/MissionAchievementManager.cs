// Stands in for the missing mission manager: today's daily and this week's weekly missions, counted by category and kept in SaveData's mission flags
using System;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// デイリー/ウィークリーミッションの進行。
	/// 保存領域 (SaveData.FlagMissionStart から 128byte): 日番号 S32, 週番号 S32, 以降 8byte ずつ (ミッションID S16, 回数 S32, 受取済 S8)
	/// </summary>
	public class MissionAchievementManager
	{
		private const int HeaderSize = 8;
		private const int SlotSize = 8;
		/// <summary>
		/// SlotMax is how many 8-byte slots fit in the mission area after the 8-byte header.
		/// </summary>
		private const int SlotMax = (SaveData.FlagMissionEnd - SaveData.FlagMissionStart - HeaderSize) / SlotSize;

		/// <summary>
		/// Filled once by Load in the constructor; counts and received flags are changed in place,
		/// and CountProgress saves them.
		/// </summary>
		public List<MissionProgressData> dailyDataList = new List<MissionProgressData>();
		public List<MissionProgressData> weeklyDataList = new List<MissionProgressData>();
		// 報酬を受け取れるミッションの数
		public int canReceiveCount;

		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private int _day;
		private int _week;

		public MissionAchievementManager(MasterDatas masterDatas, SaveData saveData, DateTime now)
		{
			_masterDatas = masterDatas;
			_saveData = saveData;
			Load(now);
			UpdateCanReceiveCount();
		}

		public void CountProgress(MissionAchievementMissionCategory category, int count)
		{
			// The same category is counted in both lists, so one event can advance a daily and a
			// weekly mission together.
			bool dailyCompleted = CountList(dailyDataList, category, count);
			bool weeklyCompleted = CountList(weeklyDataList, category, count);
			if (dailyCompleted) {
				// Completing a daily mission feeds back as one DailyCompleteCount. The nesting
				// ends because missions that are already complete are skipped, so each deeper call
				// needs a new completion.
				CountProgress(MissionAchievementMissionCategory.DailyCompleteCount, 1);
				if (IsAllComplete(dailyDataList, MissionAchievementMissionCategory.DailyAllComplete)) {
					CountProgress(MissionAchievementMissionCategory.DailyAllComplete, 1);
				}
			}
			if (weeklyCompleted && IsAllComplete(weeklyDataList, MissionAchievementMissionCategory.WeeklyAllComplete)) {
				CountProgress(MissionAchievementMissionCategory.WeeklyAllComplete, 1);
			}
			// Save and the receive count run at every level of the nesting, so the outermost call
			// writes last.
			Save();
			UpdateCanReceiveCount();
		}

		public void UpdateCanReceiveCount()
		{
			canReceiveCount = 0;
			foreach (var data in AllData()) {
				if (data.IsComplete() && !data.received) canReceiveCount++;
			}
		}

		public void Save()
		{
			// Offsets are in bits. The week follows the 32-bit day, and slot 2 starts at (8 + 2 ×
			// 8) × 8 = 192 bits past the start.
			int start = SaveData.FlagMissionStart * 8;
			_saveData.SetMissionFlagS32(start, _day);
			_saveData.SetMissionFlagS32(start + 32, _week);
			int slot = 0;
			foreach (var data in AllData()) {
				// Daily missions take the first slots and weekly ones follow them.
				if (slot >= SlotMax) break;
				int bit = start + (HeaderSize + slot * SlotSize) * 8;
				_saveData.SetMissionFlagS16(bit, data.missionData.id);
				_saveData.SetMissionFlagS32(bit + 16, data.count);
				_saveData.SetMissionFlagS8(bit + 48, data.received ? 1 : 0);
				slot++;
			}
			// Unused slots get id 0, which Load skips, so slots left over from a longer earlier
			// list are not restored.
			for (; slot < SlotMax; slot++) {
				_saveData.SetMissionFlagS16(start + (HeaderSize + slot * SlotSize) * 8, 0);
			}
		}

		// true: この加算で達成したミッションがある
		private static bool CountList(List<MissionProgressData> list, MissionAchievementMissionCategory category, int count)
		{
			bool completed = false;
			foreach (var data in list) {
				// A mission that is already complete is left alone, so extra counts never change
				// it.
				if (data.missionData.missionCategory != category || data.IsComplete()) continue;
				// With target 5 and count 3, adding 4 stops at 5 and completes the mission.
				data.count = Math.Min(data.count + count, data.targetCount);
				completed |= data.IsComplete();
			}
			return completed;
		}

		// 「全達成」ミッション自身を除いて全て達成済みか
		private static bool IsAllComplete(List<MissionProgressData> list, MissionAchievementMissionCategory allCategory)
		{
			foreach (var data in list) {
				if (data.missionData.missionCategory != allCategory && !data.IsComplete()) return false;
			}
			return true;
		}

		private IEnumerable<MissionProgressData> AllData()
		{
			foreach (var data in dailyDataList) yield return data;
			foreach (var data in weeklyDataList) yield return data;
		}

		// 保存された日/週が今と同じなら続きを読み、変わっていたら今日/今週のミッションを選び直す
		private void Load(DateTime now)
		{
			var stream = new ByteArrayInputStream(_saveData.flags, SaveData.FlagMissionStart, SaveData.FlagMissionEnd - SaveData.FlagMissionStart);
			int savedDay = stream.ReadInt();
			int savedWeek = stream.ReadInt();
			var saved = new Dictionary<int, MissionProgressData>();
			for (int i = 0; i < SlotMax; i++) {
				int id = stream.ReadShort();
				int count = stream.ReadInt();
				bool received = stream.ReadByte() != 0;
				stream.ReadByte();
				// Keyed by mission id, so a later slot with the same id replaces an earlier one.
				if (id != 0) saved[id] = new MissionProgressData { count = count, received = received };
			}

			// Day number counted from tick zero. Every day from a Monday to the following Sunday
			// subtracts back to that Monday's number, so they all share one week number.
			_day = (int)(now.Date.Ticks / TimeSpan.TicksPerDay);
			// 週は月曜始まり
			_week = (_day - ((int)now.DayOfWeek + 6) % 7) / 7;

			foreach (var record in _masterDatas.masterMissionAchievementData.records) {
				bool daily = record.IsFlag(MissionAchievementFlag.Daily);
				bool weekly = record.IsFlag(MissionAchievementFlag.Weekly);
				if (!daily && !weekly) continue;
				// A record limited to certain weekdays is only picked on those days.
				if (record.dayOfWeekFlags != MissionAchievementDayOfWeekFlag.None && !record.IsDayOfWeekFlag((int)now.DayOfWeek)) continue;
				if (record.intervalId != 0) {
					var interval = _masterDatas.masterAchievementIntervalData.GetById(record.intervalId);
					if (interval == null || !interval.IsInnerInterval(now.Ticks)) continue;
				}

				var data = new MissionProgressData();
				data.missionData = record;
				data.questRewardData = _masterDatas.masterQuestRewardData.GetById(record.questRewardId);
				data.targetCount = record.targetCount;
				MissionProgressData old;
				// Saved progress is reused only when the id matches and the day (daily) or week
				// (weekly) is unchanged; otherwise the mission starts at zero and not received.
				if (saved.TryGetValue(record.id, out old) && (daily ? savedDay == _day : savedWeek == _week)) {
					data.count = old.count;
					data.received = old.received;
				}
				(daily ? dailyDataList : weeklyDataList).Add(data);
				// Stops once both lists together reach SlotMax, so Save has a slot for every
				// mission. A record flagged both daily and weekly goes to the daily list.
				if (dailyDataList.Count + weeklyDataList.Count >= SlotMax) break;
			}
		}
	}
}
