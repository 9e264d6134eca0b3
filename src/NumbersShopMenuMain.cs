// Casino numbers shop: buy mode sells four-digit tickets for casino medals; exchange mode trades the
// tickets that matched the drawn number for rewards. Tabs on the side panel, replies from CasinoNumbersEvent.
namespace Briletro
{
	/// <summary>
	/// Runs as a scene: after StartInBuyMode or StartInExchangeMode, call Update once per frame. It
	/// requests the ticket list, builds the windows once the reply and textures are in, switches
	/// between side panel tabs, and after Back waits for the closing animations before IsFinished
	/// becomes true.
	/// </summary>
	public class NumbersShopMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
	{
		/// <summary>
		/// Load and Init each run once. Update is the idle tab state. WaitReply has no per-frame
		/// work and only changes when OnRecvCasinoNumbersEvent handles the reply. Alert returns to
		/// the state stored in _stateAfterAlert.
		/// </summary>
		enum StateId
		{
			Null,
			Load,
			Init,
			Update,
			TicketInput,
			BuyConfirm,
			WaitReply,
			Alert,
			Release,
		}

		/// <summary>
		/// Values are used as side panel button tags: CreateRootMenu pushes them as ints and
		/// OnPointerUpMenuButton casts the tag back. Root is never pushed, and it is the current
		/// tab until the first SelectMenu because it is the default value.
		/// </summary>
		enum MenuType
		{
			Root,
			Shop,
			Exchange,
			RewardList,
			NumbersList,
			BonusList,
			Back,
		}

		StateId _state;
		/// <summary>
		/// State to enter once the alert is closed; a return to Update also turns tab input back
		/// on.
		/// </summary>
		StateId _stateAfterAlert;
		MenuType _menuType;
		bool _isBuyMode;
		int _numbersId;
		/// <summary>
		/// Round number from the list reply, sent back with every buy and reward request.
		/// </summary>
		int _heldTimes;
		/// <summary>
		/// Set by the list reply and cleared by Load; StateLoad waits on it.
		/// </summary>
		bool _recvNumberList;

		FieldContext _fieldContext;
		FieldMessageResource _message;
		MasterDatas _masterDatas;
		SaveData _saveData;
		UserData _userData;
		LegacyUICreator _uiCreator;
		UICanvas _uiCanvas;
		UIControllableObserver _uiObserver;
		UIPopupWindow _alert;
		UIPopupWindow _confirm;

		/// <summary>
		/// List reply kept for Init, which reads its times, ticket numbers, sum count and result
		/// number.
		/// </summary>
		CasinoNumbersEvent _listPacket;
		LegacyUINumbersShopInformation _information;
		LegacyUINumbersTicket _ticket;
		LegacyUINumbersTicketItemList _ticketList;
		LegacyUINumbersTicketExchangeItemList _exchangeList;
		LegacyUINumbersRewardItemList _rewardList;
		LegacyUINumbersExchangeBonusItemList _bonusList;

		public void StartInBuyMode(int numbersId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, LegacyUICreator uiCreator)
		{
			// The mode is set before Start because Load chooses the list request from it.
			_isBuyMode = true;
			Start(numbersId, fieldContext, masterDatas, saveData, userData, uiCreator);
		}

		public void StartInExchangeMode(int numbersId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, LegacyUICreator uiCreator)
		{
			_isBuyMode = false;
			Start(numbersId, fieldContext, masterDatas, saveData, userData, uiCreator);
		}

		private void Start(int numbersId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, LegacyUICreator uiCreator)
		{
			_numbersId = numbersId;
			_fieldContext = fieldContext;
			_message = fieldContext.messageResource;
			_masterDatas = masterDatas;
			_saveData = saveData;
			_userData = userData;
			_uiCreator = uiCreator;
			SetState(StateId.Load);
		}

		public void Update()
		{
			switch (_state)
			{
				case StateId.Load: StateLoad(); break;
				case StateId.Init: Init(); break;
				case StateId.Update: StateUpdate(); break;
				case StateId.TicketInput: StateTicketInput(); break;
				case StateId.BuyConfirm: StateBuyConfirm(); break;
				case StateId.Alert: StateAlert(); break;
				case StateId.Release: StateRelease(); break;
			}
		}

