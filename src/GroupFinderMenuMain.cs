/*
 * Drives the group-finder menu as a per-frame state machine that runs inside a side panel. Start
 * stores the dependencies and pushes a disabled side panel. Later Update calls build the content
 * list and description panes and then handle paging, sorting, help and entry requests. Applying
 * for an entry shows a confirmation popup, sends the request and then polls for the server reply
 * through the nested receiver. The reply either closes the menu with a MatchingStart result or
 * shows an error popup and returns to browsing. The owner polls IsFinished, which is true once the
 * state returns to None, and then reads GetResult.
 */
namespace Briletro {
	public class GroupFinderMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene {
		/// <summary>
		/// Only Load triggers work inside TransitionState; every other state acts through its
		/// per-frame handler in Update.
		/// </summary>
		private enum StateId {
			None,
			Load,
			Init,
			Update,
			Connection,
			PopupToUpdate,
			PopupToConnection,
			Help,
			Release,
		}

		/// <summary>
		/// Handles server events queued in groupFinderInfoList while the menu is in the Connection
		/// state, and drives the owning menu's state from the entry-apply reply.
		/// </summary>
		private class GroupFinderEventReceiver : IGroupFinderEventReceiver {
			private GroupFinderMenuMain groupFinderMenuMain;
			private GroupFinderInfoList groupFinderInfoList;
			private GroupFinderMenuContext groupFinderContext;

			public GroupFinderEventReceiver(GroupFinderMenuMain inGroupFinderMenuMain, GroupFinderInfoList inGroupFinderInfoList, GroupFinderMenuContext inGroupFinderContext) {
				groupFinderMenuMain = inGroupFinderMenuMain;
				groupFinderInfoList = inGroupFinderInfoList;
				groupFinderContext = inGroupFinderContext;
			}

			/// <summary>
			/// Only EntryGroupFinder events are handled; any other operation returns false and
			/// leaves the menu in its current state.
			/// </summary>
			public bool OnRecvGroupFinderEvent(GroupFinderEvent packet) {
				GroupFinderOperationCode code = packet.Operation;
				switch (code) {
				case GroupFinderOperationCode.EntryGroupFinder:
					return OnRecvGroupFinderEntryApply(packet);
				default:
					return false;
				}
			}

