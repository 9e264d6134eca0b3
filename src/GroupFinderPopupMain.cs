/*
 * Runs a per-frame state machine for the group-finder popups. One of the four Start methods stores
 * its inputs, picks a menu type and enters Load, and each Update call then runs the handler for
 * the current state. Init builds the UI for that menu type: a plain OK popup, the attend/cancel
 * confirm menu, a No/Yes exit confirmation or a one-item trade dialog. It then moves to a state
 * that waits on that UI, on a server reply, or on both. Server events go through a nested receiver
 * that writes this class's menuResult, uiPopup and uiConfirmMenu and calls TransitionState. The
 * caller polls IsFinished until the state is back at None, then reads GetResult.
 */
namespace Briletro
{
	/// <summary> GroupFinder用ポップアップ管理 </summary>
	public class GroupFinderPopupMain : UIControllableObserverListner, IScene
	{
		/// <summary> メニューのタイプ </summary>
		private enum MenuType
		{
			/// <summary> エントリー中 </summary>
			EntryCancel
			/// <summary> マッチング成立・メンバー選出 </summary>
		,	SelectionFixMember
			/// <summary> クエスト境界 </summary>
		,	ContentExit
			/// <summary> マッチング失敗 </summary>
		,	ResultFailed
		}
		
		/// <summary> ステート </summary>
		private enum StateId
		{
			/// <summary>
			/// Idle state, and the default value of stateId, so IsFinished reports true both before
			/// any Start call and after Release has completed.
			/// </summary>
			None

		,	Load
		,	Init
		,	Update
		,	Connection
		,	PopupToUpdate
		,	PopupToRelease
		,	PopupForContentExit
		,	TradeForContentExit

		,	Release
		}
		
		/// <summary>
		/// Changed only through TransitionState, which also runs the one entry action (Load); the
		/// receivers use the same path.
		/// </summary>
		private StateId stateId;
		/// <summary>
		/// Set by the Start methods and read by Init to choose which UI to build and which state
		/// follows.
		/// </summary>
		private MenuType menuType;
		
		/// <summary>
		/// Assigned only in StartForSelectionFixMember; Init hands it to the observer and to the
		/// confirm menu.
		/// </summary>
		private UICanvas uiCanvas;
		private UIControllableObserver uiObserver;
		
		private GroupFinderInfoList groupFinderInfoList;
		private FieldContext fieldContext;
		private FieldMessageResource messageResource;
		private MasterDatas masterDatas;
		private SaveData saveData;
		private UserData userData;
		private LegacyUICreator uiCreator;
		/// <summary>
		/// Built by the selection and content-exit Start methods; StateUpdate and StateConnection
		/// pass it to ExecuteRecvEvent so incoming events reach the matching handler set.
		/// </summary>
		private IGroupFinderEventReceiver groupFinderReceiver;
		
		/// <summary>
		/// Exists only for the selection flow; StateRelease waits for its animation before tearing
		/// everything down.
		/// </summary>
		private UIContentAttendConfirmMenu uiConfirmMenu = null;
		/// <summary>
		/// Holds the one popup the Popup* states poll for a result; CreatePopupOk and
		/// CreatePopupNoYes assign it.
		/// </summary>
		private UIPopupWindow uiPopup = null;
		
		private UIFieldTrade uiTrade = null;
		/// <summary>
		/// The exit item picked in Init; its uniqueId is sent when the trade dialog is confirmed,
		/// and a failed inventory response clears it.
		/// </summary>
		private UniqueItemData consumeDungeonExitItem = null;
		/// <summary>
		/// Set when the player presses cancel in the confirm menu, so a later CancelOther state
		/// event is left to the player's own FixGroupCancel reply.
		/// </summary>
		private bool sentFixCancel = false;
		
		/// <summary>
		/// Operation and result handed to StartForResultFailed; Init combines both to choose the
		/// failure message.
		/// </summary>
		private GroupFinderOperationCode matchingOperationFailed;
		private GroupFinderMatchResult matchingResultFailed;
		
		/// <summary>
		/// Written by Init or by a receiver handler, and handed to the caller once by GetResult.
		/// </summary>
		private GroupFinderPopupResult menuResult;
		
		
		public  GroupFinderPopupMain()
		{
			// Only the debug registration happens here; all working state is set by a Start
			// method.
			DebugGCWatcher.Register(this);
		}
		