		public bool IsFinished()
		{
			return _state == StateId.Null;
		}

		public void Destroy()
		{
			Release();
		}

		/// <summary>
		/// Passes the enable state to the side panel and, while it exists, to the information
		/// window.
		/// </summary>
		public void TotalizedEnableStatedChanged(bool enable)
		{
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
			if (_information != null) _information.TotalizedEnableStatedChanged(enable);
		}

		public void CalledChangedScreenSize()
		{
			// LocateObjects needs every list window, and these exist only from Init on; during
			// Release the windows are closing, so relocation is skipped then too.
			switch (_state)
			{
				case StateId.Load:
				case StateId.Init:
				case StateId.Release:
					break;
				default:
					LocateObjects();
					break;
			}
		}

		public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
		{
			MenuType menuType = (MenuType)tag;
			// The open tab is not reopened, and tabs do not change while a purchase or reply is pending.
			if ((menuType != MenuType.Back && menuType == _menuType) || _state != StateId.Update)
			{
				return;
			}
			SoundManager.PlaySE(1004);
			SelectMenu(menuType);
		}

		public void OnPointerUpMenuBackButton(bool close)
		{
			// Back only works while idle, so a pending purchase or reply is never left unanswered
			// on screen.
			if (_state == StateId.Update)
			{
				BackRootMenu();
			}
		}

		public void OnRecvCasinoNumbersEvent(CasinoNumbersEvent packet)
		{
			// Every reply hides the connecting icon, whatever its operation.
			_fieldContext.connectingIcon.Hide();
			switch (packet.Operation)
			{
				// Both list operations store the packet for StateLoad and Init; a buy or reward
				// reply is handled at once.
				case CasinoNumbersOperationCode.GetBuyNumberList:
				case CasinoNumbersOperationCode.GetExchangeNumberList:
					_listPacket = packet;
					_heldTimes = packet.HeldTimes;
					_recvNumberList = true;
					break;
				case CasinoNumbersOperationCode.BuyNumber:
					RecvBuyNumber(packet);
					break;
				case CasinoNumbersOperationCode.GetReward:
					RecvGetReward(packet);
					break;
			}
		}

		private void SetState(StateId state)
		{
			_state = state;
			// Entering Load also sends the request and creates the first windows, so
			// SetState(Load) alone starts a load.
			if (state == StateId.Load)
			{
				Load();
			}
		}

		private void Load()
		{
			// The flag is cleared before the request goes out, so only the new reply can end
			// StateLoad.
			_recvNumberList = false;
			if (_isBuyMode)
			{
				_fieldContext.sendBuffer.SendCasinoNumbersGetBuyNumberList(_numbersId);
			}
			else
			{
				_fieldContext.sendBuffer.SendCasinoNumbersGetExchangeNumberList(_numbersId);
			}
			_fieldContext.connectingIcon.Show();
			// Side panel input stays off while loading; Init turns it back on.
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);

			_uiCanvas = UICanvasManager.getInstance().getCanvas(14);
			_information = new LegacyUINumbersShopInformation(_uiCanvas, _uiCreator, _message, _saveData, _masterDatas.masterCasinoNumbersShopData.GetById(_numbersId));
			_ticket = new LegacyUINumbersTicket(UICanvasManager.getInstance().getCanvas(26), _uiCreator, _message);
			_ticket.Load();
		}

		/// <summary>Waits for the ticket list reply and the two windows' textures.</summary>
		private void StateLoad()
		{
			if (!_recvNumberList || !_information.IsLoadEnd() || !_ticket.IsLoadEnd())
			{
				return;
			}
			_information.LoadEnd();
			_ticket.LoadEnd();
			SetState(StateId.Init);
		}

