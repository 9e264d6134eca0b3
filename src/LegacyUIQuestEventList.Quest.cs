/*
 * Fills a UIQuestItemData for a quest row or for the active-quest panel. SetQuestProgress sums
 * requirement progress for the quest's current step, GetQuestInterval turns a limited quest's
 * remaining time into days, hours and minutes, and SetKeyQuest copies the key flag. SetActiveQuest
 * combines these with a search for a warp toward the progress goal map, then pushes the result to
 * the active window, or clears the window when no quest is given.
 */
using UnityEngine;
using System;

namespace Briletro {
	// クエスト関連
	public partial class LegacyUIQuestEventList {

		private void SetQuestProgress(UIQuestItemData data, MasterDatas masterDatas, UserData userData) {

			System.Collections.Generic.List<QuestProgressData> progressList = masterDatas.masterQuestProgressData.GetListByQuestId(data.questData.id);

			QuestProgressData _displayProgress = null;
			int sequence;
			// A quest that is not taken uses sequence -1. Any entry with that sequence is still
			// stored in data.progress, but the counting below is skipped, so the fraction stays
			// 0/0.
			if (data.isOffer) {
				sequence = _questManager.GetMainSequence(data.questData.id);
			} else {
				sequence = -1;
			}

			if (progressList != null) {
				int progressListCount = progressList.Count;
				// The first entry whose sequence matches wins. With no match, progress stays null
				// and the fraction is 0/0.
				for (int i = 0; i < progressListCount; i++) {
					if (progressList[i].sequence == sequence) {
						_displayProgress = progressList[i];
						break;
					}
				}
			}

			int numerator = 0;
			int denominator = 0;
			// Each of the three requirement lists stops at its first entry with a count below 1,
			// so later entries are ignored. Held amounts are capped at the required count:
			// required 3 and 2 with held 5 and 1 give 3+1 = 4 out of 5.
			if (_displayProgress != null && data.isOffer) {
				for (int j = 0; j < _displayProgress.subCountDatas.Length; j++) {
					int count = _displayProgress.subCountDatas[j].count;
					if (count < 1) {
						break;
					}
					// Sub counts and key items are looked up by their index in the list, items by
					// master id in the bag.
					int curCount = _questManager.GetSubCount(data.questData.id, j);
					numerator += Mathf.Min(count, curCount);
					denominator += count;
				}
				ItemBag itemBag = userData.inventory.bag;
				for (int j = 0; j < _displayProgress.itemDatas.Length; j++) {
					int count = _displayProgress.itemDatas[j].count;
					if (count < 1) {
						break;
					}

					// カウントはそのまま参照する（ストーリー専用アイテムはストック0に上書きしていない）
					int curCount = itemBag.CheckExistCountByMstId(_displayProgress.itemDatas[j].itemId);

					numerator += Mathf.Min(count, curCount);
					denominator += count;
				}

				for (int k = 0; k < _displayProgress.keyItemDatas.Length; k++) {
					int count = _displayProgress.keyItemDatas[k].count;
					if (count < 1) {
						break;
					}
					int curCount = _questManager.GetKeyItemCount(data.questData.id, k);
					numerator += Mathf.Min(count, curCount);
					denominator += count;
				}
			}

			data.numerator = numerator;
			data.denominator = denominator;
			data.progress = _displayProgress;
			data.progressList = progressList;
			data.sequence = sequence;
		}