		/// <summary> エントリキャンセルの確認ポップアップを開始 </summary>
		public void  StartForEntryCancel(GroupFinderInfoList inGroupFinderInfoList, FieldMessageResource inMessageResource)
		{
			// The entry-cancel flow needs only the info list and messages, because Init shows a
			// fixed OK popup and sends nothing.
			this.groupFinderInfoList = inGroupFinderInfoList;
			this.messageResource = inMessageResource;
			this.menuType = MenuType.EntryCancel;
			
			// Load does nothing, so no UI exists yet. The next Update moves to Init, and the
			// Update after that runs Init and builds the UI, two frames after the call.
			TransitionState(StateId.Load);
		}

		/// <summary> メンバー確定の確認ポップアップを開始 </summary>
		public void  StartForSelectionFixMember(GroupFinderInfoList inGroupFinderInfoList, FieldContext inFieldContext, FieldMessageResource inMessageResource, MasterDatas inMasterDatas, SaveData inSaveData, LegacyUICreator inUICreator)
		{
			// The popup-menu canvas is used for both the input observer and the attend confirm
			// menu.
			uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CANVAS_CATEGORY.INGAME_UI_MENU_POPUP);
			
			this.groupFinderInfoList = inGroupFinderInfoList;
			this.fieldContext = inFieldContext;
			this.messageResource = inMessageResource;
			this.masterDatas = inMasterDatas;
			this.saveData = inSaveData;
			this.uiCreator = inUICreator;
			// The receiver gets this instance so its handlers can create popups and change state
			// on the popup's behalf.
			this.groupFinderReceiver = new GroupFinderEventReceiverForSelectionFixMember(this, groupFinderInfoList, fieldContext, messageResource);
			this.menuType = MenuType.SelectionFixMember;
			
			TransitionState(StateId.Load);
		}

		/// <summary> コンテンツ終了の確認ポップアップを開始 </summary>
		public void  StartForContentExit(GroupFinderInfoList inGroupFinderInfoList, FieldContext inFieldContext, FieldMessageResource inMessageResource, MasterDatas inMasterDatas, SaveData inSaveData, UserData inUserData)
		{
			this.groupFinderInfoList = inGroupFinderInfoList;
			this.fieldContext = inFieldContext;
			this.messageResource = inMessageResource;
			this.masterDatas = inMasterDatas;
			this.saveData = inSaveData;
			this.userData = inUserData;
			// This receiver reacts only to ReplaceTemporarySavePosition events.
			this.groupFinderReceiver = new GroupFinderEventReceiverForContentExit(this, groupFinderInfoList);
			this.menuType = MenuType.ContentExit;
			
			TransitionState(StateId.Load);
		}
		
		/// <summary> 失敗情報の表示ポップアップを開始 </summary>
		public void  StartForResultFailed(GroupFinderOperationCode operation, GroupFinderMatchResult inResult, GroupFinderInfoList inGroupFinderInfoList, FieldMessageResource inMessageResource)
		{
			// Stored for Init, which treats GroupStateInfo combined with OutOfInnerInterval
			// differently from every other failure.
			this.matchingOperationFailed = operation;
			this.matchingResultFailed = inResult;
			this.groupFinderInfoList = inGroupFinderInfoList;
			this.messageResource = inMessageResource;
			this.menuType = MenuType.ResultFailed;
			
			TransitionState(StateId.Load);
		}

		/// <summary> ポップアップの更新を行います </summary>
		public void  Update()
		{
			// None and any unlisted state do nothing, so calling Update after the popup has
			// finished is harmless.
			switch(stateId){
			case StateId.Load:					StateLoad();						break;
			case StateId.Init:					StateInit();						break;
			case StateId.Update:				StateUpdate();						break;
			case StateId.Connection:			StateConnection();					break;
			case StateId.PopupToUpdate:			StatePopupToUpdate();				break;
			case StateId.PopupToRelease:		StatePopupToRelease();				break;
			case StateId.PopupForContentExit:	StatePopupForContentExit();			break;
			case StateId.TradeForContentExit:	StateTradeForContentExit();			break;
			case StateId.Release:				StateRelease();						break;
			}
		}
		
		public void  Destroy()
		{
			// Destroys the UI objects immediately but leaves stateId as it is, so IsFinished keeps
			// its current answer.
			Release();
		}
		
		/// <summary> ポップアップが終了しているか判定
		/// <para>ポップアップ表示中ならfalse</para>
		/// </summary>
		public bool  IsFinished()
		{
			// Also true before any Start call, because None is the enum's default value.
			return this.stateId == StateId.None;
		}
		
		/// <summary> ポップアップの処理結果を取得する メニューなしのポップアップなら抜けたタイプ、メニューありなら選択されたメニューのタイプ </summary>
		public void  GetResult(out GroupFinderPopupResult outMenuResult)
		{
			outMenuResult = menuResult;
			// Resets after reading, so a second call returns None until a new result is written.
			menuResult = GroupFinderPopupResult.None;
		}
		
