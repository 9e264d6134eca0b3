/*
 * Runs one exchange of items and gold with another player as a state machine driven once per
 * frame. Start stores the services and enters Load, and each Update then moves the outer state
 * through Load, Init, Update and Release to Null, which IsFinished reports. SetClaiment chooses
 * the first step. While in Update, the sub-state handlers poll popups, the trade window and
 * NetworkControllerForDealing to move through request or answer, item choice, final confirmation
 * and the wait for the inventory update. Each SetSubState raises _stateInit so a handler runs its
 * one-time setup on its first frame only. The chosen items and gold build up in _tradeDataPacket
 * and _useItems, and the whole packet is sent again after every change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// 選択アイテムの情報や各画面UIなど、取引のすべてを実行するクラスです。
    /// </summary>
	public class TradeOPCMenuMain : UIControllableObserverListner, IScene
	{
		/// <summary>
		/// Registered with GameMain in Init so that UpdateAnimation runs in the post-update phase
		/// each frame, and removed again in Release.
		/// </summary>
		public class AnimationPostUpdateable : IPostUpdateable
		{
			private TradeOPCMenuMain _menuMain;

			public AnimationPostUpdateable(TradeOPCMenuMain menuMain)
			{
				this._menuMain = menuMain;
			}

			public void PostUpdate()
			{
				this._menuMain.UpdateAnimation();
			}
		}

		/// <summary>
		/// Outer lifecycle; Null is the enum default before Start and also the end state that
		/// IsFinished tests for.
		/// </summary>
		private enum StateId
		{
			Null,

			Load,

			Init,

			Update,

			Release,
		}

		/// <summary>
		/// Trade steps used while the outer state is Update; StateUpdate sends each one to its
		/// handler, and WaitingResponseFormOpc and WaitingOpcFinalConfirm share
		/// UpdateWaitingGetStateFromserver.
		/// </summary>
		private enum SubStateId
		{
			None,

			DealingStartAsClaimant,

			InputResponse,

			SelectingTradeItem,

			SelectingFinalConfirmButton,

			WaitingClosePopupThenFinish,

			WaitingNextDealingState,

			WaitingResponseFormOpc,

			WaitingOpcSelectingItemFinished,

			WaitingOpcFinalConfirm,

			WaitingItemSendReceiveConnection,

			Finish,

			Finished
		}

		private UIControllableObserver _uiObserver;

        private TradeOPCMenuMain.AnimationPostUpdateable _animation;

        private TradeOPCMenuMain.StateId _state;

        private TradeOPCMenuMain.SubStateId _subState;

        private UICanvas _uiCanvas;

        private FieldMessageResource _message;

        private NetworkControllerForDealing _netDealing;

        private FieldContext _fieldContext;

        private MasterDatas _masterDatas;

        private GameConfigData _gameConfigData;

        private SaveData _saveData;

        private UserData _userData;

        private LegacyUICreator _uiCreator;

        private LegacyUITradeItemList _uiItemList;

        private LegacyUISortFilterItem _uiFilterPopup;

        private LegacyUISortFilterItem _uiSortPopup;

        /// <summary>
        /// Set by SetOPC; used in the start request, in the block-list check and in the contact
        /// entry.
        /// </summary>
        private int _otherPlayerId;

        private string _otherPlayerName;

        /// <summary>
        /// Raised by every SetSubState, even when the sub-state is set to its current value, and
        /// cleared by the handler on its first pass, so each entry into a step runs its setup once.
        /// </summary>
        private bool _stateInit;

		/// <summary>
		/// The one modal popup slot: CheckAndClosePopupWindow destroys the current popup before a
		/// new one is stored. Handlers poll getResult, where -1 means not answered yet.
		/// </summary>
		private UIPopupWindow _popupWindow;

		private UIFieldTradeOPCWindow _uiTradeWindow;

		/// <summary>
		/// Number-entry popup for the amount of a stacked item or of gold; while it exists,
		/// UpdateSelectingTradeItem polls it and ignores every other control.
		/// </summary>
		private UIPopupWindow _uiPopupSelectingMoneyWindow;

		/// <summary>
		/// This side's offer: a gold amount and an array of item entries. CreateTradeWindow
		/// replaces it with a fresh packet, and after each change it is sent whole with
		/// SendDealingItemChoice.
		/// </summary>
		private TradePacketParameter _tradeDataPacket;

		/// <summary>
		/// True when this side sent the start request; it decides where item selection leads and
		/// which server state the waiting step acts on.
		/// </summary>
		private bool isClaiment;

		/// <summary>
		/// Raised by OnRecvInventoryUpdateEventForDealing and consumed and cleared by
		/// UpdateWaitingItemSendReceiveConnection.
		/// </summary>
		private bool inventoryRecv;

		/// <summary>
		/// One record per added choice, with uniqueId -1 standing for gold; DeSelectionItem
		/// searches it by that id.
		/// </summary>
		private List<UniqueItemData> _useItems = new List<UniqueItemData>();

		/// <summary>
		/// The list entry that the next amount applies to; AddSelectedItemToSendList reads its type
		/// and unique data.
		/// </summary>
		private UIItemListData _selectedItemListData;
        
		public TradeOPCMenuMain()
		{
		}

		/// <summary>
		/// Only stores references and enters Load, where SetState calls Load at once; nothing is
		/// built until Update runs Init. The gameconfigData argument is the one kept in
		/// _gameConfigData.
		/// </summary>
		public void Start(NetworkControllerForDealing netDealing, FieldContext fieldContext, MasterDatas masterDatas, GameConfigData gameconfigData, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_uiCanvas = UICanvasManager.getInstance().getCanvas(14);
			this._fieldContext = fieldContext;
			this._masterDatas = masterDatas;
			this._gameConfigData = gameconfigData;
			this._saveData = saveData;
			this._userData = userData;
			this._uiCreator = uiCreator;
			this._message = fieldContext.messageResource;
			this._netDealing = netDealing;
			this.SetState(TradeOPCMenuMain.StateId.Load);
		}

		/// <summary>
		/// The initiator shows a waiting popup and sends a start request, and the other side is
		/// asked yes or no. UpdateWaitingClosePopupThenFinish also calls this with false to restart
		/// as the answering side.
		/// </summary>
		public void SetClaiment(bool flag)
		{
			this.isClaiment = flag;
			if (this.isClaiment)
			{
				SetSubState(TradeOPCMenuMain.SubStateId.DealingStartAsClaimant);
			}
			else
			{
				this.SetSubState(TradeOPCMenuMain.SubStateId.InputResponse);
			}
		}

		public void SetOPC(int _OPCID, string OPCName)
		{
			this._otherPlayerId = _OPCID;
			this._otherPlayerName = OPCName;
		}

		public void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Called each frame; Null matches no case, so calls after the session has ended do
		/// nothing.
		/// </summary>
		public void Update()
		{
			switch (this._state)
			{
			case TradeOPCMenuMain.StateId.Load:
				this.StateLoad();
				break;
			case TradeOPCMenuMain.StateId.Init:
				this.StateInit();
				break;
			case TradeOPCMenuMain.StateId.Update:
				this.StateUpdate();
				break;
			case TradeOPCMenuMain.StateId.Release:
				this.StateRelease();
				break;
			}
		}

		public void UpdateAnimation()
		{
		}

		public bool IsFinished()
		{
			return this._state == TradeOPCMenuMain.StateId.Null;
		}

		/// <summary>
		/// Load is the only state with an entry action; the other states take effect when Update
		/// next dispatches.
		/// </summary>
		private void SetState(TradeOPCMenuMain.StateId state)
		{
			this._state = state;
			TradeOPCMenuMain.StateId state2 = this._state;
			if (state2 == TradeOPCMenuMain.StateId.Load)
			{
				this.Load();
			}
		}

		/// <summary>
		/// The handler does not run here; it first runs on the next StateUpdate pass.
		/// </summary>
		private void SetSubState(TradeOPCMenuMain.SubStateId state)
		{
			this._subState = state;
			this._stateInit = true;
		}

		private void Load()
		{
		}

		/// <summary>
		/// Sets up the observer, the post-update hook and the item list with its click, sort and
		/// filter callbacks. The list must exist before LocateObjects, which positions it.
		/// </summary>
		private void Init()
		{
			this._animation = new TradeOPCMenuMain.AnimationPostUpdateable(this);
			GameMain.Instance.AddPostUpdatable(this._animation);
			this._uiObserver = new UIControllableObserver(_uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(this._uiObserver);
			this._uiItemList = new LegacyUITradeItemList(this._uiCanvas, this._message, this._masterDatas, this._userData.inventory, this._uiCreator);
			this._uiItemList.pointerUpCallBack = new LegacyUITradeItemList.OnPointerUpCallBack(this.OnPointerUpItemList);
			this._uiItemList.pointerUpSortButtonCallBack = new LegacyUITradeItemList.OnPointerUpSortButtonCallBack(this.OnPointerUpSortButton);
			this._uiItemList.pointerUpFilterButtonCallBack = new LegacyUITradeItemList.OnPointerUpSortButtonCallBack(this.OnPointerUpFilterButton);
			// LocateObjects uses this size to place the list's center, so the size must be set
			// before the first layout.
			this._uiItemList.SetSize(552f, 636f);
			this.SetState(TradeOPCMenuMain.StateId.Update);
			this.LocateObjects();
		}

		/// <summary>
		/// Each UI piece is destroyed and its field is set to null, and the null checks let this
		/// run again safely when Destroy follows StateRelease.
		/// </summary>
		private void Release()
		{
            GameMain.Instance.RemovePostUpdatable(this._animation);
			if (this._uiObserver != null)
			{
				this._uiObserver.setDestroyImmediately();
				this._uiObserver = null;
			}
			if (this._uiItemList != null)
			{
				this._uiItemList.Destroy();
				this._uiItemList = null;
			}
			if (this._uiTradeWindow != null)
			{
				this._uiTradeWindow.setDestroyImmediately();
				this._uiTradeWindow = null;
			}
			if (this._popupWindow != null)
			{
				this._popupWindow.setDestroyImmediately();
				this._popupWindow = null;
			}
			if (this._uiPopupSelectingMoneyWindow != null)
			{
				this._uiPopupSelectingMoneyWindow.setDestroyImmediately();
				this._uiPopupSelectingMoneyWindow = null;
			}
			if (this._uiFilterPopup != null)
			{
				this._uiFilterPopup.Destroy();
				this._uiFilterPopup = null;
			}
			if (this._uiSortPopup != null)
			{
				this._uiSortPopup.Destroy();
				this._uiSortPopup = null;
			}
		}

		private void StateLoad()
		{
			this.SetState(TradeOPCMenuMain.StateId.Init);
		}

		private void StateInit()
		{
			this.Init();
		}

		/// <summary>
		/// Decision applies the filter and rebuilds the list, and any other button restores the
		/// previous choice. Either way the popup closes and the main controls are turned back on.
		/// The popup's own Update still runs every frame.
		/// </summary>
		private void UpdateFilterPopup()
		{
			LegacyUIPopupWindow.PushedButtonType pushedButtonType = this._uiFilterPopup.GetPushedButtonType();
			if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None)
			{
				if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision)
				{
					SortFilterTypeData[] filterData = this._uiFilterPopup.GetFilterData();
					this._uiItemList.SetFilterList(filterData);
					this._uiItemList.UpdateItemList(this._saveData);
				}
				else
				{
					this._uiFilterPopup.RestoreSelectedIndex();
				}
				this._uiFilterPopup.Close();
				this.SetEnabled(true);
			}
			this._uiFilterPopup.Update();
		}

		private void UpdateSortPopup()
		{
			LegacyUIPopupWindow.PushedButtonType pushedButtonType = this._uiSortPopup.GetPushedButtonType();
			if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None)
			{
				if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision)
				{
					// The selected type comes back as the tag that OnPointerUpSortButton seeded
					// from the list's current sort type, so it casts back to ItemSortType.
					ItemSortType sortType = (ItemSortType)this._uiSortPopup.GetSelectedType();
					this._uiItemList.SetSortType(sortType);
					this._uiItemList.UpdateItemList(this._saveData);
				}
				else
				{
					this._uiSortPopup.RestoreSelectedIndex();
				}
				this._uiSortPopup.Close();
				this.SetEnabled(true);
			}
			this._uiSortPopup.Update();
		}

		/// <summary>
		/// Before dispatch, a network error or a cancel state from the server overrides the current
		/// step. This check is skipped while WaitingClosePopupThenFinish is showing its popup, so
		/// that popup is not replaced.
		/// </summary>
		private void StateUpdate()
		{
			bool flag = false;
			if (this._subState != TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish)
			{
				if (this._netDealing.getErrorFlag())
				{
					// Picks a message id from the response and uses 2012 when neither listed case
					// matches.
					int num = 2012;
					switch (this._netDealing.getDealingResponse())
					{
					case DealingResponse.DifferentTradeIsInProgress:
						num = 2003;
						break;
					case DealingResponse.PartnerIsNotExisting:
						num = 2004;
						break;
					}
					this.CheckAndClosePopupWindow();
					this._popupWindow = UIPopupWindow.createNewPopupWindowWithOK(this._message.fieldMessage.GetMessage(1622), this._message.tradeMenuMessage.GetMessage(num), this._message.commonMessage.GetMessage(101));
					UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
					// Only the error path sends a cancel; in the cancel path the server already
					// reported one.
					this._netDealing.SendCancel();
					this._fieldContext.connectingIcon.Hide();
					this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish);
				}
				else if (this._netDealing.checkNewStateComesFromServer() && this._netDealing.getNewState() == DealingState.Cancel)
				{
					int num2 = 2001;
					switch (this._netDealing.getCancelResponse())
					{
					case DealingCancelResponse.CancelRequest:
						num2 = 2001;
						break;
					case DealingCancelResponse.MyTradeIsInProgress:
						num2 = 2002;
						break;
					case DealingCancelResponse.PartnerTradeIsInProgress:
						num2 = 2003;
						break;
					case DealingCancelResponse.PartnerIsNotExisting:
						num2 = 2004;
						break;
					case DealingCancelResponse.FailedToCommunicate:
						num2 = 2005;
						break;
					case DealingCancelResponse.DontHaveItem:
						num2 = 2006;
						break;
					case DealingCancelResponse.BagIsFull:
						num2 = 2007;
						break;
					case DealingCancelResponse.DontHaveGold:
						num2 = 2008;
						break;
					case DealingCancelResponse.DontHaveKariGold:
						num2 = 2009;
						break;
					case DealingCancelResponse.GoldIsFull:
						num2 = 2010;
						break;
					case DealingCancelResponse.KariGoldIsFull:
						num2 = 2011;
						break;
					}
					this.CheckAndClosePopupWindow();
					this._popupWindow = UIPopupWindow.createNewPopupWindowWithOK(this._message.fieldMessage.GetMessage(1606), this._message.tradeMenuMessage.GetMessage(num2), this._message.commonMessage.GetMessage(101));
					UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
					this._fieldContext.connectingIcon.Hide();
					this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish);
					// Skips dispatch for this frame. The error path leaves flag false, so
					// UpdateWaitingClosePopupThenFinish first runs in that same frame.
					flag = true;
				}
			}
			if (!flag)
			{
				switch (this._subState)
				{
				case TradeOPCMenuMain.SubStateId.DealingStartAsClaimant:
					this.UpdateDealingStartAsClaiment();
					break;
				case TradeOPCMenuMain.SubStateId.InputResponse:
					this.UpdateInputResponse();
					break;
				case TradeOPCMenuMain.SubStateId.SelectingTradeItem:
					this.UpdateSelectingTradeItem();
					break;
				case TradeOPCMenuMain.SubStateId.SelectingFinalConfirmButton:
					this.UpdateSelectingFinalConfirmButton();
					break;
				case TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish:
					this.UpdateWaitingClosePopupThenFinish();
					break;
				case TradeOPCMenuMain.SubStateId.WaitingResponseFormOpc:
				case TradeOPCMenuMain.SubStateId.WaitingOpcFinalConfirm:
					this.UpdateWaitingGetStateFromserver();
					break;
				case TradeOPCMenuMain.SubStateId.WaitingOpcSelectingItemFinished:
					this.UpdateWaitingOPCSelectingItemFinished();
					break;
				case TradeOPCMenuMain.SubStateId.WaitingItemSendReceiveConnection:
					this.UpdateWaitingItemSendReceiveConnection();
					break;
				case TradeOPCMenuMain.SubStateId.Finish:
					this.UpdateFinish();
					break;
				case TradeOPCMenuMain.SubStateId.Finished:
					this.SetState(TradeOPCMenuMain.StateId.Release);
					break;
				}
			}
			// The list is updated every frame whatever the step, which keeps its open and close
			// animations running.
			this._uiItemList.Update();
		}

		/// <summary>
		/// Waits until the list's close animation ends before destroying anything; setting Null
		/// then makes IsFinished true.
		/// </summary>
		private void StateRelease()
		{
			if (this._uiItemList.IsAnimation())
			{
				return;
			}
			this.Release();
			this.SetState(TradeOPCMenuMain.StateId.Null);
		}

		/// <summary>
		/// Also passes the flag to the sort and filter popups, which SetEnabled does not touch.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			this.SetEnabled(enable);
			if (this._uiSortPopup != null)
			{
				this._uiSortPopup.SetEnableControl(enable);
			}
			if (this._uiFilterPopup != null)
			{
				this._uiFilterPopup.SetEnableControl(enable);
			}
		}

		/// <summary>
		/// Called with false when a sort or filter popup opens and with true when it closes, so
		/// only the popup takes input meanwhile.
		/// </summary>
		public void SetEnabled(bool enable)
		{
			this._uiItemList.SetEnableControl(enable);
			if (this._uiTradeWindow != null)
			{
				this._uiTradeWindow.setEnableControlWithChildren(enable);
			}
		}

		/// <summary>
		/// Skips Load and Init, when the list does not exist yet, and Release, when it is being
		/// torn down.
		/// </summary>
		public void CalledChangedScreenSize()
		{
			TradeOPCMenuMain.StateId state = this._state;
			if (state != TradeOPCMenuMain.StateId.Load && state != TradeOPCMenuMain.StateId.Init)
			{
				if (state != TradeOPCMenuMain.StateId.Release)
				{
					this.LocateObjects();
				}
			}
		}

		private void LocateObjects()
		{
			// Canvas coordinates have their origin at the center. With a width of 1280 and a
			// height of 720, x = -640 and y = -360, so the 552 by 636 list is centered at (-364,
			// -44).
			int x = -this._uiCanvas.getCoords().getWidth() / 2;
			int y = -this._uiCanvas.getCoords().getHeight() / 2;
			this._uiItemList.SetPosition(x + _uiItemList.GetSize().x / 2f, y + _uiItemList.GetSize().y / 2f - 2f);
			if (this._uiTradeWindow != null)
			{
				// In landscape the window sits 50 units inside the right edge and is centered
				// vertically; otherwise it is centered horizontally, 350 from the top.
				if (UIGlobal.uiScreen.getLandScapeFlag())
				{
					int rightX = UIGlobal.uiScreen.getRightX();
					int centerY = UIGlobal.uiScreen.getCenterY();
					this._uiTradeWindow.setPosition(rightX - this._uiTradeWindow.getWidth() / 2 - 50, centerY);
				}
				else
				{
					int centerX = UIGlobal.uiScreen.getCenterX();
					int topY = UIGlobal.uiScreen.getTopY();
					this._uiTradeWindow.setPosition(centerX, topY + 350);
				}
			}
		}

		private void UpdateItemList()
		{
			this._uiItemList.UpdateItemList(this._saveData);
			this._uiItemList.StartOpenAnimation();
		}

		/// <summary>
		/// Clicks count only while items are being chosen: Select starts adding the entry and
		/// Remove takes it out of the offer.
		/// </summary>
		private void OnPointerUpItemList(LegacyUIItemButton.ButtonType buttonType, UIItemListData itemData)
		{
			TradeOPCMenuMain.SubStateId subState = this._subState;
			if (subState == TradeOPCMenuMain.SubStateId.SelectingTradeItem)
			{
				if (buttonType == LegacyUIItemButton.ButtonType.Select)
				{
					this.SelectItem(itemData);
				}
				else if (buttonType == LegacyUIItemButton.ButtonType.Remove)
				{
					this.DeSelectionItem(itemData);
				}
			}
		}

		/// <summary>
		/// The popup is created on first use, seeded from the list's current filters and reused
		/// later; the main controls are turned off until UpdateFilterPopup closes it.
		/// </summary>
		private void OnPointerUpFilterButton()
		{
			if (this._subState != TradeOPCMenuMain.SubStateId.SelectingTradeItem)
			{
				return;
			}
			if (this._uiFilterPopup == null)
			{
				this._uiFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(26), this._message, this._uiCreator);
				this._uiFilterPopup.CreateItemFilterText();
				this._uiFilterPopup.SetFilterData(this._uiItemList.GetFilterList());
			}
			this._uiFilterPopup.Open();
			this.SetEnabled(false);
		}

		/// <summary>
		/// Same pattern as the filter button, with the popup seeded with the list's current sort
		/// type as a tag.
		/// </summary>
		private void OnPointerUpSortButton()
		{
			if (this._subState != TradeOPCMenuMain.SubStateId.SelectingTradeItem)
			{
				return;
			}
			if (this._uiSortPopup == null)
			{
				this._uiSortPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(26), this._message, this._uiCreator);
				this._uiSortPopup.CreateItemSortText();
				this._uiSortPopup.SetSelectedIndexByTag((int)this._uiItemList.GetSortType());
			}
			this._uiSortPopup.Open();
			this.SetEnabled(false);
		}

		/// <summary>
		/// Turns off input and starts the close animation before Release, because StateRelease
		/// waits for that animation.
		/// </summary>
		private void BackRootMenu()
		{
			this._uiObserver.setEnableControl(false);
			this._uiItemList.StartCloseAnimation();
			this.SetState(TradeOPCMenuMain.StateId.Release);
		}

		/// <summary>
		/// Setup only: it shows a cancel-only waiting popup with the partner's name filled in,
		/// sends the start request and moves on. The next step keeps this popup and polls it for a
		/// cancel.
		/// </summary>
		private void UpdateDealingStartAsClaiment()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this.CheckAndClosePopupWindow();
				this._popupWindow = UIPopupWindow.createNewPopupWindowWithCancel(this._message.fieldMessage.GetMessage(1602), TextUtil.Replace(this._message.fieldMessage.GetMessage(1603), this._otherPlayerName), this._message.commonMessage.GetMessage(105));
				UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
				this._fieldContext.sendBuffer.SendDealingStart(this._otherPlayerId);
				SetSubState(TradeOPCMenuMain.SubStateId.WaitingResponseFormOpc);
			}
		}

		/// <summary>
		/// Maps a new server state to the next step: ItemChoice to item selection, ExecuteButton to
		/// final confirmation and Completion to the wait for the inventory update. Other states are
		/// ignored. With no new state it polls the cancel-only popup that the previous step left
		/// open.
		/// </summary>
		private void UpdateWaitingGetStateFromserver()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this._fieldContext.connectingIcon.Show();
			}
			if (this._netDealing.checkNewStateComesFromServer())
			{
				DealingState newState = this._netDealing.getNewState();
				TradeOPCMenuMain.SubStateId subStateId = TradeOPCMenuMain.SubStateId.None;
				switch (newState)
				{
				case DealingState.ItemChoice:
					subStateId = TradeOPCMenuMain.SubStateId.SelectingTradeItem;
					break;
				case DealingState.ExecuteButton:
					subStateId = TradeOPCMenuMain.SubStateId.SelectingFinalConfirmButton;
					break;
				case DealingState.Completion:
					subStateId = TradeOPCMenuMain.SubStateId.WaitingItemSendReceiveConnection;
					// A contact-history entry is added only when the config's version check
					// against 9102 passes and the partner is not on the block list.
					if (this._gameConfigData.IsNetworkVersionLater(9102))
					{
						if (!(this._userData.blockList.IsContains(this._otherPlayerId)))
						{
							this._saveData.contactListData.AddContact(this._otherPlayerId, this._otherPlayerName, ContactListDataElement.ContactType.KomayaTradeHistory, this._fieldContext.serverDateTime);
						}
					}
					break;
				}
				if (subStateId != TradeOPCMenuMain.SubStateId.None)
				{
					this._fieldContext.connectingIcon.Hide();
					this.CheckAndClosePopupWindow();
					this.SetSubState(subStateId);
				}
			}
			else
			{
				// Result 0 is the cancel button; it replaces the waiting popup with the cancelled
				// notice and tells the server.
				int result = this._popupWindow.getResult();
				if (result == 0)
				{
					this.CreateCancelledPopup();
					this._netDealing.SendCancel();
					this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish);
					return;
				}
			}
		}

		/// <summary>
		/// Asks the answering side yes or no and closes the list if it is showing. 1 accepts and
		/// waits for the partner's choice, 0 declines and finishes, and -1 keeps waiting.
		/// </summary>
		private void UpdateInputResponse()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this.CheckAndClosePopupWindow();
				this._popupWindow = UIPopupWindow.createNewPopupWindowWithNoYes(this._message.fieldMessage.GetMessage(1604), TextUtil.Replace(this._message.fieldMessage.GetMessage(1605), this._otherPlayerName), this._message.commonMessage.GetMessage(103), this._message.commonMessage.GetMessage(102));
				UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
				if (this._uiItemList.IsActive())
				{
					this._uiItemList.StartCloseAnimation();
				}
			}
			int num = this._popupWindow.getResult();
			if (num != -1)
			{
				this.CheckAndClosePopupWindow();
				if (num == 1)
				{
					this._netDealing.SendDealingProgress(true);
					this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingOpcSelectingItemFinished);
				}
				else
				{
					if (num == 0)
					{
						this._netDealing.SendCancel();
						this.SetSubState(TradeOPCMenuMain.SubStateId.Finish);
					}
				}
			}
		}

		/// <summary>
		/// On entry it rebuilds and opens the list and makes the trade window, which also resets
		/// the offer to an empty packet. Each frame serves one control in this priority: amount
		/// popup, confirmation popup, filter, sort, then the window buttons. YES closes the list
		/// and reports the choice as done. The initiator then waits for the partner, and the other
		/// side goes straight to final confirmation.
		/// </summary>
		private void UpdateSelectingTradeItem()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this.UpdateItemList();
				this.CreateTradeWindow();
				this._uiTradeWindow.setTitle(this._message.fieldMessage.GetMessage(1610));
				this._uiTradeWindow.setDoneOrCancelMode();
			}
			if (this._uiPopupSelectingMoneyWindow != null)
			{
				// -1 means still open. The popup is destroyed on any answer, but only 1 (OK) adds
				// the amount entered, e.g. 3 of a stack of 5.
				int inputNumberResult = this._uiPopupSelectingMoneyWindow.getInputNumberResult();
				if (inputNumberResult != -1)
				{
					int inputedNumber = this._uiPopupSelectingMoneyWindow.getInputedNumber();
					this._uiPopupSelectingMoneyWindow.setDestroyImmediately();
					this._uiPopupSelectingMoneyWindow = null;
					if (inputNumberResult == 1)
					{
						this.AddSelectedItemToSendList(inputedNumber);
					}
				}
			}
			else if (this._popupWindow != null)
			{
				this.UpdateCinfirmCancelPopup();
			}
			else if (this._uiFilterPopup != null && this._uiFilterPopup.IsActive())
			{
				this.UpdateFilterPopup();
			}
			else if (this._uiSortPopup != null && this._uiSortPopup.IsActive())
			{
				this.UpdateSortPopup();
			}
			else
			{
				UIFieldTradeOPCWindow.BUTTON_RESULT result = this._uiTradeWindow.getResult();
				if (result != UIFieldTradeOPCWindow.BUTTON_RESULT.NONE)
				{
					if (result == UIFieldTradeOPCWindow.BUTTON_RESULT.YES)
					{
						this._uiItemList.StartCloseAnimation();
						this._netDealing.SendDealingProgress(false);
						if (this.isClaiment)
						{
							this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingOpcSelectingItemFinished);
						}
						else
						{
							this.SetSubState(TradeOPCMenuMain.SubStateId.SelectingFinalConfirmButton);
						}
					}
					else if (result == UIFieldTradeOPCWindow.BUTTON_RESULT.NO)
					{
						this.CreateConfirmCancelPopup();
					}
				}
			}
		}

		/// <summary>
		/// Reuses an existing trade window in cancel-only mode and draws the partner's items each
		/// frame. Any button opens the cancel confirmation. The initiator moves on at ExecuteButton
		/// and the other side at ItemChoice.
		/// </summary>
		private void UpdateWaitingOPCSelectingItemFinished()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this.CreateTradeWindow();
				this._uiTradeWindow.setTitle(this._message.fieldMessage.GetMessage(1611));
				this._uiTradeWindow.setCancelOnlyMode();
			}
			this.CheckOPCItemAndShowInTradeWindow();
			if (this._popupWindow != null)
			{
				this.UpdateCinfirmCancelPopup();
			}
			else if (this._uiTradeWindow.getResult() != UIFieldTradeOPCWindow.BUTTON_RESULT.NONE)
			{
				this.CreateConfirmCancelPopup();
			}
			else if (this._netDealing.checkNewStateComesFromServer())
			{
				DealingState newState = this._netDealing.getNewState();
				if (this.isClaiment)
				{
					if (newState == DealingState.ExecuteButton)
					{
						this.SetSubState(TradeOPCMenuMain.SubStateId.SelectingFinalConfirmButton);
					}
				}
				else if (newState == DealingState.ItemChoice)
				{
					this.SetSubState(TradeOPCMenuMain.SubStateId.SelectingTradeItem);
				}
			}
		}

		/// <summary>
		/// Relabels button 0 of the window made in an earlier step, so _uiTradeWindow must already
		/// exist. YES reports the choice and opens a cancel-only waiting popup, which
		/// UpdateWaitingGetStateFromserver polls until Completion arrives.
		/// </summary>
		private void UpdateSelectingFinalConfirmButton()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this._uiTradeWindow.setTitle(this._message.fieldMessage.GetMessage(1614));
				this._uiTradeWindow.getButton(0).setText(this._message.fieldMessage.GetMessage(1615));
				this._uiTradeWindow.setDoneOrCancelMode();
			}
			if (this._popupWindow != null)
			{
				this.UpdateCinfirmCancelPopup();
			}
			else
			{
				UIFieldTradeOPCWindow.BUTTON_RESULT result = this._uiTradeWindow.getResult();
				if (result != UIFieldTradeOPCWindow.BUTTON_RESULT.NONE)
				{
					if (result == UIFieldTradeOPCWindow.BUTTON_RESULT.YES)
					{
						this._netDealing.SendDealingProgress(false);
						this.CheckAndClosePopupWindow();
						this._popupWindow = UIPopupWindow.createNewPopupWindowWithCancel(this._message.fieldMessage.GetMessage(1616), this._message.fieldMessage.GetMessage(1617), this._message.commonMessage.GetMessage(105));
						UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
						this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingOpcFinalConfirm);
					}
					else if (result == UIFieldTradeOPCWindow.BUTTON_RESULT.NO)
					{
						this.CreateConfirmCancelPopup();
					}
				}
			}
		}

		/// <summary>
		/// If the inventory update came before this step, the waiting popup is skipped and the
		/// result popup appears in the same frame.
		/// </summary>
		private void UpdateWaitingItemSendReceiveConnection()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				if (!this.inventoryRecv)
				{
					this.CheckAndClosePopupWindow();
					this._popupWindow = UIPopupWindow.createNewPopupWindowWithTitle(this._message.fieldMessage.GetMessage(1618), this._message.fieldMessage.GetMessage(1619));
					UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
					this._fieldContext.connectingIcon.Show();
				}
			}
			if (this.inventoryRecv)
			{
				this._fieldContext.connectingIcon.Hide();
				this.CheckAndClosePopupWindow();
				this.inventoryRecv = false;
				this._popupWindow = UIPopupWindow.createNewPopupWindowWithOK(this._message.fieldMessage.GetMessage(1620), this._message.fieldMessage.GetMessage(1621), this._message.commonMessage.GetMessage(101));
				UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
				this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish);
			}
		}

		/// <summary>
		/// Every path into this step stores a popup first, so _popupWindow is set here. If the
		/// server reports ApprovalButton before it is answered, the window and selection are
		/// cleared and the trade restarts on the answering side. Otherwise any answer ends the
		/// session.
		/// </summary>
		private void UpdateWaitingClosePopupThenFinish()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
			}
			if (this._netDealing.checkNewStateComesFromServer() && this._netDealing.getNewState() == DealingState.ApprovalButton)
			{
				if (this._uiTradeWindow != null)
				{
					this._uiTradeWindow.setDestroyImmediately();
					this._uiTradeWindow = null;
				}
				this._uiItemList.ClearIndex();
				this.CheckAndClosePopupWindow();
				this.SetClaiment(false);
			}
			else if (this._popupWindow.getResult() != -1)
			{
				this.CheckAndClosePopupWindow();
				this._fieldContext.connectingIcon.Hide();
				this.SetSubState(TradeOPCMenuMain.SubStateId.Finished);
			}
		}

		/// <summary>
		/// Reached after the answering side declines; Finished makes StateUpdate switch to Release
		/// on the next frame.
		/// </summary>
		private void UpdateFinish()
		{
			if (this._stateInit)
			{
				this._stateInit = false;
				this._fieldContext.connectingIcon.Hide();
				this.SetSubState(TradeOPCMenuMain.SubStateId.Finished);
			}
		}

		/// <summary>
		/// For an item, a stackable entry with more than one opens a number popup limited to 1
		/// through the stack size, e.g. 1 to 5 for a stack of 5. Any other item adds its whole
		/// stack at once. For gold the limit is 1 to the gold held. The selection is stored only if
		/// no amount popup was open when the click came.
		/// </summary>
		private void SelectItem(UIItemListData itemData)
		{
			bool amountPopupOpen = this._uiPopupSelectingMoneyWindow != null;
			if (itemData.dataType == UIItemListData.DataType.Item)
			{
				if (this._uiPopupSelectingMoneyWindow == null)
				{
					SoundManager.PlaySE(1004);
					int itemStack = itemData.itemStack;
					if (itemData.masterData.IsStack() && itemStack > 1)
					{
						string tagData = string.Empty;
						int numberOfTimesMessageId = 1629;
						int label2MessageId = 1630;
						this._uiPopupSelectingMoneyWindow = UIPopupWindow.createNewPopupWindowForInputNumber(UICanvasManager.getInstance().getCanvas(19), this._message.fieldMessage.GetMessage(numberOfTimesMessageId), this._message.fieldMessage.GetMessage(label2MessageId), this._message.commonMessage.GetMessage(105), this._message.commonMessage.GetMessage(104));
						this._uiPopupSelectingMoneyWindow.setInputedNumberLimit(1, itemStack);
						this._uiPopupSelectingMoneyWindow.getUIInputNumber().setTexts(string.Empty, tagData);
						this._uiPopupSelectingMoneyWindow.setInputedNumber(1);
						UIGlobal.uiManager.instantiateAndAdd(this._uiPopupSelectingMoneyWindow);
					}
					else
					{
						this._selectedItemListData = itemData;
						this.AddSelectedItemToSendList(itemStack);
						return;
					}
				}
			}
			else if (itemData.dataType == UIItemListData.DataType.Money)
			{
				int money = this._userData.inventory.gold.money;
				string tagData = this._message.fieldMessage.GetMessage(1631);
				int timeMessageId = 1627;
				int label2MessageId = 1628;
				if (this._uiPopupSelectingMoneyWindow == null)
				{
					this._uiPopupSelectingMoneyWindow = UIPopupWindow.createNewPopupWindowForInputNumber(UICanvasManager.getInstance().getCanvas(19), this._message.fieldMessage.GetMessage(timeMessageId), this._message.fieldMessage.GetMessage(label2MessageId), this._message.commonMessage.GetMessage(105), this._message.commonMessage.GetMessage(104));
					this._uiPopupSelectingMoneyWindow.setInputedNumberLimit(1, money);
					this._uiPopupSelectingMoneyWindow.getUIInputNumber().setTexts(string.Empty, tagData);
					this._uiPopupSelectingMoneyWindow.setInputedNumber(1);
					UIGlobal.uiManager.instantiateAndAdd(this._uiPopupSelectingMoneyWindow);
				}
				SoundManager.PlaySE(1004);
			}
			if (!amountPopupOpen)
			{
				this._selectedItemListData = itemData;
			}
		}

		/// <summary>
		/// Uses the same key as AddSelectedItemToSendList: the unique id for an item and -1 for
		/// gold. The loop leaves i equal to Count when nothing matches, and then nothing changes.
		/// </summary>
		private void DeSelectionItem(UIItemListData itemData)
		{
			long num = 0L;
			if (itemData.dataType == UIItemListData.DataType.Item)
			{
				num = itemData.uniqueData.uniqueId;
			}
			else if (itemData.dataType == UIItemListData.DataType.Money)
			{
				num = -1L;
			}
			int i;
			for (i = 0; i < this._useItems.Count; i++)
			{
				if (this._useItems[i].uniqueId == num)
				{
					this._uiItemList.RemoveItemStack(itemData);
					break;
				}
			}
			if (i != this._useItems.Count)
			{
				if (itemData.dataType == UIItemListData.DataType.Item)
				{
					// Copies every entry except the matching one into an array one shorter. For
					// example, 3 entries become 2, with their order kept.
					int newLength = this._tradeDataPacket.itemDatas.Length - 1;
					ItemDataPacketParameter[] array = new ItemDataPacketParameter[newLength];
					int num2 = 0;
					for (int j = 0; j < this._tradeDataPacket.itemDatas.Length; j++)
					{
						if (this._tradeDataPacket.itemDatas[j].itemUniqueId != num)
						{
							array[num2++] = this._tradeDataPacket.itemDatas[j];
						}
					}
					this._tradeDataPacket.itemDatas = array;
					this._useItems.RemoveAt(i);
				}
				else if (itemData.dataType == UIItemListData.DataType.Money)
				{
					this._tradeDataPacket.gold = 0;
				}
				this._uiTradeWindow.setReceiveItem(0, this._tradeDataPacket, this._masterDatas);
				this._netDealing.SendDealingItemChoice(this._tradeDataPacket);
			}
		}

		/// <summary>
		/// Gold replaces the packet's gold amount and makes sure itemDatas is at least an empty
		/// array. An item already in the packet has its stack overwritten; a new one is appended.
		/// </summary>
		private void AddSelectedItemToSendList(int stack)
		{
			bool flag = false;
			if (this._selectedItemListData.dataType == UIItemListData.DataType.Money)
			{
				flag = true;
				this._tradeDataPacket.gold = stack;
				if (this._tradeDataPacket.itemDatas == null)
				{
					this._tradeDataPacket.itemDatas = new ItemDataPacketParameter[0];
				}
			}
			else if (this._selectedItemListData.dataType == UIItemListData.DataType.Item)
			{
				UniqueItemData uniqueData = this._selectedItemListData.uniqueData;
				int num = -1;
				if (this._tradeDataPacket.itemDatas != null && this._tradeDataPacket.itemDatas.Length >= 1 && this._tradeDataPacket.itemDatas.Length >= 1)
				{
					for (int i = 0; i < this._tradeDataPacket.itemDatas.Length; i++)
					{
						if (this._tradeDataPacket.itemDatas[i].itemUniqueId == uniqueData.uniqueId)
						{
							num = i;
							break;
						}
					}
				}
				if (num != -1)
				{
					this._tradeDataPacket.itemDatas[num].itemStack = stack;
					flag = true;
				}
				else
				{
					flag = true;
					int num2 = 0;
					if (this._tradeDataPacket.itemDatas != null)
					{
						num2 = this._tradeDataPacket.itemDatas.Length;
					}
					// Grows the array by one. With 2 entries, a 3-slot array gets the old ones at
					// 0 and 1 and the new entry at 2.
					int num3 = num2 + 1;
					ItemDataPacketParameter[] array = new ItemDataPacketParameter[num3];
					if (num2 >= 1)
					{
						for (int j = 0; j < this._tradeDataPacket.itemDatas.Length; j++)
						{
							array[j] = this._tradeDataPacket.itemDatas[j];
						}
					}
					ItemDataPacketParameter itemDataPacketParameter = uniqueData.ToPacket();
					itemDataPacketParameter.itemStack = stack;
					array[array.Length - 1] = itemDataPacketParameter;
					this._tradeDataPacket.itemDatas = array;
				}
			}
			// Records the choice with -1 as the id for gold and updates the stack shown in the
			// list. The window then redraws slot 0, the own side (slot 1 is the partner's), and
			// the full packet is sent.
			if (flag)
			{
				long num4 = 0L;
				int overLimit = 0;
				int buildup = 0;
				if (this._selectedItemListData.dataType == UIItemListData.DataType.Item)
				{
					num4 = this._selectedItemListData.uniqueData.uniqueId;
					overLimit = this._selectedItemListData.uniqueData.overLimit;
					buildup = this._selectedItemListData.uniqueData.buildup;
				}
				else if (this._selectedItemListData.dataType == UIItemListData.DataType.Money)
				{
					num4 = -1L;
				}
				UniqueItemData item = new UniqueItemData
				{
					stack = stack,
					uniqueId = num4,
					overLimit = overLimit,
					buildup = buildup
				};
				this._useItems.Add(item);
				this._uiItemList.UpdateitemStack(stack, this._selectedItemListData);
				this._uiTradeWindow.setReceiveItem(0, this._tradeDataPacket, this._masterDatas);
				this._netDealing.SendDealingItemChoice(this._tradeDataPacket);
			}
		}

		/// <summary>
		/// Shared guard for the single popup slot, so a new popup never leaves an old one on
		/// screen.
		/// </summary>
		private void CheckAndClosePopupWindow()
		{
			if (this._popupWindow != null)
			{
				this._popupWindow.setDestroyImmediately();
				this._popupWindow = null;
			}
		}

		/// <summary>
		/// 1 (yes) confirms the cancel: it shows the cancelled notice, closes the list, tells the
		/// server and waits for the notice to close. Any other answer only dismisses the popup and
		/// stays in the current step. The return value tells whether an answer came.
		/// </summary>
		private bool UpdateCinfirmCancelPopup()
		{
			int result = this._popupWindow.getResult();
			if (result != -1)
			{
				this._popupWindow.setDestroyImmediately();
				this._popupWindow = null;
				if (result == 1)
				{
					this.CreateCancelledPopup();
					this._uiItemList.StartCloseAnimation();
					this._netDealing.SendCancel();
					this.SetSubState(TradeOPCMenuMain.SubStateId.WaitingClosePopupThenFinish);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The answer is read by UpdateCinfirmCancelPopup in the current step's handler.
		/// </summary>
		private void CreateConfirmCancelPopup()
		{
			this.CheckAndClosePopupWindow();
			this._popupWindow = UIPopupWindow.createNewPopupWindowWithNoYes(this._message.fieldMessage.GetMessage(1635), this._message.fieldMessage.GetMessage(1636), this._message.commonMessage.GetMessage(103), this._message.commonMessage.GetMessage(102));
			UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
		}

		private void CreateCancelledPopup()
		{
			this.CheckAndClosePopupWindow();
			this._popupWindow = UIPopupWindow.createNewPopupWindowWithOK(this._message.fieldMessage.GetMessage(1608), this._message.fieldMessage.GetMessage(1609), this._message.commonMessage.GetMessage(101));
			UIGlobal.uiManager.instantiateAndAdd(this._popupWindow);
		}

		/// <summary>
		/// The window is made and positioned once, but the packet is replaced on every call, so
		/// every step that calls this starts with an empty offer.
		/// </summary>
		private void CreateTradeWindow()
		{
			if (this._uiTradeWindow == null)
			{
				this._uiTradeWindow = new UIFieldTradeOPCWindow(UICanvasManager.getInstance().getCanvas(19), this._message);
				UIGlobal.uiManager.instantiateAndAdd(this._uiTradeWindow);
				this._uiTradeWindow.setOPCName(this._otherPlayerName);
				this._uiTradeWindow.setEnableSetPosition(true);
				this.LocateObjects();
			}
			this._tradeDataPacket = new TradePacketParameter();
		}

		/// <summary>
		/// Draws the partner's items in slot 1 and then clears them, so each batch is drawn once.
		/// </summary>
		private void CheckOPCItemAndShowInTradeWindow()
		{
			if (this._netDealing.getItemsFromOPC() != null)
			{
				this._uiTradeWindow.setReceiveItem(1, this._netDealing.getItemsFromOPC(), this._masterDatas);
				this._netDealing.clearItemsFromOPC();
			}
		}

		/// <summary>
		/// Only raises the flag; the waiting step sees it on its next pass.
		/// </summary>
		public void OnRecvInventoryUpdateEventForDealing(InventoryUpdateEvent packet)
		{
			this.inventoryRecv = true;
		}
	}
}