		private void Init()
		{
			// The observer's control is switched off whenever a popup or the ticket window takes
			// input, and back on when the tabs are usable again.
			_uiObserver = new UIControllableObserver(_uiCanvas, this);
			UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

			_information.SetHeldTime(_heldTimes);
			// Buy and exchange times arrive as UTC ticks and are shown in server time.
			_information.SetPeriod(ServerTime.UtcTicksToServerTime(_listPacket.BuyTime.ticksOfUniversalTime), ServerTime.UtcTicksToServerTime(_listPacket.ExchangeTime.ticksOfUniversalTime), _fieldContext);
			_information.SetHaveNumbersNum(_listPacket.NumberList.Length);

			_rewardList = new LegacyUINumbersRewardItemList(_uiCanvas, _uiCreator, _message, _masterDatas, _numbersId);
			_bonusList = new LegacyUINumbersExchangeBonusItemList(_uiCanvas, _uiCreator, _message, _masterDatas, _numbersId, _isBuyMode);
			// The bonus list starts from the sum count in the list reply, read as a buy or an
			// exchange amount by mode.
			_bonusList.SetCurrentExchangeAmount(_listPacket.SumCount, _isBuyMode);
			// Only one of _ticketList and _exchangeList is created, by mode, and code that touches
			// either one checks for null or runs only on that mode's paths.
			if (_isBuyMode)
			{
				_ticketList = new LegacyUINumbersTicketItemList(_uiCanvas, _uiCreator, _message);
				_ticketList.SetNumbersList(_listPacket.NumberList, _heldTimes);
				_ticketList.SetExchangeExplanation(_information.GetWinningAnnounceTime());
			}
			else
			{
				_exchangeList = new LegacyUINumbersTicketExchangeItemList(_uiCanvas, _uiCreator, _message);
				_exchangeList.SetNumbersList(_listPacket.NumberList, _heldTimes, _listPacket.ResultNumber);
				_exchangeList.SetExchangeExplanation(ServerTime.UtcTicksToServerTime(_listPacket.ExchangeTime.ticksOfUniversalTime), _listPacket.ResultNumber);
				_exchangeList.onPointerUpCallBack = OnPointerUpExchange;
			}

			CreateRootMenu();
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			LocateObjects();
			// The first tab is chosen by mode; SelectMenu also moves the state to Update.
			SelectMenu(_isBuyMode ? MenuType.Shop : MenuType.Exchange);
		}

		private void StateUpdate()
		{
			// Only the open tab's window is updated each frame; the shop tab only polls its buy
			// button.
			switch (_menuType)
			{
				case MenuType.Shop:
					if (_information.GetExchangeButtonPushed())
					{
						SoundManager.PlaySE(1004);
						OnPushedBuy();
					}
					break;
				case MenuType.Exchange: _exchangeList.Update(); break;
				case MenuType.NumbersList: _ticketList.Update(); break;
				case MenuType.RewardList: _rewardList.Update(); break;
				case MenuType.BonusList: _bonusList.Update(); break;
			}
		}

		/// <summary>The checks the shop makes before a ticket can be picked: period, tickets left, medals.</summary>
		private void OnPushedBuy()
		{
			// The order of the checks decides which alert shows: period first, then the ticket
			// limit, then medals. With a residual number of 10 and 10 tickets listed, the limit
			// alert shows even when medals suffice.
			if (_information.GetBuyLimitTime() < _fieldContext.serverDateTime)
			{
				ShowAlert(CasinoMsgNo.NUMBERS_ALERT_OUT_OF_PERIOD_TITLE, CasinoMsgNo.NUMBERS_ALERT_OUT_OF_PERIOD_MESSAGE, StateId.Update);
			}
			else if (_information.GetResidualNumber() <= _ticketList.GetNumbersCount())
			{
				ShowAlert(CasinoMsgNo.NUMBERS_ALERT_BUY_LIMIT_TITLE, CasinoMsgNo.NUMBERS_ALERT_BUY_LIMIT_MESSAGE, StateId.Update);
			}
			else if (_userData.inventory.casinoMedal.money < _information.GetCost())
			{
				ShowAlert(CasinoMsgNo.NUMBERS_ALERT_NOT_HAVE_COST_TITLE, CasinoMsgNo.NUMBERS_ALERT_NOT_HAVE_COST_MESSAGE, StateId.Update);
			}
			else
			{
				// Tab input is switched off and the ticket window is cleared, enabled and opened,
				// so only the ticket takes input.
				_uiObserver.setEnableControl(false);
				_ticket.Clear();
				_ticket.SetEnableControl(true);
				_ticket.StartOpenAnimation();
				SetState(StateId.TicketInput);
			}
		}