		private bool GetQuestInterval(QuestData questData, long nowTime, MasterDatas masterDatas, SaveData saveData, out int limitDay, out int limitHour, out int limitMinute) {
			limitDay = 0;
			limitHour = 0;
			limitMinute = 0;
			// Only daily, weekly and event quests with a nonzero interval id can return false.
			// Every other quest returns true with all limits at 0.
			if (questData.questCategory == QuestCategory.Daily || questData.questCategory == QuestCategory.Weekly || questData.questCategory == QuestCategory.Event) {
				// 期間が設定されている場合
				if (questData.intervalId != 0) {
					IntervalQuestEventData intervalQuestEventData = masterDatas.masterIntervalQuestEventData.IsInnerInterval(questData.intervalId, nowTime);
					if (intervalQuestEventData == null) {
						// No interval of this id contains nowTime, so callers that check the
						// result drop the quest.
						return false;
					}

					long restTime = intervalQuestEventData.GetEndTime() - nowTime;
					if (restTime < 0) {
						restTime = 0;
					}
					// Ticks are floored to whole minutes before the split: 1565 minutes give 1
					// day, 2 hours, 5 minutes.
					long min = restTime / System.TimeSpan.TicksPerMinute;
					limitDay = (int)((min / 60) / 24);
					limitHour = (int)((min / 60) % 24);
					limitMinute = (int)((min % 60));

					// A quest still open shows at least one minute. At 30 seconds left the split
					// is 0/0/0 and becomes 0/0/1. This also happens with whole days left, so 1 day
					// and 30 seconds shows 1 day, 0 hours, 1 minute.
					if (limitHour == 0 && limitMinute == 0 && restTime > 0) {
						limitMinute = 1;
					}
				}
			}
			return true;
		}

		private void SetKeyQuest(UIQuestItemData data) {
			data.keyQuest = data.questData.IsKeyQuest();
		}

		private void SetActiveQuest(QuestData questData, int navigateId, MasterDatas masterDatas, SaveData saveData, UserData userData) {
			// A null quest clears the active panel and nothing else is computed.
			if (questData == null) {
				_activeWindow.SetData(null);
				return;
			}
			// A fare of -1 with a null warp means no warp toward the goal map was found. They also
			// stay this way when the quest has no progress data.
			int cost = -1;
			WarpData warpData = null;
			string warpPlaceName = string.Empty;

			UIQuestItemData item = new UIQuestItemData(questData);
			item.isOffer = saveData.IsQuestOffer(navigateId);
			QuestProgressData progress = _questManager.GetProgressData(navigateId, item.isOffer);
			if (progress != null) {
				// Warps are fetched by the current map id, and each one is resolved through its
				// map position to the destination map.
				System.Collections.Generic.List<WarpData> warpList = masterDatas.masterWarpData.GetListByWarpId(_mapManager.mapId);
				if (warpList != null) {
					for (int i = 0, num = warpList.Count; i < num; i++) {
						WarpData targetWarpData = warpList[i];
						MapPosData targetWarpMapPosData = masterDatas.masterMapPosData.GetById(targetWarpData.warpMapPosId);
						MapData nextMapData = masterDatas.masterMapData.GetById(targetWarpMapPosData.warpMapId);

						// 現在のマップIDと次のマップIDが同じであれば続ける
						if (_mapManager.mapId == nextMapData.id) {
							// Warps whose destination is the current map are skipped.
							continue;
						}

						// 目的地に一致しているものがあれば
						if (progress.mapGoalId == nextMapData.id) {
							// The first warp whose destination equals the progress goal map
							// supplies the fare, the warp and the place name. Later matches are
							// ignored.
							cost = targetWarpData.fare;

							warpData = targetWarpData;
							warpPlaceName = TextUtil.GetPlaceName(nextMapData, _message.placeNameMessage);
							break;
						}
					}
				}
			}

			long nowTime = _fieldContext.serverDateTime.Ticks;
			int limitDay;
			int limitHour;
			int limitMinute;
			// The result is not checked here. A quest outside its interval keeps all three limits
			// at 0 instead of being dropped.
			GetQuestInterval(questData, nowTime, masterDatas, saveData, out limitDay, out limitHour, out limitMinute);

			item.fare = cost;
			item.warpData = warpData;
			item.warpPlaceName = warpPlaceName;
			// SetQuestProgress reads item.isOffer to choose the sequence, so isOffer must be set
			// before this call.
			SetQuestProgress(item, masterDatas, userData);
			item.limitDay = limitDay;
			item.limitHour = limitHour;
			item.limitMinute = limitMinute;
			SetKeyQuest(item);

			if (userData.courseManager.IsCourse(CourseType.Comfortable)) {
				// 快適コース（ファストトラベル付き）
				if (item.warpData != null) {
					// The fare drops to 0 only when a warp was found, so the -1 meaning "no warp"
					// is kept.
					item.fare = 0;
				}
			}

			// 更新データ設置
			_activeWindow.SetData(item);
		}
	}
}
