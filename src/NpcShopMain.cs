/*
 * Runs an NPC shop screen in the side panel as a state machine that advances once per Update call.
 * Start stores the context and enters Load, which asks the server for reward charge counts when
 * the config reports a network version later than Briletro_2_0, and otherwise marks them as
 * already received. Init then builds the item list, the information panel and the side panel
 * entry, and the Update state handles the filter and sort popups and paging. An exchange sends a
 * quest-reward trade request, shows the server's trade preview, and then sends inventory requests
 * one after another until _requestRewardCount reaches zero; an alert follows and the list reloads.
 * Backing out waits for the close animation, frees the UI and sets the Null state, which
 * IsFinished reports.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class NpcShopMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene
	{
		/// <summary>
		/// Rows shown per page; UpdatePages and UpdateList both derive page bounds from it.
		/// </summary>
		private const int ViewPageItemMax = 20;
		/// <summary>
		/// Upper bound on owned casino medals. Trades that pay out medals are capped so that the
		/// owned medals plus the payout stay within this value.
		/// </summary>
		private const int NpcShopCasinoMedalLimit = 5000;

		/// <summary>
		/// Null means not started or finished. The two Wait states do nothing per frame, because
		/// the packet callbacks move them on.
		/// </summary>
		private enum StateId : int
		{
			Null = 0,
			Load,
			Init,
			Update,
			WaitQuestRewardRequest,
			QuestRewardConfirm,
			WaitQuestRewardInventory,
			AlertToUpdate,
			NumberInput,
			Help,
			Release,
		}

		/// <summary>
		/// Null both before Start and after StateRelease; IsFinished reports true only in this
		/// state.
		/// </summary>
		private StateId _state = StateId.Null;

		private FieldMessageResource _message = null;
		private MasterDatas _masterDatas = null;
		private SaveData _saveData = null;
		private UserData _userData = null;
		private GameConfigData _gameConfigData = null;
		private LegacyUICreator _uiCreator = null;

		private bool _bootSystemMenu = false;
		private FieldContext _fieldContext = null;
		private UICanvas _uiCanvas = null;
		private UIControllableObserver _uiObserver = null;
		private LegacyUINpcShopItemList _uiNpcShopItemList = null;
		private LegacyUINpcShopItemInformation _uiNpcShopItemInformation = null;
		private LegacyUISortFilterItem _uiNpcShopFilterPopup = null;
		private LegacyUISortFilterNpcShop _uiNpcShopSortPopup = null;
		private UIPopupWindow _alert = null;
		private UIFieldTrade _trade = null;
		private UIPopupWindow _uiPopupInputNumber = null;
		private UIWebView _uiWebView = null;

		private int _shopId = 0;
		private UINpcShopItemData _selectedNpcShopItemData = null;
		/// <summary>
		/// Number of exchanges in the current request. It is set from the computed maximum or from
		/// the number input, multiplies the trade preview, and counts down once per successful
		/// inventory response.
		/// </summary>
		private int _requestRewardCount = 0;

		private UINpcShopItemDataList _npcShopItemDataList = new UINpcShopItemDataList();

		/// <summary>
		/// Set by OnRecvNpcShopChargeEvent, or directly by Load on older network versions;
		/// StateLoad waits for it before Init.
		/// </summary>
		private bool _recvNpcShopCharge = false;
		/// <summary>
		/// Stays null when no charge request was sent; AddCharge and UpdateItemDataList both accept
		/// null.
		/// </summary>
		private RewardWithChargeParameter[] _npcShopChargeList = null;

		public NpcShopMain()
		{
			DebugGCWatcher.Register(this);
		}

		/// <summary>
		/// fieldContext must be non-null because its messageResource is read here. SetState(Load)
		/// runs Load() at once, so the charge request goes out during Start.
		/// </summary>
		public void Start(bool bootSystemMenu, int shopId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_bootSystemMenu = bootSystemMenu;
			_shopId = shopId;
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_gameConfigData = gameConfigData;
			_uiCreator = uiCreator;
			_uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field);

			SetState(StateId.Load);
		}

		/// <summary>
		/// Only runs Release; unlike StateRelease it neither re-enables the side panel nor sets the
		/// Null state.
		/// </summary>
		public void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Null falls through with no case, so nothing runs after the scene has finished.
		/// </summary>
		public void Update()
		{
			switch (_state) {
				case StateId.Load:
					StateLoad();
					break;

				case StateId.Init:
					StateInit();
					break;

				case StateId.Update:
					StateUpdate();
					break;

				case StateId.WaitQuestRewardRequest:
					StateWaitQuestRewardRequest();
					break;

				case StateId.QuestRewardConfirm:
					StateQuestRewardConfirm();
					break;

				case StateId.WaitQuestRewardInventory:
					StateWaitQuestRewardInventory();
					break;

				case StateId.AlertToUpdate:
					StateAlertToUpdate();
					break;

				case StateId.NumberInput:
					StateNumberInput();
					break;

				case StateId.Help:
					StateHelp();
					break;

				case StateId.Release:
				{
					StateRelease();
					break;
				}
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}


		public bool IsBootSystemMenu()
		{
			return _bootSystemMenu;
		}

		/// <summary>
		/// The list and the information panel are used without null checks, so this needs Init to
		/// have run. The filter and sort popups exist only after their buttons were first pressed,
		/// hence the checks.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
			_uiNpcShopItemList.TotalizedEnableStatedChanged(enable);
			_uiNpcShopItemInformation.TotalizedEnableStatedChanged(enable);
			if (_uiNpcShopFilterPopup != null) {
				_uiNpcShopFilterPopup.SetEnableControl(enable);
			}
			if (_uiNpcShopSortPopup != null) {
				_uiNpcShopSortPopup.SetEnableControl(enable);
			}
		}

		/// <summary>
		/// The list and the information panel are created only in Init, so relayout is skipped in
		/// Load and Init; Release is skipped as well.
		/// </summary>
		public void CalledChangedScreenSize()
		{
			switch (_state) {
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
		/// Registered with GameMain in Init and removed in Release, so it only runs while the list
		/// exists.
		/// </summary>
		public void PostUpdate()
		{
			_uiNpcShopItemList.UpdateAnimation();
		}


		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
		}

		/// <summary>
		/// Starts closing whatever the close flag says.
		/// </summary>
		public void OnPointerUpMenuBackButton(bool close)
		{
			BackRootMenu();
		}

		/// <summary>
		/// Reply to SendNpcShopCharge; on the next Update, StateLoad sees the flag and moves to
		/// Init.
		/// </summary>
		public void OnRecvNpcShopChargeEvent(NpcShopChargeEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			_npcShopChargeList = packet.ShowCase;
			_recvNpcShopCharge = true;
		}


		/// <summary>
		/// Reply to SendQuestRewardTrade. On success the trade window is created on first use and
		/// the gains and losses are scaled by _requestRewardCount, so a packet giving 100 gold with
		/// a count of 3 shows 300. On failure an alert is shown, and AlertToUpdate later reloads
		/// the page.
		/// </summary>
		public void OnRecvTradeEventForQuestReward(TradeEvent packet)
		{
			_fieldContext.connectingIcon.Hide();
			_uiObserver.setEnableControl(true);

			if (packet.responseCode == TradeEventResponseCode.Success) {
				if (_trade == null) {
					_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _message, _masterDatas);
					_trade.setEnableAlertBack(true);
					UIGlobal.uiManager.instantiateAndAdd(_trade);
				}
				TradeData tradeGet = null;
				if (packet.tradeGet != null) {
					tradeGet = CreateTradeData(packet.tradeGet, _requestRewardCount);
				}
				TradeData tradeLose = null;
				if (packet.tradeLose != null) {
					tradeLose = CreateTradeData(packet.tradeLose, _requestRewardCount);
				}
				_trade.setTradeData(packet.tradeType, tradeGet, tradeLose);
				_trade.setTitle(_message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.ConfirmTradeTitle));
				_trade.resume();
				SetState(StateId.QuestRewardConfirm);
			} else {
				ShowAlert(_message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.RewardFailMsg));
				SetState(StateId.AlertToUpdate);
			}
		}

		/// <summary>
		/// Reply to each SendQuestRewardInventory. A count of 3 makes three round trips: after the
		/// first success the count becomes 2 and another request goes out, after the second it
		/// becomes 1 and one more goes out, and after the third it becomes 0 and the success alert
		/// shows. The connecting icon stays visible until the last reply.
		/// </summary>
		public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent packet)
		{
			if (packet.responseCode == InventoryUpdateResponseCode.None) {
				AddCharge(_selectedNpcShopItemData.npcShopData.quest_reward);
				_requestRewardCount--;
				if (_requestRewardCount > 0) {
					SendQuestRewardInventory(_selectedNpcShopItemData.npcShopData.quest_reward);
				} else {
					_fieldContext.connectingIcon.Hide();
					_uiObserver.setEnableControl(true);
					ShowAlert(_message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.RewardSuccessMsg));
					SetState(StateId.AlertToUpdate);
				}
			} else {
				// Any failure stops the remaining requests. A full bag gets its own message; every
				// other code gets the generic failure text.
				string message;
				switch (packet.responseCode) {
				case InventoryUpdateResponseCode.BagIsFull:
					message = _message.fieldMessage.GetMessage(LocalizeTextDataModel.Field.Process_1100);
					break;
				default:
					message = _message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.RewardFailMsg);
					break;
				}
				_fieldContext.connectingIcon.Hide();
				_uiObserver.setEnableControl(true);
				ShowAlert(message);
				SetState(StateId.AlertToUpdate);
			}
		}


		/// <summary>
		/// Only Load has an entry action; every other state does its work in its per-frame handler
		/// or in the code that calls SetState.
		/// </summary>
		private void SetState(StateId state)
		{
			_state = state;

			switch (_state) {
			case StateId.Load:
				Load();
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// The side panel is disabled until Init enables it again.
		/// </summary>
		private void Load()
		{
			if (_gameConfigData.IsNetworkVersionLater(GameConfigData.NetworkVersion.Briletro_2_0)) {
				SendNpcShopCharge(_shopId);
			} else {
				_recvNpcShopCharge = true;
			}
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
		}

		/// <summary>
		/// Order matters here. LocateObjects needs the list and the panel to exist, UpdatePages
		/// must run before SetCurrentPage(1) so that page 1 is in range, and
		/// UpdateListAndDefaultSelected then selects the first row of that page.
		/// </summary>
		private void Init()
		{
			GameMain.Instance.AddPostUpdatable(this);

			_uiObserver = new UIControllableObserver(_uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			_uiNpcShopItemList = new LegacyUINpcShopItemList(_uiCanvas, _message, _uiCreator);
			_uiNpcShopItemList.pointerUpCallBack = OnPointerUpNpcShopItem;
			_uiNpcShopItemList.pointerUpFilterButtonCallBack = OnPointerUpNpcShopFilterButton;
			_uiNpcShopItemList.pointerUpSortButtonCallBack = OnPointerUpNpcShopSortButton;
			_uiNpcShopItemInformation = new LegacyUINpcShopItemInformation(_uiCanvas.canvasTransform, _message, _uiCreator);

			CreateRootMenu();
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			LocateObjects();
			UpdateItemDataList();
			UpdatePages();
			_uiNpcShopItemList.pageControl.SetCurrentPage(1);
			UpdateListAndDefaultSelected();

			_uiNpcShopItemList.StartOpenAnimation();

			SetState(StateId.Update);
		}

		/// <summary>
		/// Each UI field is checked and then set to null, so a second call skips everything already
		/// freed.
		/// </summary>
		private void Release()
		{
			GameMain.Instance.RemovePostUpdatable(this);

			if (_uiObserver != null) {
				_uiObserver.setDestroyImmediately();
				_uiObserver = null;
			}
			if (_uiNpcShopItemList != null) {
				_uiNpcShopItemList.Destroy();
				_uiNpcShopItemList = null;
			}
			if (_uiNpcShopItemInformation != null) {
				_uiNpcShopItemInformation.Destroy();
				_uiNpcShopItemInformation = null;
			}
			if (_uiNpcShopFilterPopup != null) {
				_uiNpcShopFilterPopup.Destroy();
				_uiNpcShopFilterPopup = null;
			}
			if (_uiNpcShopSortPopup != null) {
				_uiNpcShopSortPopup.Destroy();
				_uiNpcShopSortPopup = null;
			}
			if (_uiPopupInputNumber != null) {
				_uiPopupInputNumber.setDestroyImmediately();
				_uiPopupInputNumber = null;
			}
			if (_trade != null) {
				_trade.setDestroyImmediately();
				_trade = null;
			}
			if (_alert != null) {
				_alert.setDestroyImmediately();
				_alert = null;
			}
			if (_uiWebView != null) {
				_uiWebView.setDestroyImmediately();
				_uiWebView = null;
			}
		}


		/// <summary>
		/// Polls the flag each frame until the charge data has been received or skipped.
		/// </summary>
		private void StateLoad()
		{
			if (_recvNpcShopCharge) {
				SetState(StateId.Init);
			}
		}

		private void StateInit()
		{
			Init();
		}

		/// <summary>
		/// An active filter popup takes precedence over the sort popup, and both take precedence
		/// over paging. Decision applies the choice, rebuilds the records and returns to page 1;
		/// any other button restores the earlier selection. A paging button returns early, so the
		/// list and the panel skip their Update for that frame.
		/// </summary>
		private void StateUpdate()
		{
			if ((_uiNpcShopFilterPopup != null) && _uiNpcShopFilterPopup.IsActive()) {
				LegacyUIPopupWindow.PushedButtonType pushedButtonType = _uiNpcShopFilterPopup.GetPushedButtonType();
				if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None) {
					if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision) {
						SortFilterTypeData[] filterData = _uiNpcShopFilterPopup.GetFilterData();
						_npcShopItemDataList.SetFilterList(filterData);
						UpdateItemDataList();
						UpdatePages();
						_uiNpcShopItemList.pageControl.SetCurrentPage(1);
						UpdateListAndDefaultSelected();
					} else {
						_uiNpcShopFilterPopup.RestoreSelectedIndex();
					}
					_uiObserver.setEnableControl(true);
					_uiNpcShopFilterPopup.Close();
				}
				_uiNpcShopFilterPopup.Update();
			} else if ((_uiNpcShopSortPopup != null) && _uiNpcShopSortPopup.IsActive()) {
				LegacyUIPopupWindow.PushedButtonType pushedButtonType = _uiNpcShopSortPopup.GetPushedButtonType();
				if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None) {
					if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision) {
						NpcShopSortType type = (NpcShopSortType)_uiNpcShopSortPopup.GetSelectedType();
						_npcShopItemDataList.SetSortType(type);
						UpdateItemDataList();
						UpdatePages();
						_uiNpcShopItemList.pageControl.SetCurrentPage(1);
						UpdateListAndDefaultSelected();
					} else {
						_uiNpcShopSortPopup.RestoreSelectedIndex();
					}
					_uiObserver.setEnableControl(true);
					_uiNpcShopSortPopup.Close();
				}
				_uiNpcShopSortPopup.Update();
			} else {
				if (_uiNpcShopItemList.pageControl.GetTopPagePushedFlag()) {
					SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
					// Top and last buttons jump 10 pages; MovePage clamps the result.
					MoveToReloadPage(-10);
					return;
				}
				if (_uiNpcShopItemList.pageControl.GetPrevPagePushedFlag()) {
					SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
					MoveToReloadPage(-1);
					return;
				}
				if (_uiNpcShopItemList.pageControl.GetNextPagePushedFlag()) {
					SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
					MoveToReloadPage(+1);
					return;
				}
				if (_uiNpcShopItemList.pageControl.GetLastPagePushedFlag()) {
					SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
					MoveToReloadPage(+10);
					return;
				}
			}
			_uiNpcShopItemList.Update();
			_uiNpcShopItemInformation.Update();
		}


		private void StateWaitQuestRewardRequest()
		{
		}

		/// <summary>
		/// YES sends the first inventory request and locks input; NO returns to Update; while the
		/// result is NONE the state keeps polling.
		/// </summary>
		private void StateQuestRewardConfirm()
		{
			UIFieldTrade.BUTTON_RESULT result = _trade.getResult();

			if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
				_trade.setSuspendImmediately();
				if (result == UIFieldTrade.BUTTON_RESULT.YES) {
					SendQuestRewardInventory(_selectedNpcShopItemData.npcShopData.quest_reward);
					_uiObserver.setEnableControl(false);
					SetState(StateId.WaitQuestRewardInventory);
				} else {
					if (result == UIFieldTrade.BUTTON_RESULT.NO) {
						SetState(StateId.Update);
					}
				}
			}
		}


		private void StateWaitQuestRewardInventory()
		{
		}

		/// <summary>
		/// While the alert is open, any result other than -1 suspends it. Once it is suspended,
		/// RecvToReloadPage runs when getSuspendedFlagWithOutClosing returns true, which refreshes
		/// the data and returns to Update.
		/// </summary>
		private void StateAlertToUpdate()
		{
			if (_alert.getSuspendFlag()) {
				if (_alert.getSuspendedFlagWithOutClosing()) {
					RecvToReloadPage();
				}
			} else {
				int result = _alert.getResult();
				if (result != -1) {
					_alert.setSuspendImmediately();
				}
			}
		}


		/// <summary>
		/// -1 means no choice yet. 1 takes the entered number as the request count and sends the
		/// trade request; 0 returns to Update.
		/// </summary>
		private void StateNumberInput()
		{
			int result = _uiPopupInputNumber.getInputNumberResult();

			if (result != -1) {
				_uiPopupInputNumber.setSuspendImmediately();
				if (result == 1) {
					int inputedNumber = _uiPopupInputNumber.getInputedNumber();
					_requestRewardCount = inputedNumber;
					SendQuestRewardTrade(_selectedNpcShopItemData.npcShopData.quest_reward);
					_uiObserver.setEnableControl(false);
					SetState(StateId.WaitQuestRewardRequest);
				} else {
					if (result == 0) {
						SetState(StateId.Update);
					}
				}
			}
		}


		/// <summary>
		/// The network error check stays disabled while the help page is open and is enabled again
		/// when it closes.
		/// </summary>
		private void StateHelp()
		{
			if (_uiWebView.getPushedCloseButton()) {
				_uiWebView.hideAndBlank();
				_fieldContext.networkErrorCheckDisabled = false;
				_uiObserver.setEnableControl(true);
				SetState(StateId.Update);
			}
		}


		/// <summary>
		/// Release waits until the list's close animation has ended; after that the side panel is
		/// enabled again and Null ends the scene.
		/// </summary>
		private void StateRelease()
		{
			if (_uiNpcShopItemList.IsAnimation()) {
				return;
			}
			Release();
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			SetState(StateId.Null);
		}


		private void SendNpcShopCharge(int shopId)
		{
			// Cleared first so that StateLoad waits for the reply.
			_recvNpcShopCharge = false;
			_fieldContext.sendBuffer.SendNpcShopCharge(shopId);
			_fieldContext.connectingIcon.Show();
		}

		private void SendQuestRewardTrade(int questRewardId)
		{
			_fieldContext.sendBuffer.SendQuestRewardTrade(questRewardId);
			_fieldContext.connectingIcon.Show();
		}

		private void SendQuestRewardInventory(int questRewardId)
		{
			_fieldContext.sendBuffer.SendQuestRewardInventory(questRewardId);
			_fieldContext.connectingIcon.Show();
		}


		/// <summary>
		/// Input is locked before the panels close; StateRelease later waits for the list animation
		/// to end.
		/// </summary>
		private void BackRootMenu()
		{
			_uiObserver.setEnableControl(false);
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			_uiNpcShopItemList.StartCloseAnimation();
			_uiNpcShopItemInformation.StartCloseAnimation();
			SetState(StateId.Release);
		}


		/// <summary>
		/// The list is anchored from the left and bottom canvas edges, and the information panel
		/// from the right edge. In landscape the panel's vertical position is measured from the top
		/// minus the canvas height plus 80, and in portrait it sits 80 below the top. Each position
		/// is centred by adding or subtracting half of the element's size.
		/// </summary>
		private void LocateObjects()
		{
			float left = _uiCanvas.getCoords().getLeftX();
			float right = -_uiCanvas.getCoords().getRightX();
			float top = -_uiCanvas.getCoords().getTopY();
			float bottom = _uiCanvas.getCoords().getBottomY();
			float x  = left + 160.0f - 16.0f;

			_uiNpcShopItemList.SetPosition(x + (_uiNpcShopItemList.GetSize().x * 0.5f), bottom + (_uiNpcShopItemList.GetSize().y * 0.5f) - 2.0f);

			if (Hardware.IsLandscape()) {
				var height = _uiCanvas.getCoords().getHeight();
				_uiNpcShopItemInformation.SetPosition(right - (_uiNpcShopItemInformation.GetSize().x * 0.5f),
						top + (_uiNpcShopItemInformation.GetSize().y * 0.5f) + 80.0f - height);
			} else {
				_uiNpcShopItemInformation.SetPosition(right - (_uiNpcShopItemInformation.GetSize().x * 0.5f),
						top - (_uiNpcShopItemInformation.GetSize().y * 0.5f) - 80.0f);
			}
		}

		private void CreateRootMenu()
		{
			SidePanelData sidePanelData = new SidePanelData(this);
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(sidePanelData);
		}

		/// <summary>
		/// Page 1 gives start 0 and end 19; page 2 gives start 20 and end 39.
		/// </summary>
		private void UpdateList()
		{
			int currentPage = _uiNpcShopItemList.pageControl.GetCurrentPage();
			int start = (currentPage - 1) * ViewPageItemMax;
			int end = start + 19;
			_uiNpcShopItemList.UpdateItemList(_npcShopItemDataList, start, end);
		}

		/// <summary>
		/// Clears the old highlight, refills the page, then selects its first row. The information
		/// panel opens only if nothing was selected before, and it closes when the page is empty
		/// and something had been selected.
		/// </summary>
		private void UpdateListAndDefaultSelected()
		{
			if (_selectedNpcShopItemData != null) {
				_uiNpcShopItemList.SetSelectedByIndex(false, _selectedNpcShopItemData.allIndex);
			}
			UpdateList();
			if (_uiNpcShopItemList.GetDataCount() > 0) {
				if (_selectedNpcShopItemData == null) {
					_uiNpcShopItemInformation.StartOpenAnimation();
					_selectedNpcShopItemData = _uiNpcShopItemList.GetData(0);
				} else {
					_selectedNpcShopItemData = _uiNpcShopItemList.GetData(0);
				}
				_uiNpcShopItemList.SetSelectedByIndex(true, _selectedNpcShopItemData.allIndex);
				_uiNpcShopItemInformation.SetNpcShopItemData(_selectedNpcShopItemData, _masterDatas, _saveData, _userData.inventory);
			} else {
				if (_selectedNpcShopItemData != null) {
					_uiNpcShopItemInformation.StartCloseAnimation();
				}
				_selectedNpcShopItemData = null;
			}
		}

		/// <summary>
		/// Rebuilds the records from the master rows for _shopId, together with the charge list,
		/// the inventory and the server time.
		/// </summary>
		private void UpdateItemDataList()
		{
			List<NpcShopData> datas = _masterDatas.masterNpcShopData.GetListByShopId(_shopId);
			_npcShopItemDataList.Load(datas, _npcShopChargeList, _masterDatas, _saveData, _userData.inventory, _fieldContext.serverDateTime);
		}

		/// <summary>
		/// Clamped to 1..GetPages(): from page 3 of 5, +10 gives 5 and -10 gives 1.
		/// </summary>
		private void MovePage(int page)
		{
			int currentPage = _uiNpcShopItemList.pageControl.GetCurrentPage();
			int lastPage = _uiNpcShopItemList.pageControl.GetPages();
			currentPage = Mathf.Clamp(currentPage + page, 1, lastPage);
			_uiNpcShopItemList.pageControl.SetCurrentPage(currentPage);
		}

		private void UpdatePages()
		{
			// Ceiling division: 41 records give (41+19)/20 = 3 pages. Zero records give 0, which
			// is raised to 1.
			int pages = (_npcShopItemDataList.records.Count + ViewPageItemMax - 1) / ViewPageItemMax;
			if (pages <= 0) {
				pages = 1;
			}
			_uiNpcShopItemList.pageControl.SetPages(pages);
		}

		private void MoveToReloadPage(int page)
		{
			MovePage(page);
			UpdateListAndDefaultSelected();
		}

		/// <summary>
		/// Runs after an exchange. It reloads the data, keeps the scroll position, and reselects
		/// the row with the same allIndex if that row is still on the page; otherwise it selects
		/// the first row. It reads _selectedNpcShopItemData, so a selection must exist.
		/// </summary>
		private void RecvToReloadPage()
		{
			UpdateItemDataList();
			UpdateList();
			_uiNpcShopItemList.SetPrevScrollPosition();
			int selectedIndex = _selectedNpcShopItemData.allIndex;
			_selectedNpcShopItemData = _uiNpcShopItemList.GetData(0);
			for (int i = 0, max = _uiNpcShopItemList.GetDataCount(); i < max; i++) {
				UINpcShopItemData data = _uiNpcShopItemList.GetData(i);
				if (data.allIndex == selectedIndex) {
					_selectedNpcShopItemData = data;
					break;
				}
			}
			_uiNpcShopItemList.SetSelectedByIndex(true, _selectedNpcShopItemData.allIndex);
			_uiNpcShopItemInformation.SetNpcShopItemData(_selectedNpcShopItemData, _masterDatas, _saveData, _userData.inventory);
			SetState(StateId.Update);
		}

		/// <summary>
		/// Created once and reused through resume; the title and text are reset on each show.
		/// </summary>
		private void ShowAlert(string msg)
		{
			if (_alert == null) {
				_alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, msg, _message.commonMessage.GetMessage(LocalizeTextDataModel.Common.Ok));
				_alert.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_alert);
			} else {
				_alert.resume();
			}
			_alert.setTitle(string.Empty);
			_alert.setText(msg);
			_alert.setDefaultPosition();
		}

		/// <summary>
		/// Created once and reused. Input is limited to 1..max and starts at 1.
		/// </summary>
		private void ShowInputNumber(int max)
		{
			string title = _message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.NumberInputTitle);

			if (_uiPopupInputNumber == null) {
				_uiPopupInputNumber = UIPopupWindow.createNewPopupWindowForInputNumber(UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_Window),
						title,
						_message.npcShopMenuMessage.GetMessage(LocalizeTextDataModel.NpcShopMenu.NumberInputMessage),
						_message.commonMessage.GetMessage(LocalizeTextDataModel.Common.Cancel),
						_message.commonMessage.GetMessage(LocalizeTextDataModel.Common.Decide));
				_uiPopupInputNumber.setEnableAlertBack(true);
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupInputNumber);
			} else {
				_uiPopupInputNumber.resume();
			}
			_uiPopupInputNumber.setTitle(title);
			_uiPopupInputNumber.setInputedNumberLimit(1, max);
			_uiPopupInputNumber.getUIInputNumber().setTexts(string.Empty, string.Empty);
			_uiPopupInputNumber.getUIInputNumber().hideInputNumberButtons();
			_uiPopupInputNumber.setInputedNumber(1);
		}

		/// <summary>
		/// Created once and then suspended, so it stays hidden until the help handler loads a URL
		/// and resumes it.
		/// </summary>
		private void CreateWebView()
		{
			if (_uiWebView == null) {
				_uiWebView = new UIWebView(UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_Modal));
				UIGlobal.uiManager.instantiateAndAdd(_uiWebView);
				_uiWebView.setSuspendImmediately();
				_uiWebView.setVisible(true);
				_uiWebView.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			}
		}

		/// <summary>
		/// Every amount, including each item's stack, is multiplied by quantity; for example, a
		/// stack of 2 with a quantity of 5 becomes 10.
		/// </summary>
		private TradeData CreateTradeData(TradePacketParameter packet, int quantity)
		{
			TradeData tradeData = new TradeData();
			tradeData.FromPacket(packet);
			for (int i = 0; i < tradeData.items.Length; i++) {
				UniqueItemData packetData = tradeData.items[i];
				packetData.stack *= quantity;
			}
			tradeData.gold *= quantity;
			tradeData.gem *= quantity;
			tradeData.kariGold *= quantity;
			tradeData.likePoint *= quantity;
			tradeData.itemStorageQuota *= quantity;
			tradeData.casinoMedal *= quantity;
			return tradeData;
		}

		/// <summary>
		/// Increments NowCharge on the first showcase entry with this reward id, but only when its
		/// MaxCharge is positive, so the next UpdateItemDataList sees the new count.
		/// </summary>
		private void AddCharge(int questRewardId)
		{
			if (_npcShopChargeList != null) {
				for (int i = 0; i < _npcShopChargeList.Length; i++) {
					RewardWithChargeParameter param = _npcShopChargeList[i];
					if (param.QuestRewardID == questRewardId) {
						if (param.MaxCharge > 0) {
							param.NowCharge++;
						}
						break;
					}
				}
			}
		}


		private void OnPointerUpMenu(int tag)
		{
		}

		/// <summary>
		/// Tapping the already selected row runs its Use or Help button. Tapping a different row
		/// moves the highlight and the information panel first, and then runs the button on the new
		/// row.
		/// </summary>
		private void OnPointerUpNpcShopItem(UINpcShopItemData data, LegacyUINpcShopItem.PushedButtonType pushedButtonType)
		{
			if (_selectedNpcShopItemData != null) {
				if (_selectedNpcShopItemData.allIndex == data.allIndex) {
					if (pushedButtonType == LegacyUINpcShopItem.PushedButtonType.Use) {
						SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
						OnPointerUpNpcShopExchangeButton(_selectedNpcShopItemData);
					} else if (pushedButtonType == LegacyUINpcShopItem.PushedButtonType.Help) {
						SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
						OnPointerUpNpcShopHelpButton(_selectedNpcShopItemData);
					}
					return;
				}
				_uiNpcShopItemList.SetSelectedByIndex(false, _selectedNpcShopItemData.allIndex);
			}
			SoundManager.PlaySE(SoundManager.SystemSE.MenuConfirm);
			_selectedNpcShopItemData = data;
			_uiNpcShopItemList.SetSelectedByIndex(true, _selectedNpcShopItemData.allIndex);
			_uiNpcShopItemInformation.SetNpcShopItemData(_selectedNpcShopItemData, _masterDatas, _saveData, _userData.inventory);
			if (pushedButtonType == LegacyUINpcShopItem.PushedButtonType.Use) {
				OnPointerUpNpcShopExchangeButton(_selectedNpcShopItemData);
			}
			else if (pushedButtonType == LegacyUINpcShopItem.PushedButtonType.Help) {
				OnPointerUpNpcShopHelpButton(_selectedNpcShopItemData);
			}
		}

		/// <summary>
		/// The upper bound starts at the remaining charges capped at 100, at 100 when maxCharge is
		/// 0, or at 0 when it is negative. It is then cut by each cost ratio and by the medal
		/// headroom. For example, maxCharge 10 with nowCharge 4 gives 6; owning 25 of an item that
		/// needs 10 cuts it to 2; and a reward of 1000 medals with 3500 owned allows
		/// (5000-3500)/1000 = 1.
		/// </summary>
		private void OnPointerUpNpcShopExchangeButton(UINpcShopItemData data)
		{
			int max;
			if (data.maxCharge > 0) {
				max = Mathf.Min(data.maxCharge - data.nowCharge, 100);
			} else if (data.maxCharge == 0) {
				max = 100;
			} else {
				max = 0;
			}

			if (max > 0) {
				for (int i = 0; i < data.costItemDatas.Length; i++) {
					ItemData item = data.costItemDatas[i];
					if (item != null) {
						int ownCount = data.costExistItemNums[i];
						int reqCount = data.costItemNums[i];
						max = Mathf.Min(max, ownCount/reqCount);
					}
				}
				if (data.costGold > 0) {
					int ownGold = data.costExistGold;
					int reqGold = data.costGold;
					max = Mathf.Min(max, ownGold/reqGold);
				}
				if (data.costCasinoMedal > 0) {
					int ownCasinoMedal = data.costExistCasinoMedal;
					int reqCasinoMedal = data.costCasinoMedal;
					max = Mathf.Min(max, ownCasinoMedal/reqCasinoMedal);
				}
				if (data.rewardCasinoMedal > 0) {
					int ownRewardCasinoMedal = NpcShopCasinoMedalLimit - data.costExistCasinoMedal;
					int rewardCasinoMedal = data.rewardCasinoMedal;
					max = Mathf.Min(max, ownRewardCasinoMedal/rewardCasinoMedal);
				}
				// When what is owned covers no full trade, one trade is still requested and the
				// server decides the outcome.
				max = Mathf.Max(max, 1);
			} else {
				max = 1;
			}
			_requestRewardCount = max;
			// The number input appears only when more than one exchange is possible; otherwise
			// exactly one is requested directly.
			if (max > 1) {
				ShowInputNumber(max);
				SetState(StateId.NumberInput);
			} else {
				SendQuestRewardTrade(data.npcShopData.quest_reward);
				_uiObserver.setEnableControl(false);
				SetState(StateId.WaitQuestRewardRequest);
			}
		}

		/// <summary>
		/// The help URL comes from the first reward item id and the save data's language.
		/// </summary>
		private void OnPointerUpNpcShopHelpButton(UINpcShopItemData data)
		{
			CreateWebView();

			_uiWebView.loadURL(_gameConfigData.GetItemHelpURL(data.GetHelpItemId(), _saveData.GetLanguageName()));
			_uiWebView.resume();
			_fieldContext.networkErrorCheckDisabled = true;

			_uiObserver.setEnableControl(false);
			SetState(StateId.Help);
		}

		/// <summary>
		/// Created and loaded with the current filter list on first use; later opens reuse the
		/// popup as it was left.
		/// </summary>
		private void OnPointerUpNpcShopFilterButton()
		{
			_uiObserver.setEnableControl(false);
			if (_uiNpcShopFilterPopup == null) {
				_uiNpcShopFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _message, _uiCreator);
				_uiNpcShopFilterPopup.CreateItemFilterText();
				_uiNpcShopFilterPopup.SetFilterData(_npcShopItemDataList.GetFilterList());
			}
			_uiNpcShopFilterPopup.Open();
		}

		/// <summary>
		/// Created on first use with the current sort type preselected; later opens reuse the
		/// popup.
		/// </summary>
		private void OnPointerUpNpcShopSortButton()
		{
			_uiObserver.setEnableControl(false);
			if (_uiNpcShopSortPopup == null) {
				_uiNpcShopSortPopup = new LegacyUISortFilterNpcShop(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(UICanvasManager.UICanvasType.Field_WindowModal), _message, _uiCreator);
				_uiNpcShopSortPopup.CreateNpcShopSortText();
				_uiNpcShopSortPopup.SetSelectedIndexByTag((int)_npcShopItemDataList.GetSortType());
			}
			_uiNpcShopSortPopup.Open();
		}
	}
}