		private void StateTicketInput()
		{
			if (_ticket.GetCancelButtonPushed())
			{
				CloseTicket();
				SetState(StateId.Update);
			}
			else if (_ticket.GetDecideButtonPushed())
			{
				// An incomplete number shows an alert that returns to ticket input without
				// clearing the ticket.
				if (!_ticket.GetIsSelectedAllNumbers())
				{
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_DIGIT_LACK_TITLE, CasinoMsgNo.NUMBERS_ALERT_DIGIT_LACK_MESSAGE, StateId.TicketInput);
					return;
				}
				// Ticket input is frozen while the confirm popup is open; StateBuyConfirm turns it
				// back on if the purchase is cancelled.
				_ticket.SetEnableControl(false);
				_confirm = UIPopupWindow.createNewPopupWindowWithNoYes(Casino(CasinoMsgNo.NUMBERS_ALERT_CHECK_BEFORE_BUY_TITLE), Casino(CasinoMsgNo.NUMBERS_ALERT_CHECK_BEFORE_BUY_MESSAGE),
					_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
				UIGlobal.uiManager.instantiateAndAdd(_confirm);
				_confirm.setDefaultPosition();
				SetState(StateId.BuyConfirm);
			}
		}

		private void StateBuyConfirm()
		{
			int result = _confirm.getResult();
			// The state waits while the result is -1. Any answer other than 1 returns to ticket
			// input with the ticket unchanged.
			if (result == -1)
			{
				return;
			}
			_confirm.setDestroyImmediately();
			_confirm = null;
			if (result == 1)
			{
				// The ticket window stays open and locked until the reply, when RecvBuyNumber
				// closes it.
				_fieldContext.sendBuffer.SendCasinoNumbersBuyNumber(_numbersId, _ticket.GetNumbers(), _heldTimes);
				_fieldContext.connectingIcon.Show();
				SetState(StateId.WaitReply);
				return;
			}
			_ticket.SetEnableControl(true);
			SetState(StateId.TicketInput);
		}

