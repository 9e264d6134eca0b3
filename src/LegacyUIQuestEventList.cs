/*
 * Shows a sliding menu window that lists quests and quest events under an active-quest panel. It
 * routes presses from the panel, the menu buttons and the rows to the public callbacks, and it
 * exposes the selected row and the running quest event. UpdateItemList refills the scroll area's
 * data, and UpdateItem is the scroll area's callback that binds one data row to a pooled row view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {

	//---------------------------------
	// クエスト一覧
	//---------------------------------
	public partial class LegacyUIQuestEventList : IUIAnimationLoop, LegacyUITableViewListener {
		//-----------------------------------
		// 定数
		//-----------------------------------
		public const int Width = 552;
		public const int Height = 636;

		/// <summary>
		/// SetSize shrinks the scroll height by as much as the window height falls below Height.
		/// </summary>
		private const int ScrollAreaWidth = 512;
		private const int ScrollAreaHeight = 450;

		// ボタン番号
		private const int ButtonIndexFilter = 0;
		private const int ButtonIndexSort = 1;

		private const int ButtonIndexMax = 2;

		/// <summary>
		/// Row presses pass the row's own data. The panel's warp and auto-run presses pass a new
		/// UIQuestEventItemData wrapping the panel's quest data.
		/// </summary>
		public delegate void OnPointerUpCallBack(UIQuestEventItemData data);
		public OnPointerUpCallBack pointerUpCallBack;
		public OnPointerUpCallBack pointerUpWarpCallBack;
		public OnPointerUpCallBack pointerUpAutoRunCallBack;

		/// <summary>
		/// When this is set, SetEnableControl keeps the menu window's buttons disabled.
		/// </summary>
		public QuestAutoRunTutorialContext autorunTutorialContext;

		public delegate void OnPointerUpSortButtonCallBack();
		public OnPointerUpSortButtonCallBack pointerUpFilterButtonCallBack;
		public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;


		//private member
		private int _navigateId;	// 表示対象のナビゲートクエストID
		private FieldContext _fieldContext;
		private QuestEventManager _manager;
		private FieldMessageResource _message;
		private QuestManager _questManager;
		private MapManager _mapManager;
		private LegacyUICreator _uiCreator;
		private LegacyUIMenuWindow _window;
		private LegacyUIActiveQuestWindow _activeWindow;
		private LegacyUIListBase<UIQuestEventItemData, LegacyUIQuestEventListItem> _scrollArea;
		private LegacyUIAnimationObjectNew _animObject;
		/// <summary>
		/// Starts as an empty array so the filter loops see Length 0 before SetFilterList is
		/// called, and every filter stage then passes its list through.
		/// </summary>
		private SortFilterTypeData[] _filterList = new SortFilterTypeData[0];

		private QuestSortType _sortType;
		private float elapsedTimeIntervalSinceOpened;

		/// <summary>
		/// Set only in OnPointerUp. The selected-event getters and IsQuestEventOver read it, so a
		/// row must have been picked first.
		/// </summary>
		private UIQuestEventItemData selectedItemData;

		/// <summary>
		/// Written during UpdateItemList's quest pass and read by filteredListForCategory in the
		/// same refresh.
		/// </summary>
		private bool hasFilterEventQuest;
		//public
		public LegacyUIQuestEventList(UICanvas uiCanvas, QuestEventManager manager, FieldMessageResource message, FieldContext fieldContext, QuestManager questManager, MapManager mapManager, LegacyUICreator uiCreator) {
			_fieldContext = fieldContext;
			_manager = manager;
			_message = message;
			_questManager = questManager;
			_mapManager = mapManager;
			_uiCreator = uiCreator;

			// The animated object comes first because its transform parents the window, the scroll
			// area and the active panel.
			_animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "EventList");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.TopCenter);
			_animObject.SetActive(false);
			_animObject.SetLoopObject(this);

			RectTransform parent = _animObject.GetTransform();

			_window = new LegacyUIMenuWindow(parent, uiCreator);

			_scrollArea = new LegacyUIListBase<UIQuestEventItemData, LegacyUIQuestEventListItem>(parent, "ScrollArea");
			_scrollArea.CreateScrollAreaObject(LegacyUIScrollbar.ScrollDirection.Vertical, ScrollAreaWidth, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator);
			_scrollArea.updateItemCallBack = this.UpdateItem;
			_scrollArea.SetReuse(true);
			// Only five row views are created, with reuse enabled; data rows are bound to them
			// through UpdateItem.
			CreateMenuItems(5);

			CreateButtons();

			_activeWindow = new LegacyUIActiveQuestWindow(parent, _message, uiCreator);

			// SetSize needs _window and _scrollArea, and LocateObjects needs _activeWindow, so
			// both run after every child exists.
			SetSize(LegacyUIQuestEventList.Width, LegacyUIQuestEventList.Height);
			LocateObjects();

			// Time.time is read here, at construction, and again on every list refresh;
			// IsQuestEventOver measures the remaining seconds from the last list refresh.
			elapsedTimeIntervalSinceOpened = Time.time;
		}

		public void Destroy() {
			if (_scrollArea != null) {
				// Both references are nulled after destruction, so a repeated Destroy skips them.
				_scrollArea.Destroy();
				_scrollArea = null;
			}

			if (_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		public void Update() {
			_scrollArea.Update();

			// At most one press is handled per frame, checked in the order auto-run, warp, filter,
			// sort. Filter and sort return before _activeWindow.Update, while auto-run and warp
			// still reach it.
			if (_activeWindow.IsActiveAutoRunButton() && _activeWindow.GetPushedAutoRunButton()) {
				SoundManager.PlaySE(1004);
				if (pointerUpAutoRunCallBack != null) {
					pointerUpAutoRunCallBack(new UIQuestEventItemData(_activeWindow.GetQuestData()));
				}
			}
			else if (_activeWindow.IsActiveWarpButton() && _activeWindow.GetPushedWarpButton()) {
				if (pointerUpWarpCallBack != null) {
					pointerUpWarpCallBack(new UIQuestEventItemData(_activeWindow.GetQuestData()));
				}
			}
			else if (_window.GetButton(ButtonIndexFilter).GetPushedFlag()) {// 絞込ボタン
				SoundManager.PlaySE(1004);
				if (pointerUpFilterButtonCallBack != null) {
					pointerUpFilterButtonCallBack();
				}
				return;
			}
			else if (_window.GetButton(ButtonIndexSort).GetPushedFlag()) {// ソートボタン
				SoundManager.PlaySE(1004);
				if (pointerUpSortButtonCallBack != null) {
					pointerUpSortButtonCallBack();
				}
				return;
			}

			_activeWindow.Update();
		}

		public void UpdateItemList(int navigatedId, MasterDatas masterDatas, SaveData saveData, UserData userData) {
			// Old rows and the event-quest flag are cleared before the quest pass so nothing from
			// the previous refresh carries over.
			_scrollArea.ClearData();

			hasFilterEventQuest = false;

			UpdateItemListForQuest(navigatedId, masterDatas, saveData, userData);

			System.DateTime dateTimeNow = _fieldContext.serverDateTime;
			long nowTime = dateTimeNow.Ticks;
			System.DayOfWeek dayOfWeek = dateTimeNow.DayOfWeek;
			// Reset in the same refresh that computes each row's limitSeconds.
			elapsedTimeIntervalSinceOpened = Time.time;

			List<QuestEventData> list = filteredListForDaily(dateTimeNow, dayOfWeek, masterDatas);
			list = filteredListForCategory(list);
			list = filteredListForRank(list);
			list = filteredListForElement(list);

			for (int index = 0; index < list.Count; index++) {
				QuestEventData questEventData = list[index];

				// デイリーダンジョンでかつ現在のイベントオファー状態でない場合は表示しない
				if (questEventData.questEventCategory == QuestEventCategory.DailyDungeon && !_manager.offerQuestEventList.CheckOffer(questEventData)) {
					continue;
				}

				UIQuestEventItemData item = new UIQuestEventItemData();

				item.questEventData = questEventData;
				item.name = questEventData.name;
				item.explanation = questEventData.explanation;

				int intervalMstId = questEventData.intervalMstId;
				// 有効期限を計算する
				if (intervalMstId != 0) {
					// Weekday-flagged events put the whole remaining time in limitMinute, with
					// days and hours at 0: 2 hours 30 minutes left gives 150. If
					// IsInnerIntervalForQuestEvent fails, the limit fields are not written.
					if (questEventData.HasAnyWeekFlags()) {
						System.DateTime start;
						System.DateTime end;
						if (masterDatas.masterIntervalQuestEventData.IsInnerIntervalForQuestEvent(intervalMstId, dateTimeNow, out start, out end)) {
							item.limitDay = 0;
							item.limitHour = 0;
							item.limitMinute = (int)(end - dateTimeNow).TotalMinutes;
							item.limitSeconds = (int)(end - dateTimeNow).TotalSeconds;
						}
					}
					else {
						IntervalQuestEventData intervalQuestEventData = masterDatas.masterIntervalQuestEventData.IsInnerInterval(intervalMstId, nowTime);

						if (intervalQuestEventData != null) {
							// Uses the same day, hour and minute split as GetQuestInterval, while
							// limitSeconds keeps the full remaining seconds.
							long restTime = intervalQuestEventData.GetEndTime() - nowTime;
							if (restTime < 0) {
								restTime = 0;
							}
							long min = restTime / System.TimeSpan.TicksPerMinute;
							item.limitDay = (int)((min / 60) / 24);
							item.limitHour = (int)((min / 60) % 24);
							item.limitMinute = (int)((min % 60));
							item.limitSeconds = (int)(restTime / System.TimeSpan.TicksPerSecond);

							if (item.limitHour == 0 && item.limitMinute == 0 && restTime > 0) {
								item.limitMinute = 1;
							}
						}
					}
				}
				else {
					// Events with no interval end at the next midnight of the server date: at
					// 22:30 that gives 90 minutes and 5400 seconds.
					System.DateTime nextDayDateTime = dateTimeNow.Date.AddDays(1);
					item.limitDay = 0;
					item.limitHour = 0;
					item.limitMinute = (int)(nextDayDateTime - dateTimeNow).TotalMinutes;
					item.limitSeconds = (int)(nextDayDateTime - dateTimeNow).TotalSeconds;
				}

				// 進行中かどうか
				if (_manager.EventData.isQuestEvent && questEventData.id == _manager.EventData.questEventId) {
					item.isquestEvent = true;
				}

				_scrollArea.AddData(item);
			}

			// ウィンドウのタイトル
			_window.SetTitle(_message.questMenuMessage.GetMessage(5002));

			// 件数
			_window.SetCount(_scrollArea.GetDataCount().ToString());

			CreateList();
		}

		public void SetPosition(float x, float y) {
			_animObject.SetPosition(x, y);
			LocateObjects();
		}

		public void SetSize(float width, float height) {
			_animObject.SetSize(width, height);
			_window.SetSize(width, height);
			// A height of 536 is 100 below Height, so the scroll area becomes 450 - 100 = 350
			// high.
			_scrollArea.SetScrollAreaAndScrollbarSize(ScrollAreaWidth, ScrollAreaHeight - (LegacyUIQuestEventList.Height - height));
		}

		public bool IsActive() {
			return _animObject.IsActive();
		}

		public void SetEnableControl(bool b) {
			_scrollArea.SetEnableControl(b);
			_activeWindow.SetEnableControl(b);

			if (autorunTutorialContext != null) {
				_window.SetEnableControl(false);
			}
			else {
				_window.SetEnableControl(b);
			}
		}

		public void UpdateItem(int startIndex, int allIndex) {
			// startIndex picks the pooled view and allIndex the data row.
			LegacyUIQuestEventListItem item = _scrollArea.GetItem(startIndex);

			UIQuestEventItemData data = _scrollArea.GetData(allIndex);
			item.SetData(data);

			// Quest-event rows carry no UIQuestItemData, so only quest rows get a button type
			// below.
			if (data.UIQuestItemData == null) {
				return;
			}

			LegacyUIQuestEventListItem.ButtonType type;
			if (data.UIQuestItemData.needQuestAllComplete) {
				type = LegacyUIQuestEventListItem.ButtonType.Order;
			} else {
				type = LegacyUIQuestEventListItem.ButtonType.Invisible;
			}

			if (data.UIQuestItemData.selected) {
				// The selected quest overrides Order or Invisible with Cancel.
				type = LegacyUIQuestEventListItem.ButtonType.Cancel;
			}

			item.SetButtonType(type);
		}

		public void OnPointerDown(PointerEventData e, int viewIndex) {
		}

		public void OnPointerUp(PointerEventData e, int viewIndex) {
			// Scans the pooled views and skips hidden ones. The first view whose button was pushed
			// by e is handled, and the scan stops there.
			for (int i = 0; i < _scrollArea.GetItemCount(); i++) {
				LegacyUIQuestEventListItem item = _scrollArea.GetItem(i);
				if (!item.IsActive()) {
					continue;
				}
				if (item.GetPushedButtonFlag(e)) {
					if (pointerUpCallBack != null) {
						pointerUpCallBack(item.questEventData);
						// The selection is recorded only when pointerUpCallBack is assigned.
						this.selectedItemData = item.questEventData;
					}
					break;
				}
			}
		}

		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
			// Controls are enabled on opening and disabled on closing.
			SetEnableControl(true);
		}

		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
			SetEnableControl(false);
		}

		public void UpdateLoopAnimation(float t) {
			_scrollArea.UpdateLoopAnimation(t);
		}

		public void SetFilterList(SortFilterTypeData[] filterList) {
			_filterList = filterList;
		}

		public SortFilterTypeData[] GetFilterList() {
			return _filterList;
		}

		public void SetSortType(QuestSortType sortType) {
			this._sortType = sortType;
		}

		public QuestSortType GetSortType() {
			return this._sortType;
		}

		public void StartSelectQuestEffect() {
			_activeWindow.StartSelectEffect();
		}

		public void DisableAutoRunButton() {
			_activeWindow.DisableAutoRunButton();
		}


		/// <summary>
		/// Returns true for the first surprise dungeon available at dateTimeNow, using the same
		/// interval and weekday checks as filteredListForDaily.
		/// </summary>
		public bool HasSupriseDungeon(System.DateTime dateTimeNow, MasterDatas masterDatas) {
			System.DayOfWeek dayOfWeek = dateTimeNow.DayOfWeek;
			long nowTime = dateTimeNow.Ticks;

			foreach (QuestEventData questEventData in masterDatas.masterQuestEventData.records) {
				if (questEventData.questEventCategory == QuestEventCategory.SupriseDungeon) {
					int intervalMstId = questEventData.intervalMstId;


					// 例外：有効期限はないが、曜日フラグはつけたい
					if (intervalMstId != 0) {
						if (questEventData.HasAnyWeekFlags()) {
							if (questEventData.IsDayOfWeekFlag((int)dayOfWeek) &&
								masterDatas.masterIntervalQuestEventData.IsInnerIntervalForQuestEvent(intervalMstId, dateTimeNow)) {
								//表示対象のサプライズダンジョンが見つかる
								return true;
							}
						}
						else {
							IntervalQuestEventData intervalQuestEventData = masterDatas.masterIntervalQuestEventData.IsInnerInterval(intervalMstId, nowTime);

							if (intervalQuestEventData != null) {
								//表示対象のサプライズダンジョンが見つかる
								return true;
							}
						}
					}
					else {
						// Unlike filteredListForDaily, an event with no interval counts here only
						// if IsDayOfWeekFlag is true for today, even when it has no weekday flags.
						if (questEventData.IsDayOfWeekFlag((int)dayOfWeek)) {
							//表示対象のサプライズダンジョンが見つかる
							return true;
						}
					}
				}
			}

			return false;
		}


		public string GetSelectedQuestEventTitle() {
			// Requires a row chosen through OnPointerUp; the same holds for
			// GetSelectedQuestEventId.
			return this.selectedItemData.name;
		}


		public int GetSelectedQuestEventId() {
			return this.selectedItemData.questEventData.id;
		}


		public int GetRunningQuestEventId() {
			return _manager.EventData.questEventId;
		}

		public string GetRunningQuestEventName() {
			string name = _manager.EventData.masterData != null ? _manager.EventData.masterData.name : string.Empty;
			return name;
		}

		public QuestEventCategory GetRunningQuestEventCategoryName() {
			// Falls back to WeeklyDungeon when no master data is attached to the running event.
			QuestEventCategory eventCategory = _manager.EventData.masterData != null ? _manager.EventData.masterData.questEventCategory : QuestEventCategory.WeeklyDungeon;

			return eventCategory;
		}

		public bool IsQuestEventOver() {
			// With limitSeconds 120 and 150 seconds passed since the refresh, restTime is -30, so
			// the event counts as over.
			float elapsedTimeSinceOpened = Time.time - elapsedTimeIntervalSinceOpened;
			// limitSeconds was taken at list build time and Time.time is counted from
			// the last list build, so both sides share that starting point.
			float restTime = this.selectedItemData.limitSeconds - elapsedTimeSinceOpened;

			return (restTime < 0.0f);
		}
	}
}