		private void  TransitionState(StateId newState)
		{
			stateId = newState;

			// Only Load has an entry action; every other state does its work in its per-frame
			// handler.
			switch(stateId){
			case StateId.Load:		Load();		break;
			}
		}
		
		private void  Load()
		{
		}
		
		private void  StateLoad()
		{
			// Advances unconditionally, so Init runs on the frame after Load.
			TransitionState(StateId.Init);
		}
		
		private void  StateInit()
		{
			// Every branch of Init ends in a TransitionState, so this handler runs only once per
			// start.
			Init();
		}
		
		private void  Init()
		{
			// A new observer is created on every Init; Release destroys it again.
			uiObserver = new UIControllableObserver(uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(uiObserver);
			
			switch(menuType){
			case MenuType.EntryCancel:
			{
				// Nothing is sent to the server in this flow; the popup only confirms, and its
				// close leads to Release.
				CreatePopupOk(
					messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_CANCEL_CONFIRM)
				, 	messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_CANCEL_DONE));
				
				// Set before the popup closes, but the caller only sees it after the state reaches
				// None.
				this.menuResult = GroupFinderPopupResult.MatchingEnd;
				TransitionState(StateId.PopupToRelease);
			}
				break;
				
			case MenuType.SelectionFixMember:
			{
				var selectedContentId = groupFinderInfoList.GetContentId();
				var currentPlayerNum = groupFinderInfoList.GetPlayerNum();
				// The server time is converted to UTC ticks so that it is passed to the menu in
				// ticks, as the fix-entry end time is.
				var currentTime = ServerTime.ServerTimeToUtcTime(fieldContext.serverDateTime).Ticks;
				var endTime = groupFinderInfoList.GetFixEntryEndTimeTicks();
				
				this.uiConfirmMenu = new UIContentAttendConfirmMenu(uiCanvas, messageResource, uiCreator);
				uiConfirmMenu.SetContentData(selectedContentId, currentTime, endTime, masterDatas, saveData);
				uiConfirmMenu.SetPlayerNum(currentPlayerNum);
				uiConfirmMenu.StartOpenAnimation();
				
				SoundManager.PlaySE(SoundDefine.SE_ID_2D_NORMAL_BUTTON_07);
				
				// When other members are still fixing, the menu opens in waiting display and skips
				// Update, so its buttons are not polled while in Connection.
				if(groupFinderInfoList.IsWaitingOtherFixMember()){
					uiConfirmMenu.SetStateWaigingFixGroup(true);
					TransitionState(StateId.Connection);
				}
				else{
					TransitionState(StateId.Update);
				}
			}
				break;
				
			case MenuType.ContentExit:
			{
				var selectedContentId = groupFinderInfoList.GetContentId();
				var contentData = masterDatas.masterGroupFinderData.GetById(selectedContentId);
				
				// A content id missing from master data ends with a failure popup instead of an
				// exit request.
				if(contentData == null){
					CreatePopupOk(
						messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_CONFIRM)
					,	messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_DONE_FAILED));
					TransitionState(StateId.PopupToRelease);
				}
				else if(contentData.contentCategory != GroupFinderContentCategory.Dungeon){
					string message =
						TextUtil.Replace(
							messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_GROUND_CONFIRM)
						,	contentData.contentName);
					CreatePopupNoYes(
						messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_CONFIRM)
					,	message);
					TransitionState(StateId.PopupForContentExit);
				}
				else{
					// Leaving a dungeon consumes an exit item; without one only a failure popup is
					// shown.
					var exitItem = GetDungeonExitItem();
					if(exitItem == null){
						CreatePopupOk(
							messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_CONFIRM)
						,	messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_DUNGEON_FAILED));
						
						TransitionState(StateId.PopupToRelease);
					}
					else{
						consumeDungeonExitItem = exitItem;
						
						// The trade lists a single unit of the item. With 3 held, the title shows
						// 3 while the trade data shows stack 1.
						var uniqueItemData = new UniqueItemData();
						uniqueItemData.itemId = exitItem.itemId;
						uniqueItemData.stack = 1;
						
						var tradeData = new TradeData();
						tradeData.items = new UniqueItemData[]{uniqueItemData};
						
						// The trade UI uses its own field-trade canvas, not uiCanvas.
						uiTrade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(UICanvasManager.CANVAS_CATEGORY.INGAME_UI_FIELD_TRADE), this.messageResource, this.masterDatas);
						uiTrade.setEnableAlertBack(true);
						UIGlobal.uiManager.instantiateAndAdd(uiTrade);
						
						string titleMessage =
							TextUtil.Replace(
								messageResource.fieldMessage.GetMessage(FieldMessage.DUNGEON_ESCAPE_ITEM_USE_TITLE)
							,	exitItem.itemData.name
							,	exitItem.stack.ToString());
						
						uiTrade.setTradeData(TradeType.None, null, tradeData);
						uiTrade.setTitle(titleMessage);
						
						TransitionState(StateId.TradeForContentExit);
					}
				}
			}
				break;
				
			case MenuType.ResultFailed:
			{
				// GroupStateInfo with OutOfInnerInterval clears the entry and reports MatchingEnd.
				// The same result under another operation goes to CreateResultPopup and reports
				// None.
				if(this.matchingOperationFailed == GroupFinderOperationCode.GroupStateInfo
				&& this.matchingResultFailed == GroupFinderMatchResult.OutOfInnerInterval){
					this.groupFinderInfoList.Clear();
					
					CreatePopupOk(
						messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_APPLY_FAILED)
					, 	messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_APPLY_DONE_FAILED));
					
					this.menuResult = GroupFinderPopupResult.MatchingEnd;
					TransitionState(StateId.PopupToRelease);
					return;
				}
				
				CreateResultPopup(matchingResultFailed);
				this.menuResult = GroupFinderPopupResult.None;
				TransitionState(StateId.PopupToRelease);
			}
				break;
				
			// An unrecognised menu type releases at once without showing anything.
			default:
				TransitionState(StateId.Release);
				break;
			}
		}
		
		/// <summary> 使用可能なダンジョン脱出アイテム検索 </summary>
		private UniqueItemData GetDungeonExitItem()
		{
			// The search is delegated to the field's exit button, which uses userData and
			// masterDatas.
			return fieldContext.uiField.uiGroupFinderExitButton.GetDungeonExitItem(userData, masterDatas);
		}

		private void  StateUpdate()
		{
			// Pending server events are handled before buttons are read. A handler that returns
			// true has already changed state and possibly opened a popup, so the rest of the frame
			// is skipped.
			if(groupFinderInfoList.HasGroupFinderEvent()){
				bool resultProcessed = groupFinderInfoList.ExecuteRecvEvent(groupFinderReceiver);
				if(resultProcessed){
					return;
				}
			}
			
			uiConfirmMenu.Update();
			
			// Cancel is checked first, so if both buttons report a press in one frame only the
			// cancel is sent.
			if(uiConfirmMenu.GetPushedCancelButton() == true){
				SoundManager.PlaySE(SoundDefine.SE_ID_2D_NORMAL_BUTTON_06);
				
				var contentId = groupFinderInfoList.GetContentId();
				// The connecting icon stays up until a FixGroup or FixGroupCancel reply reaches
				// the receiver, which hides it.
				fieldContext.connectingIcon.Show();
				fieldContext.sendBuffer.SendGroupFinderFixCancel(contentId);
				// Recorded so that the CancelOther state event this cancel may trigger is ignored
				// in favour of the FixGroupCancel reply.
				this.sentFixCancel = true;
				
				TransitionState(StateId.Connection);
			}
			else if(uiConfirmMenu.GetPushedAttendButton() == true){
				SoundManager.PlaySE(SoundDefine.SE_ID_2D_NORMAL_BUTTON_06);
				
				var contentId = groupFinderInfoList.GetContentId();
				fieldContext.connectingIcon.Show();
				fieldContext.sendBuffer.SendGroupFinderFixEntry(contentId);
				
				TransitionState(StateId.Connection);
			}
		}
		
		/// <summary> サーバー結果を待つ </summary>
		private void  StateConnection()
		{
			// Connection only drains events and ignores their return value; leaving it depends
			// entirely on a receiver handler calling TransitionState.
			if(groupFinderInfoList.HasGroupFinderEvent()){
				groupFinderInfoList.ExecuteRecvEvent(groupFinderReceiver);
			}
		}
		
		/// <summary> リザルトポップアップを閉じて更新に移行 </summary>
		private void  StatePopupToUpdate()
		{
			int result = uiPopup.getResult();
			// Polls until the player closes the popup. Reached after a Failure reply, whose
			// handler has already cleared the waiting display, so the attend menu becomes usable
			// again.
			if(result != UIPopupWindow.RESULT_NONE){
				uiPopup.setDestroyImmediately();
				uiPopup = null;
				
				TransitionState(StateId.Update);
			}
		}
		
		/// <summary> リザルトポップアップを閉じて解放に移行 </summary>
		private void  StatePopupToRelease()
		{
			int result = uiPopup.getResult();
			// Same polling as above, but closing leads to Release and the end of the popup.
			if(result != UIPopupWindow.RESULT_NONE){
				uiPopup.setDestroyImmediately();
				uiPopup = null;
				
				TransitionState(StateId.Release);
			}
		}
		
		private void  StatePopupForContentExit()
		{
			int result = uiPopup.getResult();
			if(result != UIPopupWindow.RESULT_NONE){
				uiPopup.setDestroyImmediately();
				uiPopup = null;
				
				// Only Yes sends the exit request; any other closing result releases without
				// contacting the server.
				if(result == UIPopupWindow.RESULT_YES){
					var contentId = groupFinderInfoList.GetContentId();
					fieldContext.sendBuffer.SendGroupFinderContentExit(contentId);
					TransitionState(StateId.Connection);
				}
				else{
					TransitionState(StateId.Release);
				}
			}
		}

		private void  StateTradeForContentExit()
		{
			UIFieldTrade.BUTTON_RESULT buttonResult = uiTrade.getResult();
			if(buttonResult != UIFieldTrade.BUTTON_RESULT.NONE){
				uiTrade.setDestroyImmediately();
				uiTrade = null;
				
				// OK sends the item use and waits in Connection.
				// OnRecvInventoryUpdateEventForItemUse then either shows a failure popup or sends
				// the content exit, whose reply reaches the content-exit receiver.
				if(buttonResult == UIFieldTrade.BUTTON_RESULT.OK){
					// The leader's id and the chosen item's uniqueId identify which inventory
					// entry to consume.
					fieldContext.sendBuffer.SendItemUseInventoryForDungeonExit(saveData.GetLeader().id, consumeDungeonExitItem.uniqueId);
					TransitionState(StateId.Connection);
				}
				else{
					TransitionState(StateId.Release);
				}
			}
		}
		
		private void  StateRelease()
		{
			// Waits for the confirm menu's animation, such as the close animation the receivers
			// start, before destroying anything.
			if(uiConfirmMenu != null && uiConfirmMenu.IsAnimation()){
				return;
			}
			
			Release();
			// Reaching None is what makes IsFinished return true and lets the caller read the
			// result.
			TransitionState(StateId.None);
		}
		
		private void  Release()
		{
			// Each object is checked for null, so Release can run from any state and more than
			// once.
			if(uiObserver != null){
				uiObserver.setDestroyImmediately();
				uiObserver = null;
			}
			
			if(uiConfirmMenu != null){
				uiConfirmMenu.Destroy();
				uiConfirmMenu = null;
			}
			
			if(uiPopup != null){
				uiPopup.setDestroyImmediately();
				uiPopup = null;
			}
			
			if(uiTrade != null){
				uiTrade.setDestroyImmediately();
				uiTrade = null;
			}
		}
		
		public virtual void  CalledChangedScreenSize()
		{
			// Layout is skipped while loading, initialising or releasing; every other state calls
			// LocateObjects.
			switch(stateId){
			case StateId.Load:
			case StateId.Init:
			case StateId.Release:
				break;
				
			default:
				LocateObjects();
				break;
			}
		}
		
		/// <summary> リモート監視状態で有効化・無効化された時の処理 </summary>
		public void  TotalizedEnableStatedChanged(bool enable)
		{
			// Applies the enable flag to the confirm menu through SetEnableControl and to the open
			// popup, if there is one.
			SetEnableControl(enable);
			if(uiPopup != null){
				uiPopup.setEnableControl(enable);
			}
		}

		/// <summary> オブジェクトを配置。 </summary>
		private void  LocateObjects()
		{
		}
		
		public void  SetEnableControl(bool enable)
		{
			if(uiConfirmMenu != null){
				uiConfirmMenu.SetEnableControl(enable);
			}
		}
		
		/// <summary> OKボタンが一つのポップアップを生成 </summary>
		private void  CreatePopupOk(string title, string message)
		{
			// The popup has a single button labelled with the common OK text, and alert back is
			// enabled before it is added to the UI manager.
			uiPopup = UIPopupWindow.createNewPopupWindowWithOK(title, message, messageResource.commonMessage.GetMessage(CommonMessage.OK));
			uiPopup.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(uiPopup);
		}
		
		/// <summary> No・Yesボタンのポップアップを生成 </summary>
		private void  CreatePopupNoYes(string title, string message)
		{
			// The first button carries the common CANCEL text, and Yes is the only result that
			// StatePopupForContentExit acts on.
			uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(title, message,
				messageResource.commonMessage.GetMessage(CommonMessage.CANCEL),
				messageResource.commonMessage.GetMessage(CommonMessage.YES));
			uiPopup.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(uiPopup);
		}

		private void  CreateResultPopup(GroupFinderMatchResult result)
		{
			const int RESULT_FAILED_TITLE = GroupFinderMenuMessage.RESULT_FAILED_TITLE;
			const int RESULT_FAILED_MESSAGE = GroupFinderMenuMessage.RESULT_FAILED_MESSAGE;
			
			// Starts from the generic failure texts, so any result not listed below, such as
			// Failure from the receivers, shows the generic title and message.
			var title = RESULT_FAILED_TITLE;
			var msgIx = RESULT_FAILED_MESSAGE;
			
			switch(result){
			case GroupFinderMatchResult.ShortfallOfJobLevel:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_SHORTFALL_OF_JOB_LEVEL;
				break;
				
			case GroupFinderMatchResult.NotClearQuest:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_NOT_CLEAR_REQUIRE_QUEST;
				break;
				
			case GroupFinderMatchResult.NotReceiveQuest:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_NOT_RECEIVE_REQUIRE_QUEST;
				break;
				
			case GroupFinderMatchResult.NotHaveCostItem:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_NOT_HAVE_COST_ITEM;
				break;
				
			case GroupFinderMatchResult.OutOfInnerInterval:
				// Unlike the other cases, this one also replaces the title rather than using the
				// entry-apply failure title.
				title = GroupFinderMenuMessage.RESULT_NEAR_QUEST_START_TITLE;
				msgIx = GroupFinderMenuMessage.RESULT_NEAR_QUEST_START_MESSEGE;
				break;
				
			case GroupFinderMatchResult.ForbidGroupFinderMap:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_FORBID_GROUP_FINDER_MAP;
				break;
				
			case GroupFinderMatchResult.IsBAN:
				title = GroupFinderMenuMessage.ENTRY_APPLY_FAILED;
				msgIx = GroupFinderMenuMessage.RESULT_IS_BAN;
				break;
			}

			CreatePopupOk(
				messageResource.groupFinderMenuMessage.GetMessage(title)
			,	messageResource.groupFinderMenuMessage.GetMessage(msgIx));
		}
		
		/// <summary> アイテム消費完了時の通信リザルト受信 </summary>
		public void  OnRecvInventoryUpdateEventForItemUse(InventoryUpdateEvent packet)
		{
			// On an error the item is forgotten and the failure popup leads to release. On success
			// the exit request is sent, the state stays in Connection, and the exit reply is
			// awaited there.
			if(packet.responseCode != InventoryUpdateEvent.RESPONSE_CODE.NO_ERROR){
				consumeDungeonExitItem = null;
				CreatePopupOk(
					messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_CONFIRM)
				,	messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.QUEST_EXIT_DONE_FAILED));
				
				TransitionState(StateId.PopupToRelease);
				return;
			}
			
			var contentId = groupFinderInfoList.GetContentId();
			fieldContext.sendBuffer.SendGroupFinderContentExit(contentId);
		}
		
		/// <summary> メンバー選出開始時のイベント受け取り </summary>
		private class GroupFinderEventReceiverForSelectionFixMember : IGroupFinderEventReceiver
		{
			/// <summary>
			/// The back-reference lets this nested class write the popup's private fields and call
			/// its private methods directly.
			/// </summary>
			private GroupFinderPopupMain groupFinderPopupMain;
			private GroupFinderInfoList groupFinderInfoList;
			private FieldContext fieldContext;
			private FieldMessageResource messageResource;
			
			public  GroupFinderEventReceiverForSelectionFixMember(
				GroupFinderPopupMain inGroupFinderPopupMain, GroupFinderInfoList inGroupFinderInfoList, FieldContext inFieldContext, FieldMessageResource inMessageResource)
			{
				groupFinderPopupMain = inGroupFinderPopupMain;
				groupFinderInfoList = inGroupFinderInfoList;
				fieldContext = inFieldContext;
				messageResource = inMessageResource;
			}
			
			/// <summary> イベント処理
			/// <para>受け取ったイベントが期待と異なる場合falseを返すこと</para>
			/// </summary>
			public bool  OnRecvGroupFinderEvent(GroupFinderEvent packet)
			{
				const GroupFinderOperationCode EntryCancel = GroupFinderOperationCode.EntryCancel;
				const GroupFinderOperationCode FixGroup = GroupFinderOperationCode.FixGroup;
				const GroupFinderOperationCode FixGroupCancel = GroupFinderOperationCode.FixGroupCancel;
				const GroupFinderOperationCode GroupStateInfo = GroupFinderOperationCode.GroupStateInfo;
				
				// Returning true means the event was consumed and the state was changed, which
				// makes StateUpdate stop for that frame; false leaves the state as it is.
				switch(packet.Operation){
				case EntryCancel:		return OnRecvGroupFinderEntryCancel(packet);
				case FixGroup:			return OnRecvGroupFinderFixEntry(packet);
				case FixGroupCancel:	return OnRecvGroupFinderFixCancel(packet);
				case GroupStateInfo:	return OnRecvGroupFinderStateInfo(packet);
				
				default:
					return false;
				}
			}

			private bool  OnRecvGroupFinderEntryCancel(GroupFinderEvent packet)
			{
				const GroupFinderMatchResult CancelOwn = GroupFinderMatchResult.CancelOwn;
				const GroupFinderMatchResult Failure = GroupFinderMatchResult.Failure;
				
				switch(packet.Result){
				default:
					return false;
				
				case CancelOwn:
					// The player's own entry cancel clears the entry, hides the field state
					// widget, confirms with a popup and closes the menu, reporting MatchingEnd.
					groupFinderInfoList.Clear();
					fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(false);
					groupFinderPopupMain.CreatePopupOk(
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_CANCEL_CONFIRM),
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_CANCEL_DONE));
					
					groupFinderPopupMain.uiConfirmMenu.StartCloseAnimation();
					groupFinderPopupMain.menuResult = GroupFinderPopupResult.MatchingEnd;
					groupFinderPopupMain.TransitionState(StateId.PopupToRelease);
					return true;
				
				case Failure:
					// A failed request shows the generic failure popup and returns to the attend
					// menu once the popup is closed.
					groupFinderPopupMain.CreateResultPopup(packet.Result);
					groupFinderPopupMain.uiConfirmMenu.SetStateWaigingFixGroup(false);
					groupFinderPopupMain.TransitionState(StateId.PopupToUpdate);
					return true;
				}
			}
			
			private bool  OnRecvGroupFinderFixEntry(GroupFinderEvent packet)
			{
				const GroupFinderMatchResult ChangeEnterField = GroupFinderMatchResult.ChangeEnterField;
				const GroupFinderMatchResult Failure = GroupFinderMatchResult.Failure;
				
				// Hidden for every FixGroup event, before the result is checked, including results
				// this handler does not consume.
				fieldContext.connectingIcon.Hide();
				
				switch(packet.Result){
				default:
					return false;
				
				// Entry accepted: the count and waiting display are refreshed, but false is
				// returned so the state stays in Connection until the GroupStateInfo
				// ChangeEnterField event arrives.
				case ChangeEnterField:
					groupFinderPopupMain.uiConfirmMenu.SetPlayerNum(groupFinderInfoList.GetPlayerNum());
					groupFinderPopupMain.uiConfirmMenu.SetStateWaigingFixGroup(true);
					return false;
				
				case Failure:
					groupFinderPopupMain.CreateResultPopup(packet.Result);
					groupFinderPopupMain.uiConfirmMenu.SetStateWaigingFixGroup(false);
					groupFinderPopupMain.TransitionState(StateId.PopupToUpdate);
					return true;
				}
			}
			
			private bool  OnRecvGroupFinderFixCancel(GroupFinderEvent packet)
			{
				const GroupFinderMatchResult CancelOwn = GroupFinderMatchResult.CancelOwn;
				const GroupFinderMatchResult Failure = GroupFinderMatchResult.Failure;
				
				fieldContext.connectingIcon.Hide();
				
				switch(packet.Result){
				default:
					return false;
				
				case CancelOwn:
					groupFinderInfoList.Clear();
					// Unlike an entry cancel, cancelling at the fix stage also calls
					// SetEntryApplyLimit after clearing the entry.
					groupFinderInfoList.SetEntryApplyLimit();
					fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(false);
					groupFinderPopupMain.CreatePopupOk(
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_FIX_CANCEL_CONFIRM),
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_FIX_CANCEL_DONE));
					
					groupFinderPopupMain.uiConfirmMenu.StartCloseAnimation();
					groupFinderPopupMain.menuResult = GroupFinderPopupResult.MatchingEnd;
					groupFinderPopupMain.TransitionState(StateId.PopupToRelease);
					return true;
				
				case Failure:
					groupFinderPopupMain.CreateResultPopup(packet.Result);
					groupFinderPopupMain.uiConfirmMenu.SetStateWaigingFixGroup(false);
					groupFinderPopupMain.TransitionState(StateId.PopupToUpdate);
					return true;
				}
			}

			private bool  OnRecvGroupFinderStateInfo(GroupFinderEvent packet)
			{
				const GroupFinderMatchResult AddMember = GroupFinderMatchResult.AddMember;
				const GroupFinderMatchResult CancelOther = GroupFinderMatchResult.CancelOther;
				const GroupFinderMatchResult ChangeEnterField = GroupFinderMatchResult.ChangeEnterField;
				
				switch(packet.Result){
				default:
					return false;
				
				// A new member only refreshes the stored info and the displayed count, and the
				// menu keeps waiting.
				case AddMember:
					groupFinderInfoList.SetContentInfo(packet.MstGroupFinderId, packet.State, packet.Member);
					groupFinderPopupMain.uiConfirmMenu.SetPlayerNum(groupFinderInfoList.GetPlayerNum());
					return false;
				
				case CancelOther:
					groupFinderInfoList.SetContentInfo(packet.MstGroupFinderId, packet.State, packet.Member);
					
					// If this player already sent a fix cancel, the event is not consumed, and the
					// own FixGroupCancel reply drives the flow instead.
					if(groupFinderPopupMain.sentFixCancel){
						return false;
					}
					// Another member cancelled: the field state widget is shown again with the new
					// count, and MatchingRetry tells the caller to keep matching.
					fieldContext.uiField.uiGroupFinderStateInfo.SetPlayerNum(groupFinderInfoList.GetPlayerNum());
					fieldContext.uiField.uiGroupFinderStateInfo.SetEnableControl(true);
					fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(true);
					groupFinderPopupMain.CreatePopupOk(
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_FIX_CANCEL_CONFIRM),
						groupFinderPopupMain.messageResource.groupFinderMenuMessage.GetMessage(GroupFinderMenuMessage.ENTRY_FIX_CANCEL_DONE_OTHER));
					groupFinderPopupMain.menuResult = GroupFinderPopupResult.MatchingRetry;
					groupFinderPopupMain.TransitionState(StateId.PopupToRelease);
					return true;
				
				// The group is entering the content, so the widget is hidden and the popup
				// releases without a popup, reporting ContentEnter.
				case ChangeEnterField:
					groupFinderInfoList.SetContentInfo(packet.MstGroupFinderId, packet.State, packet.Member);
					fieldContext.uiField.uiGroupFinderStateInfo.SetActiveEnabled(false);
					
					groupFinderPopupMain.menuResult = GroupFinderPopupResult.ContentEnter;
					groupFinderPopupMain.TransitionState(StateId.Release);
					return true;
				}
			}
		}
		
		/// <summary> コンテンツ終了時のイベント受け取り </summary>
		private class GroupFinderEventReceiverForContentExit : IGroupFinderEventReceiver
		{
			private GroupFinderPopupMain groupFinderPopupMain;
			private GroupFinderInfoList groupFinderInfoList;
			
			public  GroupFinderEventReceiverForContentExit(
				GroupFinderPopupMain inGroupFinderPopupMain, GroupFinderInfoList inGroupFinderInfoList)
			{
				groupFinderPopupMain = inGroupFinderPopupMain;
				groupFinderInfoList = inGroupFinderInfoList;
			}
			
			public bool  OnRecvGroupFinderEvent(GroupFinderEvent packet)
			{
				switch(packet.Operation){
				// Only the exit reply is handled; every other operation is left unconsumed.
				case GroupFinderOperationCode.ReplaceTemporarySavePosition:	return OnRecvGroupFinderContentExit(packet);
				
				default:
					return false;
				}
			}
			
			private bool  OnRecvGroupFinderContentExit(GroupFinderEvent packet)
			{
				const GroupFinderMatchResult ChangeEnterField = GroupFinderMatchResult.ChangeEnterField;
				const GroupFinderMatchResult Failure = GroupFinderMatchResult.Failure;
				
				switch(packet.Result){
				default:
					return false;
				
				// A successful exit clears the stored entry and reports ContentExit.
				case ChangeEnterField:
					groupFinderInfoList.Clear();
					groupFinderPopupMain.menuResult = GroupFinderPopupResult.ContentExit;
					groupFinderPopupMain.TransitionState(StateId.Release);
					return true;
				
				case Failure:
					// A failed exit releases without a popup and without setting menuResult.
					groupFinderPopupMain.TransitionState(StateId.Release);
					return true;
				}
			}
		}
	}
}