		private void RecvBuyNumber(CasinoNumbersEvent packet)
		{
			// The ticket window closes on every buy reply, whether it succeeded or not.
			CloseTicket();
			switch (packet.Result)
			{
				case CasinoNumbersResult.Success:
					// Bought numbers are added to the local list, and the count shown comes from
					// that list, not from the reply.
					if (packet.NumberList != null)
					{
						for (int i = 0; i < packet.NumberList.Length; i++)
						{
							_ticketList.AddNumbersData(packet.NumberList[i], _heldTimes);
						}
					}
					_information.SetHaveNumbersNum(_ticketList.GetNumbersCount());
					_bonusList.SetCurrentExchangeAmount(packet.SumCount, true);
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_BUY_SUCCESS_TITLE, CasinoMsgNo.NUMBERS_ALERT_BUY_SUCCESS_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.NotHaveCost:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_NOT_HAVE_COST_TITLE, CasinoMsgNo.NUMBERS_ALERT_NOT_HAVE_COST_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.BuyLimitNumbers:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_BUY_LIMIT_TITLE, CasinoMsgNo.NUMBERS_ALERT_BUY_LIMIT_MESSAGE, StateId.Update);
					break;
				default:
					ShowResultAlert(packet.Result);
					break;
			}
		}

		private void OnPointerUpExchange(byte[] numbers, NumbersMatchDigitType digitType)
		{
			// Taps outside the idle state, such as during an alert or a pending reply, are
			// ignored.
			if (_state != StateId.Update)
			{
				return;
			}
			// The exchange list stays locked until RecvGetReward turns it back on, whatever the
			// result.
			_exchangeList.SetEnableControl(false);
			_fieldContext.sendBuffer.SendCasinoNumbersGetReward(_numbersId, numbers, _heldTimes);
			_fieldContext.connectingIcon.Show();
			SetState(StateId.WaitReply);
		}

		private void RecvGetReward(CasinoNumbersEvent packet)
		{
			_exchangeList.SetEnableControl(true);
			switch (packet.Result)
			{
				case CasinoNumbersResult.Success:
					_exchangeList.OnRecvGetRewardEvent(packet);
					_bonusList.SetCurrentExchangeAmount(packet.SumCount, false);
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_EXCHANGE_SUCCESS_TITLE, CasinoMsgNo.NUMBERS_ALERT_EXCHANGE_SUCCESS_MESSAGE, StateId.Update);
					break;
				// Out of period here gets the exchange alert; the OutOfPeriod case in
				// ShowResultAlert shows the buy-period alert instead.
				case CasinoNumbersResult.OutOfPeriod:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_EXCHANGE_OUT_OF_PERIOD_TITLE, CasinoMsgNo.NUMBERS_ALERT_EXCHANGE_OUT_OF_PERIOD_MESSAGE, StateId.Update);
					break;
				default:
					ShowResultAlert(packet.Result);
					break;
			}
		}

		private void ShowResultAlert(CasinoNumbersResult result)
		{
			switch (result)
			{
				case CasinoNumbersResult.NotFoundNumbersId:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_NOT_FOUND_NUMBERS_ID_TITLE, CasinoMsgNo.NUMBERS_ALERT_NOT_FOUND_NUMBERS_ID_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.OutOfPeriod:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_OUT_OF_PERIOD_TITLE, CasinoMsgNo.NUMBERS_ALERT_OUT_OF_PERIOD_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.NotExchangeNumber:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_NOT_EXCHANGE_NUMBER_TITLE, CasinoMsgNo.NUMBERS_ALERT_NOT_EXCHANGE_NUMBER_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.NotReward:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_NOT_REWARD_TITLE, CasinoMsgNo.NUMBERS_ALERT_NOT_REWARD_MESSAGE, StateId.Update);
					break;
				case CasinoNumbersResult.BagIsFull:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_BAG_IS_FULL_TITLE, CasinoMsgNo.NUMBERS_ALERT_BAG_IS_FULL_MESSAGE, StateId.Update);
					break;
				// Any result without its own case shows the generic failure alert.
				default:
					ShowAlert(CasinoMsgNo.NUMBERS_ALERT_FAILURE_TITLE, CasinoMsgNo.NUMBERS_ALERT_FAILURE_MESSAGE, StateId.Update);
					break;
			}
		}

		/// <summary>
		/// Every alert switches tab input off; only a return to Update switches it back on, so an
		/// alert raised during ticket input leaves the tabs locked.
		/// </summary>
		private void ShowAlert(int titleId, int messageId, StateId next)
		{
			_uiObserver.setEnableControl(false);
			_alert = UIPopupWindow.createNewPopupWindowWithOK(Casino(titleId), Casino(messageId), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_alert);
			_alert.setDefaultPosition();
			_stateAfterAlert = next;
			SetState(StateId.Alert);
		}

		private void StateAlert()
		{
			if (_alert.getResult() == -1)
			{
				return;
			}
			_alert.setDestroyImmediately();
			_alert = null;
			if (_stateAfterAlert == StateId.Update)
			{
				_uiObserver.setEnableControl(true);
			}
			SetState(_stateAfterAlert);
		}

		private void CloseTicket()
		{
			// Closing the ticket hands input back to the tabs.
			_ticket.SetEnableControl(false);
			_ticket.StartCloseAnimation();
			_uiObserver.setEnableControl(true);
		}

		private string Casino(int id)
		{
			return _message.casinoMessage.GetMessage(id);
		}

		private void CreateRootMenu()
		{
			// Buy mode gets the shop and owned-ticket tabs, exchange mode the exchange tab; both
			// get the reward and bonus lists.
			SidePanelData panelData = new SidePanelData(this);
			if (_isBuyMode)
			{
				panelData.PushButtonData((int)MenuType.Shop, SideMenuIcon.General, Casino(CasinoMsgNo.NUMBERS_SIDE_PANEL_NUMBERS_SHOP));
				panelData.PushButtonData((int)MenuType.NumbersList, SideMenuIcon.General, Casino(CasinoMsgNo.NUMBERS_SIDE_PANEL_NUMBERS_LIST));
			}
			else
			{
				panelData.PushButtonData((int)MenuType.Exchange, SideMenuIcon.General, Casino(CasinoMsgNo.NUMBERS_SIDE_PANEL_NUMBERS_EXCHANGE));
			}
			panelData.PushButtonData((int)MenuType.RewardList, SideMenuIcon.General, Casino(CasinoMsgNo.NUMBERS_SIDE_PANEL_REWARD_LIST));
			panelData.PushButtonData((int)MenuType.BonusList, SideMenuIcon.General, Casino(CasinoMsgNo.NUMBERS_SIDE_PANEL_BONUS_LIST));
			// Pushed once in Init and popped once in BackRootMenu.
			_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
		}

		/// <summary>Closes the windows of the tab being left and opens the new tab's.</summary>
		private void SelectMenu(MenuType menuType)
		{
			if (menuType == MenuType.Back)
			{
				BackRootMenu();
				return;
			}
			// Closing the current tab first also works on the first call, since Root has no window
			// to close.
			CloseMenu(_menuType);
			switch (menuType)
			{
				case MenuType.Shop: _information.StartOpenAnimation(); break;
				case MenuType.Exchange: _exchangeList.StartOpenAnimation(); break;
				case MenuType.NumbersList: _ticketList.StartOpenAnimation(); break;
				case MenuType.RewardList: _rewardList.StartOpenAnimation(); break;
				case MenuType.BonusList: _bonusList.StartOpenAnimation(); break;
			}
			// The side panel button is highlighted to match, including when Init chooses the tab.
			_fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel().SelectButton((int)menuType);
			_menuType = menuType;
			SetState(StateId.Update);
		}

		private void CloseMenu(MenuType menuType)
		{
			switch (menuType)
			{
				case MenuType.Shop: _information.StartCloseAnimation(); break;
				case MenuType.Exchange: _exchangeList.StartCloseAnimation(); break;
				case MenuType.NumbersList: _ticketList.StartCloseAnimation(); break;
				case MenuType.RewardList: _rewardList.StartCloseAnimation(); break;
				case MenuType.BonusList: _bonusList.StartCloseAnimation(); break;
			}
		}

		private void BackRootMenu()
		{
			// Tab input is cut before the panel is popped, and the Release state then waits for
			// the closing animations.
			_uiObserver.setEnableControl(false);
			_fieldContext.uiField.uiImproveSidePanel.PopPanel();
			CloseMenu(_menuType);
			SetState(StateId.Release);
		}

		private void StateRelease()
		{
			// Waits for every window, including the ticket's close animation, before anything is
			// destroyed.
			if (_information.IsAnimation() || _ticket.IsAnimation() || _rewardList.IsAnimation() || _bonusList.IsAnimation()
				|| (_ticketList != null && _ticketList.IsAnimation()) || (_exchangeList != null && _exchangeList.IsAnimation()))
			{
				return;
			}
			Release();
			// Side panel input is turned on again once the windows are gone, and then IsFinished
			// becomes true.
			_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
			SetState(StateId.Null);
		}

		private void LocateObjects()
		{
			_information.LocateObjects();
			_ticket.LocateObjects();
			_rewardList.LocateObjects();
			_bonusList.LocateObjects();
			if (_ticketList != null) _ticketList.LocateObjects();
			if (_exchangeList != null) _exchangeList.LocateObjects();
		}

		/// <summary>Each part is checked, since Destroy may come before Init or after StateRelease.</summary>
		private void Release()
		{
			// Each field is set to null after it is destroyed, so a second call, for example
			// Destroy after StateRelease, does nothing.
			if (_uiObserver != null) { _uiObserver.setDestroyImmediately(); _uiObserver = null; }
			if (_alert != null) { _alert.setDestroyImmediately(); _alert = null; }
			if (_confirm != null) { _confirm.setDestroyImmediately(); _confirm = null; }
			if (_information != null) { _information.Destroy(); _information = null; }
			if (_ticket != null) { _ticket.Destroy(); _ticket = null; }
			if (_ticketList != null) { _ticketList.Destroy(); _ticketList = null; }
			if (_exchangeList != null) { _exchangeList.Destroy(); _exchangeList = null; }
			if (_rewardList != null) { _rewardList.Destroy(); _rewardList = null; }
			if (_bonusList != null) { _bonusList.Destroy(); _bonusList = null; }
		}
	}
}