			/// <summary>
			/// Hides the connecting icon for every entry reply, whatever its result. Results not
			/// listed in the switch return false and leave the menu in Connection.
			/// </summary>
			private bool OnRecvGroupFinderEntryApply(GroupFinderEvent packet) {
				// 接続中アイコンの非表示
				groupFinderContext.fieldContext.connectingIcon.Hide();

				switch (packet.Result) {
				case GroupFinderMatchResult.ChangeWaitMatching:
					// マッチング処理に入ったらメニューを閉じる
					groupFinderInfoList.SetContentInfo(packet.MstGroupFinderId, packet.State, packet.Member);
					groupFinderContext.fieldContext.uiField.uiGroupFinderStateInfo.SetContentData(packet.MstGroupFinderId, groupFinderContext.masterDatas);
					groupFinderContext.fieldContext.uiField.uiGroupFinderStateInfo.SetPlayerNum(groupFinderInfoList.GetPlayerNum());
					groupFinderContext.fieldContext.uiField.uiGroupFinderStateInfo.SetEnableControl(true);
					groupFinderContext.fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(true);
					groupFinderInfoList.SetContentSaveData(packet.MstGroupFinderId, groupFinderContext.masterDatas, groupFinderContext.saveData);

					// The owner reads this result through GetResult once Release has run and the
					// state has returned to None.
					groupFinderMenuMain.menuResult = GroupFinderMenuResult.MatchingStart;
					groupFinderMenuMain.TransitionState(StateId.Release);
					return true;
				case GroupFinderMatchResult.Failure:
				case GroupFinderMatchResult.ShortfallOfJobLevel:
				case GroupFinderMatchResult.NotClearQuest:
				case GroupFinderMatchResult.NotReceiveQuest:
				case GroupFinderMatchResult.NotHaveCostItem:
				case GroupFinderMatchResult.OutOfInnerInterval:
				case GroupFinderMatchResult.ForbidGroupFinderMap:
				case GroupFinderMatchResult.IsBAN:
					// Re-enables the observer that OnPointerUpAttendButton disabled before
					// sending. The popup then waits for the OK button before browsing resumes.
					groupFinderMenuMain.uiObserver.setEnableControl(true);
					groupFinderInfoList.Clear();
					groupFinderMenuMain.CreateResultPopup(packet.Result);
					groupFinderMenuMain.TransitionState(StateId.PopupToUpdate);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Number of pages the top and last page buttons jump. MoveAndReloadPage clamps the jump,
		/// so from page 3 of 4 a jump of 5 lands on page 4.
		/// </summary>
		private const int MovePageNum = 5;

		private StateId stateId = StateId.None;
		private UIGroupFinderMenuType menuType = UIGroupFinderMenuType.Dungeon;
		private UICanvas uiCanvas;
		private UIControllableObserver uiObserver;
		private GroupFinderInfoList groupFinderInfoList;
		private GroupFinderMenuContext groupFinderContext;
		private GameConfigData gameConfigData;
		/// <summary>
		/// Holds the content chosen in the confirmation step until StatePopupToConnection sends it,
		/// and is reset to 0 after sending.
		/// </summary>
		private int selectedContentId;
		private GroupFinderEventReceiver groupFinderReceiver;
		private UIGroupFinderListMenu uiContentList;
		private UIGroupFinderDescriptionMenu uiContentDesc;
		private LegacyUISortFilterGroupFinder uiContentSortPopup;
		private UIPopupWindow uiPopup;
		private UIWebView uiWebView;
		private LegacyUIRawImage uiGroupBattleNewIcon;
		/// <summary>
		/// Set by the event receiver and cleared by GetResult, so each result is delivered once.
		/// </summary>
		private GroupFinderMenuResult menuResult = GroupFinderMenuResult.None;

		public GroupFinderMenuMain() {
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// Must be called before Update. It fills the shared context passed to the receiver and to
		/// both panes, then enters Load, which pushes the side panel at once.
		/// </summary>
		public void Start(GroupFinderInfoList inGroupFinderInfoList, FieldContext inFieldContext, QuestManager inQuestManager, FieldMessageResource inMessageResource, LegacyUICreator inUICreator, MasterDatas inMasterDatas, SaveData inSaveData, UserData inUserData, GameConfigData inGameConfigData) {
			uiCanvas = UICanvasManager.getInstance().getCanvas(14);

			groupFinderInfoList = inGroupFinderInfoList;
			groupFinderContext = new GroupFinderMenuContext();
			groupFinderContext.questManager = inQuestManager;
			groupFinderContext.fieldContext = inFieldContext;
			groupFinderContext.messageResource = inMessageResource;
			groupFinderContext.uiCreator = inUICreator;
			groupFinderContext.masterDatas = inMasterDatas;
			groupFinderContext.saveData = inSaveData;
			groupFinderContext.userData = inUserData;
			groupFinderReceiver = new GroupFinderEventReceiver(this, groupFinderInfoList, groupFinderContext);
			gameConfigData = inGameConfigData;
			TransitionState(StateId.Load);
		}

		/// <summary>
		/// Called once per frame by the owner. In None, nothing happens.
		/// </summary>
		public void Update() {
			switch (stateId) {
			case StateId.Load:
				StateLoad();
				break;
			case StateId.Init:
				StateInit();
				break;
			case StateId.Update:
				StateUpdate();
				break;
			case StateId.Connection:
				StateConnection();
				break;
			case StateId.PopupToUpdate:
				StatePopupToUpdate();
				break;
			case StateId.PopupToConnection:
				StatePopupToConnection();
				break;
			case StateId.Help:
				StateHelp();
				break;
			case StateId.Release:
				StateRelease();
				break;
			}
		}

		/// <summary>
		/// Release is null-guarded member by member, so calling Destroy after the menu has already
		/// released is harmless.
		/// </summary>
		public void Destroy() {
			Release();
		}

		public bool IsFinished() {
			return stateId == StateId.None;
		}

		/// <summary>
		/// Reading resets the result to None, so a second call in a row yields None.
		/// </summary>
		public void GetResult(out GroupFinderMenuResult outMenuResult) {
			outMenuResult = menuResult;
			menuResult = GroupFinderMenuResult.None;
		}

		private void TransitionState(StateId newState) {
			stateId = newState;

			switch (stateId) {
			case StateId.Load:
				Load();
				break;
			}
		}

		private void Load() {
			PreCreateRootMenu();
		}

		/// <summary>
		/// Load does its work inside TransitionState, so this frame only moves on to Init.
		/// </summary>
		private void StateLoad() {
			TransitionState(StateId.Init);
		}

		private void StateInit() {
			if (IsInitAnimationSidePanel()) {
				return;
			}

			Init();
		}

		/// <summary>
		/// The observer, list and description pane are created here, so LocateObjects and the
		/// paging code cannot run before this point. The side panel pushed in Load is enabled by
		/// CreateRootMenu.
		/// </summary>
		private void Init() {
			uiObserver = new UIControllableObserver(uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(uiObserver);

			CreateRootMenu();

			// 内容リスト
			groupFinderContext.InitContentList();
			uiContentList = new UIGroupFinderListMenu(uiCanvas, groupFinderContext);
			uiContentList.pointerUpCallback = OnPointerUpContent;
			uiContentList.pointerUpSortCallback = OnPointerUpSortButton;
			// The page is set to 1 here and again inside SelectMenu, through UpdatePageNum.
			uiContentList.pageControl.SetCurrentPage(1);

			// 内容詳細
			uiContentDesc = new UIGroupFinderDescriptionMenu(uiCanvas, groupFinderContext);
			uiContentDesc.pointerUpAttendButton = OnPointerUpAttendButton;
			uiContentDesc.pointerUpHelpButton = OnPointerUpHelpButton;

			LocateObjects();

			ShowGroupBattleNewIcon();

			uiContentList.StartOpenAnimation();

			// メニューの選択
			SelectMenu(UIGroupFinderMenuType.Dungeon);

			TransitionState(StateId.Update);
		}

		/// <summary>
		/// While the sort popup is active it takes every frame; paging and the list and description
		/// panes are not updated.
		/// </summary>
		private void StateUpdate() {
			if (uiContentSortPopup != null &&
				uiContentSortPopup.IsActive()) {
				LegacyUIPopupWindow.PushedButtonType buttonType = uiContentSortPopup.GetPushedButtonType();
				if (buttonType != LegacyUIPopupWindow.PushedButtonType.None) {
					if (buttonType == LegacyUIPopupWindow.PushedButtonType.Decision) {
						// A decision rebuilds the list under the new sort order and resets the
						// pager to page 1. Cancelling puts the popup's selection back to the
						// stored sort type.
						GroupFinderSortType newSortType = (GroupFinderSortType)uiContentSortPopup.GetSelectedType();
						groupFinderContext.SetSortType(newSortType);
						groupFinderContext.InitContentList();
						UpdatePageNum();
						UpdateItemList();
					}
					else {
						uiContentSortPopup.RestoreSelectedIndex();
					}

					uiContentSortPopup.Close();
					// Undoes the SetEnableControl(false) from OnPointerUpSortButton. The popup
					// object is kept for reuse and is only destroyed in Release.
					SetEnableControl(true);
				}

				uiContentSortPopup.Update();
				return;
			}

			if (StateUpdateSidePanel()) {
				// At most one page button is handled per frame. The list and description panes are
				// updated only on frames where no page button was pushed.
				if (uiContentList.pageControl.GetTopPagePushedFlag()) {
					SoundManager.PlaySE(1004);
					MoveAndReloadPage(-MovePageNum);
				}
				else if (uiContentList.pageControl.GetPrevPagePushedFlag()) {
					SoundManager.PlaySE(1004);
					MoveAndReloadPage(-1);
				}
				else if (uiContentList.pageControl.GetNextPagePushedFlag()) {
					SoundManager.PlaySE(1004);
					MoveAndReloadPage(1);
				}
				else if (uiContentList.pageControl.GetLastPagePushedFlag()) {
					SoundManager.PlaySE(1004);
					MoveAndReloadPage(MovePageNum);
				}
				else {
					uiContentList.Update();
					uiContentDesc.Update();
				}
			}
		}

		/// <summary>
		/// Waits frame by frame until an event is queued; the receiver decides the next state.
		/// </summary>
		private void StateConnection() {
			if (groupFinderInfoList.HasGroupFinderEvent()) {
				groupFinderInfoList.ExecuteRecvEvent(groupFinderReceiver);
			}
		}

		/// <summary>
		/// Any popup result other than -1 counts as closed. The popup is destroyed and nulled, so
		/// the next CreatePopupOk builds a new one.
		/// </summary>
		private void StatePopupToUpdate() {
			int ret = uiPopup.getResult();
			if (ret != -1) {
				uiPopup.setDestroyImmediately();
				uiPopup = null;
				TransitionState(StateId.Update);
			}
		}

		private void StatePopupToConnection() {
			int ret = uiPopup.getResult();
			if (ret != -1) {
				uiPopup.setDestroyImmediately();
				uiPopup = null;
				// The request is sent only after the confirmation popup is dismissed. The
				// connecting icon shown here is hidden by the receiver when a reply arrives.
				groupFinderContext.fieldContext.sendBuffer.SendGroupFinderEntryApply(selectedContentId);
				groupFinderContext.fieldContext.connectingIcon.Show();
				selectedContentId = 0;
				TransitionState(StateId.Connection);
			}
		}

		private void StateHelp() {
			// The web view is suspended rather than destroyed so the next help request can reuse
			// it. Network error checking, turned off when help opened, is turned back on.
			if (uiWebView.getPushedCloseButton()) {
				uiWebView.setSuspendImmediately();
				uiObserver.setEnableControl(true);
				groupFinderContext.fieldContext.networkErrorCheckDisabled = false;
				TransitionState(StateId.Update);
			}
		}

		/// <summary>
		/// Waits for the list and description close animations before destroying the panes. Once
		/// the state is None, IsFinished reports true.
		/// </summary>
		private void StateRelease() {
			if (IsReleaseAnimationSidePanel()) {
				return;
			}

			Release();
			StateReleaseSidePanel();
			TransitionState(StateId.None);
		}

		/// <summary>
		/// Each member is destroyed only if present and then nulled, so this can run from both
		/// StateRelease and Destroy without acting twice.
		/// </summary>
		private void Release() {
			if (uiObserver != null) {
				uiObserver.setDestroyImmediately();
				uiObserver = null;
			}

			if (uiContentList != null) {
				uiContentList.Destroy();
				uiContentList = null;
			}

			if (uiContentDesc != null) {
				uiContentDesc.Destroy();
				uiContentDesc = null;
			}

			if (uiContentSortPopup != null) {
				uiContentSortPopup.Destroy();
				uiContentSortPopup = null;
			}

			if (uiPopup != null) {
				uiPopup.setDestroyImmediately();
				uiPopup = null;
			}

			if (uiWebView != null) {
				uiWebView.setDestroyImmediately();
				uiWebView = null;
			}

			if (uiGroupBattleNewIcon != null) {
				uiGroupBattleNewIcon.Destroy();
				uiGroupBattleNewIcon = null;
			}

			ReleaseSidePanel();
		}

		/// <summary>
		/// 内容が選択された.
		/// </summary>
		private void OnPointerUpContent(UIGroupFinderListItemData itemData) {
			// タップ外し(未選択)
			if (itemData == null) {
				if (uiContentDesc.IsOpen()) {
					uiContentDesc.StartCloseAnimation();
				}
				return;
			}

			if (!uiContentDesc.IsOpen()) {
				uiContentDesc.StartOpenAnimation();
			}

			uiContentDesc.SetContentData(
				itemData.contentData,
				itemData.conditionData,
				itemData.intervalData,
				itemData.groupBattleIntervalData
			);
		}

		/// <summary>
		/// ソートボタンが押された.
		/// </summary>
		private void OnPointerUpSortButton() {
			// The sort popup is created on first use and kept afterwards; its text and selection
			// are refreshed from the current sort type each time it opens.
			if (uiContentSortPopup == null) {
				uiContentSortPopup = new LegacyUISortFilterGroupFinder(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), groupFinderContext.messageResource, groupFinderContext.uiCreator);
			}

			uiContentSortPopup.CreateSortText();
			uiContentSortPopup.SetSelectedIndexByTag((int)groupFinderContext.GetSortType());
			uiContentSortPopup.Open();

			SetEnableControl(false);
		}

		/// <summary>
		/// マッチング参加ボタンが押された.
		/// </summary>
		private void OnPointerUpAttendButton(int contentId) {
			// 応募回数の上限に到達している場合はNG
			if (groupFinderInfoList.IsEntryApplyLimited()) {
				CreatePopupOk(
					groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(412),
					groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(413));
				TransitionState(StateId.PopupToUpdate);
				return;
			}

			// インターバルの判定
			GroupFinderIntervalData intervalData = groupFinderContext.masterDatas.masterGroupFinderIntervalData.GetById(contentId);
			if (intervalData != null) {
				// If the server time is past the interval end, the item is greyed out and the
				// description is switched to its expired form before the popup appears.
				long currentTimeTicks = groupFinderContext.fieldContext.serverDateTime.Ticks;
				if (currentTimeTicks > intervalData.GetEndTimeTicks()) {
					uiContentList.SetGrayoutItem(true, contentId);
					uiContentDesc.SetContentDataForExpiration();

					CreatePopupOk(
						groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(408),
						groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(409));
					TransitionState(StateId.PopupToUpdate);
					return;
				}
			}

			// グループバトルは曜日・時間帯のインターバルをチェック
			GroupBattleIntervalData groupBattleIntervalData = groupFinderContext.masterDatas.masterGroupBattleIntervalData.GetById(contentId);
			// A group battle outside its allowed window shows every allowed window, built for each
			// weekday, in the popup text.
			if (groupBattleIntervalData != null && !groupBattleIntervalData.IsInnerInterval(groupFinderContext.fieldContext.serverDateTime)) {
				string msg = groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(418);
				msg = TextUtil.Replace(msg, CreateGroupBattleIntervalMessage(groupBattleIntervalData));

				CreatePopupOk(
					groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(417),
					msg);
				TransitionState(StateId.PopupToUpdate);
				return;
			}

			selectedContentId = contentId;

			CreatePopupOk(
				groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(406),
				groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(407));
			uiObserver.setEnableControl(false);
			TransitionState(StateId.PopupToConnection);
		}

		/// <summary>
		/// Walks the days by casting 0 to 6 to System.DayOfWeek, which gives Sunday through
		/// Saturday. Days with no windows give an empty string and are skipped.
		/// </summary>
		private string CreateGroupBattleIntervalMessage(GroupBattleIntervalData groupBattleIntervalData) {
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < 7; ++i) {
				string message = CreateGroupBattleIntervalOfWeekdayMessage(groupBattleIntervalData, (System.DayOfWeek)i);
				if (!string.IsNullOrEmpty(message)) {
					sb.Append(message);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Builds one line for each interval element flagged for this day, then puts the weekday's
		/// heading message above them. Hours come from TotalHours, so a span of one day and two
		/// hours shows as hour 26. For example, a Monday element from 9:00 to 12:30 yields heading
		/// 420, a newline, then message 426 filled with both times and a newline.
		/// </summary>
		private string CreateGroupBattleIntervalOfWeekdayMessage(GroupBattleIntervalData groupBattleIntervalData, System.DayOfWeek dayOfWeek) {
			var sb = new System.Text.StringBuilder();

			for (int i = 0; i < groupBattleIntervalData.elems.Length; ++i) {
				GroupBattleIntervalElemData elemData = groupBattleIntervalData.elems[i];
				if (elemData.HasDayOfWeekFlag(dayOfWeek)) {
					var startTime = elemData.GetStartTime();
					var endTime = elemData.GetEndTime();
					int startHour = (int)startTime.TotalHours;
					int endHour = (int)endTime.TotalHours;

					string msg = groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(426);
					msg = TextUtil.Replace(msg,
						TextUtil.GetTimeStringHM(startHour, startTime.Minutes),
						TextUtil.GetTimeStringHM(endHour, endTime.Minutes)
					);

					sb.Append(msg).Append('\n');
				}
			}

			// A day with no matching elements returns empty, so no heading is added for it.
			if (sb.Length <= 0) {
				return string.Empty;
			}

			int msgIdOfWeekday;
			switch (dayOfWeek) {
			case System.DayOfWeek.Sunday:
				msgIdOfWeekday = 419;
				break;
			case System.DayOfWeek.Monday:
				msgIdOfWeekday = 420;
				break;
			case System.DayOfWeek.Tuesday:
				msgIdOfWeekday = 421;
				break;
			case System.DayOfWeek.Wednesday:
				msgIdOfWeekday = 422;
				break;
			case System.DayOfWeek.Thursday:
				msgIdOfWeekday = 423;
				break;
			case System.DayOfWeek.Friday:
				msgIdOfWeekday = 424;
				break;
			case System.DayOfWeek.Saturday:
				msgIdOfWeekday = 425;
				break;
			default:
				return string.Empty;
			}

			string msg2 = groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(msgIdOfWeekday) + "\n" + sb.ToString();
			return msg2;
		}

		/// <summary>
		/// ヘルプボタンが押された.
		/// </summary>
		private void OnPointerUpHelpButton(int contentId) {
			// Network error checking stays off while the help page is open; StateHelp turns it
			// back on.
			groupFinderContext.fieldContext.networkErrorCheckDisabled = true;

			// On first use the web view is created, registered and suspended straight away. Later
			// calls only retitle it, load the URL and resume it.
			if (uiWebView == null) {
				UICanvas uiWebCanvas = UICanvasManager.getInstance().getCanvas(25);
				uiWebView = new UIWebView(uiWebCanvas);
				UIGlobal.uiManager.instantiateAndAdd(uiWebView);
				uiWebView.setSuspendImmediately();
				uiWebView.setVisible(true);
				uiWebView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			}

			uiWebView.setTitle(groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(158));
			uiWebView.loadURL(gameConfigData.GetGroupBattleHelpURL());
			uiWebView.resume();
			uiObserver.setEnableControl(false);

			TransitionState(StateId.Help);
		}

		/// <summary>
		/// ページ数を更新.
		/// </summary>
		private void UpdatePageNum() {
			var contentList = groupFinderContext.currentContentList;

			// Ceiling division by the page size of 20. For example, 45 items give (45 + 19) / 20 =
			// 3 pages. An empty list gives 0, which is raised to 1 so the pager always has a page.
			int pageNum = (contentList.Count + 20 - 1) / 20;
			if (pageNum <= 0) {
				pageNum = 1;
			}

			uiContentList.pageControl.SetPages(pageNum);
			uiContentList.pageControl.SetCurrentPage(1);
		}

		/// <summary>
		/// ページを移動して、リストを再表示.
		/// </summary>
		/// <param name="movePageNum">移動するページ数.</param>
		private void MoveAndReloadPage(int movePageNum) {
			// Returns early when the move is 0 or the pager is already at the edge in that
			// direction. Otherwise it clamps to 1..pageNum. For example, page 2 of 8 with -5 lands
			// on page 1.
			int currentPageNum = uiContentList.pageControl.GetCurrentPage();
			int pageNum = uiContentList.pageControl.GetPages();
			if (movePageNum < 0) {
				if (currentPageNum <= 1) {
					return;
				}
			}
			else if (movePageNum > 0) {
				if (currentPageNum >= pageNum) {
					return;
				}
			}
			else {
				return;
			}

			currentPageNum = UnityEngine.Mathf.Clamp(currentPageNum + movePageNum, 1, pageNum);
			uiContentList.pageControl.SetCurrentPage(currentPageNum);
			UpdateItemList();
		}

		private void UpdateItemList() {
			int pageNum = uiContentList.pageControl.GetCurrentPage();
			// Pages are 1-based with 20 items each, so page 3 asks for items 40 up to 60; the list
			// receives the end as given.
			int begin = (pageNum - 1) * 20;
			int end = begin + 20;

			var contentList = groupFinderContext.currentContentList;

			uiContentList.UpdateItemList(contentList, begin, end);
			uiContentList.SelectItemFirst();
		}

		/// <summary>
		/// メニューを選択した.
		/// </summary>
		private void SelectMenu(UIGroupFinderMenuType newMenuType) {
			SelectMenuSidePanel(newMenuType);

			// グループバトルは ヘルプ確認済みに
			if ((newMenuType == UIGroupFinderMenuType.GroupBattle) && uiGroupBattleNewIcon != null) {
				groupFinderContext.saveData.configData.SetGroupBattleHelpConfirmed(true);
				uiGroupBattleNewIcon.Destroy();
				uiGroupBattleNewIcon = null;
			}

			menuType = newMenuType;
			// The content list is switched before UpdatePageNum because the page count is read
			// from currentContentList.
			groupFinderContext.SetContentList(menuType);
			UpdatePageNum();
			uiContentList.SetMenuType(menuType);
			UpdateItemList();
		}

		/// <summary>
		/// ルートメニューに戻る.
		/// </summary>
		private void BackRootMenu() {
			// Disables input before popping the side panel; StateRelease re-enables the side panel
			// once the close animations finish.
			uiObserver.setEnableControl(false);
			BackRootMenuSidePanel();
			TransitionState(StateId.Release);
		}

		public void CalledChangedScreenSize() {
			// During Load and Init the panes do not exist yet, so repositioning is skipped there
			// and in Release.
			switch (stateId) {
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
			default:
				LocateObjects();
				break;
			}
		}

		/// <summary>
		/// Observer callback that forwards the enable state to the side panel, both panes and the
		/// sort popup if one exists.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable) {
			SetEnableControl(enable);

			if (uiContentSortPopup != null) {
				uiContentSortPopup.SetEnableControl(enable);
			}
		}

		private void LocateObjects() {
			float leftX = uiCanvas.getCoords().getLeftX();
			float rightX = -uiCanvas.getCoords().getRightX();
			float topY = -uiCanvas.getCoords().getTopY();
			float bottomY = uiCanvas.getCoords().getBottomY();

			// The list is placed at a fixed offset from the canvas's left and bottom edges. The
			// description pane is centred from its size against the right edge, with a different
			// vertical anchor in landscape and in portrait.
			uiContentList.SetPosition(leftX + 420f, bottomY + 314f);

			if (Hardware.IsLandscape()) {
				float cH = uiCanvas.getCoords().getHeight();
				uiContentDesc.SetPosition(rightX - uiContentDesc.GetSize().x * 0.5f, bottomY + uiContentDesc.GetSize().y * 0.5f + 38f - cH);
			}
			else {
				uiContentDesc.SetPosition(rightX - uiContentDesc.GetSize().x * 0.5f, topY - uiContentDesc.GetSize().y * 0.5f - 90f);
			}

			LocateObjectsSidePanel();
		}

		/// <summary>
		/// The list and description checks allow this to run before Init or after Release, when
		/// those panes are null.
		/// </summary>
		public void SetEnableControl(bool enable) {
			SetEnableControlSidePanel(enable);

			if (uiContentList != null) {
				uiContentList.SetEnableControl(enable);
			}
			if (uiContentDesc != null) {
				uiContentDesc.SetEnableControl(enable);
			}
		}

		/// <summary>
		/// Reuses the existing popup when there is one, resetting its title, text and position and
		/// resuming it. Otherwise it builds a new OK popup with back-button dismissal allowed.
		/// </summary>
		private void CreatePopupOk(string title, string message) {
			if (uiPopup == null) {
				uiPopup = UIPopupWindow.createNewPopupWindowWithOK(
					title,
					message,
					groupFinderContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				uiPopup.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(uiPopup);
			}
			else {
				uiPopup.setTitle(title);
				uiPopup.setText(message);
				uiPopup.setDefaultPosition();
				uiPopup.resume();
			}
		}

		private void CreateResultPopup(GroupFinderMatchResult result) {
			// Failure and any result not listed below keep the default 501/502 pair.
			// OutOfInnerInterval uses the same 408/409 pair as the client-side expiry check in
			// OnPointerUpAttendButton.
			int titleMsgId = 501;
			int messageMsgId = 502;

			switch (result) {
			case GroupFinderMatchResult.ShortfallOfJobLevel:
				titleMsgId = 503;
				messageMsgId = 504;
				break;
			case GroupFinderMatchResult.NotClearQuest:
				titleMsgId = 503;
				messageMsgId = 505;
				break;
			case GroupFinderMatchResult.NotReceiveQuest:
				titleMsgId = 503;
				messageMsgId = 506;
				break;
			case GroupFinderMatchResult.NotHaveCostItem:
				titleMsgId = 503;
				messageMsgId = 507;
				break;
			case GroupFinderMatchResult.OutOfInnerInterval:
				titleMsgId = 408;
				messageMsgId = 409;
				break;
			case GroupFinderMatchResult.ForbidGroupFinderMap:
				titleMsgId = 503;
				messageMsgId = 508;
				break;
			case GroupFinderMatchResult.IsBAN:
				titleMsgId = 503;
				messageMsgId = 510;
				break;
			}

			CreatePopupOk(
				groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(titleMsgId),
				groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(messageMsgId));
		}

		#region ISidePanelMenu
		/// <summary>
		/// Init waits while this is true; it currently always returns false.
		/// </summary>
		private bool IsInitAnimationSidePanel() {
			return false;
		}

		private bool StateUpdateSidePanel() {
			return true;
		}

		private bool IsReleaseAnimationSidePanel() {
			// Release waits while either pane is still animating.
			return uiContentList.IsAnimation() || uiContentDesc.IsAnimation();
		}

		private void StateReleaseSidePanel() {
			groupFinderContext.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
		}

		private void ReleaseSidePanel() {
		}

		/// <summary>
		/// Each button's tag is the menu type's integer value; OnPointerUpMenuButton casts it back.
		/// The panel is pushed with controls disabled until CreateRootMenu enables them in Init.
		/// </summary>
		private void PreCreateRootMenu() {
			SidePanelData sidePanelData = new SidePanelData(this);
			sidePanelData.SetIsRoot(false);

			sidePanelData.PushButtonData((int)UIGroupFinderMenuType.Dungeon, SideMenuIcon.General, groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(2));
			sidePanelData.PushButtonData((int)UIGroupFinderMenuType.Raid, SideMenuIcon.General, groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(3));
			sidePanelData.PushButtonData((int)UIGroupFinderMenuType.TimeLimitedChallenge, SideMenuIcon.General, groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(4));

			// The group battle button exists only when this version check passes, so
			// ShowGroupBattleNewIcon may find no button and leave the icon null.
			if (gameConfigData.IsNetworkVersionLater(51)) {
				sidePanelData.PushButtonData((int)UIGroupFinderMenuType.GroupBattle, SideMenuIcon.General, groupFinderContext.messageResource.groupFinderMenuMessage.GetMessage(5));
			}

			ImproveUISidePanel uiSidePanel = groupFinderContext.fieldContext.uiField.uiImproveSidePanel.PushPanel(sidePanelData);
			uiSidePanel.SelectButton((int)UIGroupFinderMenuType.Dungeon);

			groupFinderContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SetEnableControl(false);
		}

		private void CreateRootMenu() {
			groupFinderContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SetEnableControl(true);
		}

		/// <summary>
		/// Looks up the side-panel button tagged GroupBattle and attaches the new-icon image as its
		/// child; only the first match is used. If the help was already confirmed or the button is
		/// absent, no icon is created.
		/// </summary>
		private void ShowGroupBattleNewIcon() {
			if (!groupFinderContext.saveData.configData.IsGroupBattleHelpConfirmed()) {
				ImproveUISidePanel uiSidePanel = groupFinderContext.fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
				for (int i = 0, iMax = uiSidePanel.GetMenuButtonCount(); i < iMax; ++i) {
					if (uiSidePanel.GetMenuButtonData(i).tag == (int)UIGroupFinderMenuType.GroupBattle) {
						ImproveUISideMenuButton uiBtn = uiSidePanel.GetMenuButton(i);

						UnityEngine.Object new_image = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);
						uiGroupBattleNewIcon = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, groupFinderContext.uiCreator);
						RectTransformExtension.SetAnchor(uiGroupBattleNewIcon.GetRectTransform(), RectTransformAnchor.Right);
						uiGroupBattleNewIcon.SetImage(new_image);
						uiGroupBattleNewIcon.SetUVPixel(336, 232, 56, 24);
						uiGroupBattleNewIcon.SetSize(56, 24);
						uiGroupBattleNewIcon.SetPosition(35, -12);
						uiGroupBattleNewIcon.SetParent(uiBtn.GetTransform());
						uiGroupBattleNewIcon.SetActive(true);
						break;
					}
				}
			}
		}

		private void SelectMenuSidePanel(UIGroupFinderMenuType newMenuType) {
		}

		private void BackRootMenuSidePanel() {
			groupFinderContext.fieldContext.uiField.uiImproveSidePanel.PopPanel();
		}

		private void LocateObjectsSidePanel() {
		}

		private void SetEnableControlSidePanel(bool enable) {
			groupFinderContext.fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
		}

		/// <summary>
		/// Side-panel buttons are ignored outside the Update state, for example while a popup or
		/// connection is pending. Reselecting the current menu does nothing.
		/// </summary>
		public void OnPointerUpMenuButton(ImproveUISidePanel uiSidePanel, int tag) {
			if (stateId != StateId.Update) {
				return;
			}

			UIGroupFinderMenuType newMenuType = (UIGroupFinderMenuType)tag;
			if (newMenuType == menuType) {
				return;
			}

			SelectMenu(newMenuType);
			uiSidePanel.SelectButton(tag);
		}

		/// <summary>
		/// Ignored outside the Update state; otherwise the side panel is popped and the menu begins
		/// releasing.
		/// </summary>
		public void OnPointerUpMenuBackButton(bool close) {
			if (stateId != StateId.Update) {
				return;
			}

			BackRootMenu();
		}
		#endregion
	}
}
