/*
 * Rebuilds the list's data rows in two parts. The quest part adds taken or available daily, weekly
 * and event quests unless a dungeon filter excludes them, and it records in hasFilterEventQuest
 * whether the event-quest filter is set. The quest-event part starts from the events available
 * now, then narrows them in turn by category, rank and element filters. Within one stage an event
 * passes if it matches any selected type of that stage, and a stage with no selected type passes
 * the list through unchanged. UpdateItemList must run the quest part first because the category
 * stage reads hasFilterEventQuest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro {

	// リスト更新関連
	public partial class LegacyUIQuestEventList {

		//リスト一覧を表示対象データで更新する
		//引数の指定は仕方がないのでintにしておく
		private void UpdateItemListForQuest(int navigateId, MasterDatas masterDatas, SaveData saveData, UserData userData) {
			// _navigateId is stored first because the quest rows built below compare against it to
			// mark the selected one.
			this._navigateId = navigateId;
			// The active panel is refreshed even when the filters then hide the quest rows.
			SetActiveQuest(masterDatas.masterQuestData.GetById(_navigateId), _navigateId, masterDatas, saveData, userData);

			// Quest rows are added when no dungeon filter is chosen, or when the event-quest
			// filter is chosen alongside one. Element and rank filters have no effect on this.
			bool afterQuestEvent = true;
			if (_filterList.Length > 0) {
				for (int index = 0; index < _filterList.Length; index++) {
					QuestEventFilterType type = (QuestEventFilterType)_filterList[index].type;


					switch (type) {
						case QuestEventFilterType.WeeklyDungeon:
						afterQuestEvent = false;
						break;

						case QuestEventFilterType.SupriseDungeon:
						afterQuestEvent = false;
						break;

						case QuestEventFilterType.EventQuest:
						// The flag stays set for the rest of this refresh, and UpdateItemList
						// resets it before the next one.
						hasFilterEventQuest = true;
						break;
					}
				}
			}
			if (hasFilterEventQuest || afterQuestEvent) {
				UpdateItemListForQuest(masterDatas, saveData, userData);
			}

		}

		// 期間限定クエスト（デイリー・ウィークリー・イベント）を受注中か受注可能なら行に加える
		private void UpdateItemListForQuest(MasterDatas masterDatas, SaveData saveData, UserData userData) {
			long nowTime = _fieldContext.serverDateTime.Ticks;
			foreach (QuestData questData in masterDatas.masterQuestData.records) {
				// Only daily, weekly and event quests become rows here.
				if (questData.questCategory != QuestCategory.Daily && questData.questCategory != QuestCategory.Weekly && questData.questCategory != QuestCategory.Event) {
					continue;
				}
				UIQuestItemData data = new UIQuestItemData(questData);
				data.isOffer = saveData.IsQuestOffer(questData.id);
				data.needQuestAllComplete = LegacyUIQuestList.IsNeedQuestAllComplete(questData, masterDatas, saveData);
				// A taken quest passes this check. A quest that is not taken passes only when
				// needQuestAllComplete is true and the quest is either not yet cleared or
				// repeatable.
				if (!data.isOffer && (!data.needQuestAllComplete || (saveData.IsQuestComplete(questData.clearBitNum) && !questData.IsRepeat()))) {
					continue;
				}
				// The out parameters write straight into the row's limit fields, and quests
				// outside their interval are skipped.
				if (!GetQuestInterval(questData, nowTime, masterDatas, saveData, out data.limitDay, out data.limitHour, out data.limitMinute)) {
					continue;
				}
				data.selected = (questData.id == _navigateId);
				SetQuestProgress(data, masterDatas, userData);
				SetKeyQuest(data);
				// Quest rows are added before any quest-event row, so they come first in data
				// order.
				_scrollArea.AddData(new UIQuestEventItemData(data));
			}
		}


		private List<QuestEventData> filteredListForCategory(List<QuestEventData> list) {
			List<QuestEventData> filteredList = new List<QuestEventData>();
			// noCategory turns false only when a category filter is found while scanning at least
			// one event.
			bool noCategory = true;
			for	(int index = 0; index < list.Count; index++) {
				QuestEventData questEventData = list[index];

				if (_filterList.Length > 0) {
					// Each matching filter entry adds the event once, so a filter type listed
					// twice adds the event twice.
					for (int i = 0; i < _filterList.Length; i++) {
						QuestEventFilterType type = (QuestEventFilterType)_filterList[i].type;

						switch (type) {
							case QuestEventFilterType.WeeklyDungeon:
							noCategory = false;
							// The weekly dungeon filter also takes daily dungeon events.
							if (questEventData.questEventCategory == QuestEventCategory.WeeklyDungeon
							    	|| questEventData.questEventCategory == QuestEventCategory.DailyDungeon) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.SupriseDungeon:
							noCategory = false;
							if (questEventData.questEventCategory == QuestEventCategory.SupriseDungeon) {
								filteredList.Add(questEventData);
							}
							break;
						}
					}
				}

			}
			// With only the event-quest filter selected, filteredList is empty, so no quest events
			// remain and only the quest rows are shown.
			if (noCategory && !hasFilterEventQuest) {
				return list;
			}

			return filteredList;
		}


		private List<QuestEventData> filteredListForElement(List<QuestEventData> list) {
			List<QuestEventData> filteredList = new List<QuestEventData>();
			bool noFilter = true;
			for	(int index = 0; index < list.Count; index++) {
				QuestEventData questEventData = list[index];

				if (_filterList.Length > 0) {
					for (int i = 0; i < _filterList.Length; i++) {
						QuestEventFilterType type = (QuestEventFilterType)_filterList[i].type;

						switch (type) {
							case QuestEventFilterType.NoneElemental:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.None) {
								filteredList.Add(questEventData);
							}
							break;


							case QuestEventFilterType.FireElemental:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.FireElemental) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.WaterElemental:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.WaterElemental) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.EarthElemental:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.EarthElemental) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.WindElemental:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.WindElemental) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.Zell:
							noFilter = false;
							if (questEventData.questEventType == QuestEventType.Zell) {
								filteredList.Add(questEventData);
							}
							break;
						}
					}
				}

			}
			// Without any element filter the input list is returned as is. With one, only events
			// matching a selected element are kept.
			if (noFilter) {
				return list;
			}

			return filteredList;
		}


		private List<QuestEventData> filteredListForRank(List<QuestEventData> list) {
			List<QuestEventData> filteredList = new List<QuestEventData>();
			bool noFilter = true;
			for	(int index = 0; index < list.Count; index++) {
				QuestEventData questEventData = list[index];

				if (_filterList.Length > 0) {
					for (int i = 0; i < _filterList.Length; i++) {
						QuestEventFilterType type = (QuestEventFilterType)_filterList[i].type;

						switch (type) {
							case QuestEventFilterType.Beginner:
							noFilter = false;
							if (questEventData.questEventRank == QuestEventRank.Beginner) {
								filteredList.Add(questEventData);
							}
							break;


							case QuestEventFilterType.Middle:
							noFilter = false;
							if (questEventData.questEventRank == QuestEventRank.Middle) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.Upper:
							noFilter = false;
							if (questEventData.questEventRank == QuestEventRank.Upper) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.Super:
							noFilter = false;
							if (questEventData.questEventRank == QuestEventRank.Super) {
								filteredList.Add(questEventData);
							}
							break;

							case QuestEventFilterType.UltraSuper:
							noFilter = false;
							if (questEventData.questEventRank == QuestEventRank.UltraSuper) {
								filteredList.Add(questEventData);
							}
							break;
						}
					}
				}

			}
			// Same rule as the element stage, applied to rank.
			if (noFilter) {
				return list;
			}

			return filteredList;
		}

		/// <summary>
		/// Starts the quest-event pipeline from all master quest events that are available at
		/// dateTimeNow, before any user filter is applied.
		/// </summary>
		private List<QuestEventData> filteredListForDaily(System.DateTime dateTimeNow, System.DayOfWeek dayOfWeek, MasterDatas masterDatas) {
			long nowTime = dateTimeNow.Ticks;
			List<QuestEventData> list = new List<QuestEventData>();
	
			foreach (QuestEventData questEventData in masterDatas.masterQuestEventData.records) {
				int intervalMstId = questEventData.intervalMstId;

				// 有効期限を計算する
				if (intervalMstId != 0) {
					// With an interval and weekday flags, the event needs today's flag and
					// IsInnerIntervalForQuestEvent. With an interval and no flags, it needs
					// IsInnerInterval.
					if (questEventData.HasAnyWeekFlags()) {
						// 曜日指定か

						if (!questEventData.IsDayOfWeekFlag((int)dayOfWeek)) {
							continue;
						}

						// 有効期間内か？
						if (!masterDatas.masterIntervalQuestEventData.IsInnerIntervalForQuestEvent(questEventData.intervalMstId, dateTimeNow)) {
							continue;
						}
					}
					else {
						IntervalQuestEventData intervalQuestEventData = masterDatas.masterIntervalQuestEventData.IsInnerInterval(intervalMstId, nowTime);

						if (intervalQuestEventData == null) {
							continue;
						}
					}
				}
				else if (questEventData.HasAnyWeekFlags()) {
					// 曜日指定
					if (!questEventData.IsDayOfWeekFlag((int)dayOfWeek)) {
						continue;
					}
				}
					
				// Events with no interval and no weekday flags are always kept.
				list.Add(questEventData);
			}
			return list;
		}
	}
}
