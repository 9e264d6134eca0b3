/*
 * Runs the lottery shop side-panel menu as a state machine that Update polls each frame. Start
 * stores the context and sends the ticket list request. Once the reply arrives through
 * OnRecvAlstLotteryEvent, Init builds the reward list, ticket list, information panel and money
 * window, then opens the shop tab. Server replies fill a shared UILotteryShopData that both tabs
 * read. Buying goes through a confirm trade window, a play request with input locked, and a result
 * alert, then returns to the shop tab. Leaving starts close animations; once they end, the Release
 * state destroys the UI and IsFinished becomes true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{

public class LotteryShopMenuMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene
{

	/// <summary>
	/// Frame states of the menu. Only entering Load runs an action inside SetState; every other
	/// state does its work when Update polls it. Null is the finished state that IsFinished
	/// reports.
	/// </summary>
	enum StateId
	{
		Null,
		Load,
		Init,
		Update,
		ExchangeConfirm,
		WaitPlayLottery,
		ExchangeAlertToUpdate,
		LotteryTicketList,
		Release,
	}

	/// <summary>
	/// Side-panel tabs whose values double as button tags, so CreateRootMenu and the tag casts
	/// depend on this order. Root is the default before any tab is chosen and matches no case in
	/// SelectMenu.
	/// </summary>
	enum MenuType
	{
		Root,
		LotteryShop,
		LotteryList,
		Back,
		Max
	}

	
	StateId _state;
	/// <summary>
	/// Starts as Root, the enum default, so the first SelectMenu call closes no panel.
	/// </summary>
	MenuType _menuType;
	FieldMessageResource _message;
	MasterDatas _masterDatas;
	SaveData _saveData;
	UserData _userData;
	LegacyUICreator _uiCreator;
	/// <summary>
	/// Returned unchanged by IsBootSystemMenu; nothing else in this class reads it.
	/// </summary>
	bool _bootSystemMenu;
	FieldContext _fieldContext;
	UIControllableObserver _uiObserver;
	UICanvas _uiCanvas;
	LegacyUILotteryShopRewardItemList _uiLotteryShopRewardItemList;
	LegacyUILotteryShopTicketItemList _uiLotteryShopTicketItemList;
	LegacyUILotteryShopInformation _uiLotteryShopInformation;
	/// <summary>
	/// Created on the first sort button press, so it can be null in any state.
	/// </summary>
	LegacyUISortFilterLotteryShopTicket _uiLotteryShopTicketSortPopup;
	/// <summary>
	/// The alert and the trade window are each created once, then suspended and resumed instead of
	/// recreated, so one instance of each serves every exchange.
	/// </summary>
	UIPopupWindow _alert;
	UIFieldTrade _trade;
	LegacyUIMoneyWindow _uiMoneyWindow;

	int _lotteryId;
	/// <summary>
	/// Holds master shop data, the player's tickets and the remaining buy limit; both tabs read it
	/// and the server replies update it.
	/// </summary>
	UILotteryShopData _uiLotteryShopData;
	/// <summary>
	/// Set by RecvGetLotteryNumberList; StateLoad waits for it before moving to Init.
	/// </summary>
	bool _recvGetLotteryNumberList;

	/* Interface
	--------------------------------------------------------------*/
	public LotteryShopMenuMain()
	{
		DebugGCWatcher.Register(this);
	}

	/// <summary>
	/// Only stores references and enters Load, which sends the ticket list request at once. No UI
	/// exists until the reply arrives and a later Update runs Init.
	/// </summary>
	public void Start(
		bool bootSystemMenu,
		int lotteryId,
		FieldContext fieldContext,
		MasterDatas masterDatas,
		SaveData saveData,
		UserData userData,
		LegacyUICreator uiCreator
	) {
		_bootSystemMenu = bootSystemMenu;
		_lotteryId = lotteryId;

		_fieldContext = fieldContext;
		_message = fieldContext.messageResource;
		_masterDatas = masterDatas;
		_saveData = saveData;
		_userData = userData;
		_uiCreator = uiCreator;

		SetState(StateId.Load);
	}

	/// <summary>
	/// Tears the UI down at once, without waiting for close animations or re-enabling the side
	/// panel as the Release state does.
	/// </summary>
	public void Destroy()
	{
		Release();
	}

	/// <summary>
	/// Must be called every frame; each state handler either keeps waiting or moves to another
	/// state.
	/// </summary>
	public void Update()
	{
		switch (_state) {
		case StateId.Load:StateLoad();break;
		case StateId.Init:StateInit();break;
		case StateId.Update:StateUpdate();break;
		case StateId.ExchangeConfirm:StateExchangeConfirm();break;
		case StateId.WaitPlayLottery:StateWaitPlayLottery();break;
		case StateId.ExchangeAlertToUpdate:StateExchangeAlertToUpdate();break;
		case StateId.LotteryTicketList:StateLotteryTicketList();break;
		case StateId.Release:StateRelease();break;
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
	/// The sort popup is null-checked because it exists only after the first sort press. The three
	/// panels are dereferenced directly, so this relies on Init having run.
	/// </summary>
	public void TotalizedEnableStatedChanged(bool enable)
	{
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
		_uiLotteryShopRewardItemList.TotalizedEnableStatedChanged(enable);
		_uiLotteryShopTicketItemList.TotalizedEnableStatedChanged(enable);
		_uiLotteryShopInformation.TotalizedEnableStatedChanged(enable);
		if (_uiLotteryShopTicketSortPopup != null) {
			_uiLotteryShopTicketSortPopup.SetEnableControl(enable);
		}
	}

	public void CalledChangedScreenSize()
	{
		// The panels do not exist yet during Load and Init and are closing during Release, so
		// layout is recomputed only in the interactive states.
		switch (_state) {
		case StateId.Load:
		case StateId.Init:
		case StateId.Release:		break;
		default:
			LocateObjects();
			break;
		}
	}

	public void PostUpdate()
	{
		// Added to GameMain's post-update list in Init, after both objects exist, and removed in
		// Release.
		_uiLotteryShopRewardItemList.UpdateAnimation();
		_uiMoneyWindow.UpdateAnimation();
	}

	public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
	{
		// Toggle Menu
		MenuType menuType = (MenuType)tag;
		// Pressing the tab that is already open does nothing. Back always goes through, so it can
		// close the menu from either tab.
		if (menuType != MenuType.Back && menuType == _menuType) {
			return;
		}
		SelectMenu((MenuType)tag);
	}

	public void OnPointerUpMenuBackButton(bool close)
	{
		// Leaves the whole menu, the same as the Back tab.
		BackRootMenu();
	}

	public void OnRecvAlstLotteryEvent(AlstLotteryEvent packet)
	{
		// Only the two lottery operations this menu sends are handled; other operation codes are
		// ignored.
		switch(packet.OperationBinary) {
		case AlstLotteryOperationCode.GetLotteryNumberList:	RecvGetLotteryNumberList(packet);			break;
		case AlstLotteryOperationCode.PlayLottery: RecvPlayLottery(packet); break;
		}
	}
	
	

	/* Local
	--------------------------------------------------------------*/
	private void SetState(StateId state)
	{
		_state = state;
		// Only Load has an immediate effect here. Init runs on the next Update that finds the Init
		// state, one frame after StateLoad saw the reply.
		switch(_state) { case StateId.Load: Load(); break;}

	}

	private void Load()
	{
		// Rebuilt on every Load, so any earlier ticket data is discarded.
		_uiLotteryShopData = new UILotteryShopData();
		_uiLotteryShopData.lotteryShopData = _masterDatas.masterLotteryShopData.GetById(_lotteryId);
		_uiLotteryShopData.lotteryShopItemLineup = _masterDatas.masterLotteryShopItemData.GetById(_lotteryId);
		// Each exchange buys a stack of 1, so the trade cost and the availability check both use
		// quantity 1.
		_uiLotteryShopData.stack = 1;

		SendGetLotteryNumberList(_lotteryId);

		// Side panel input stays disabled until Init re-enables it after the reply.
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
	}


	private void Init()
	{
		// Pairs with RemovePostUpdatable in Release.
		GameMain.Instance.AddPostUpdatable(this);

		_uiCanvas = UICanvasManager.getInstance().getCanvas(14);
		// setEnableControl on this observer is how the menu locks input while a request or popup
		// is pending.
		_uiObserver = new UIControllableObserver(_uiCanvas, this);
		UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

		_uiMoneyWindow = new LegacyUIMoneyWindow(UICanvasManager.getInstance().getCanvas(16), MoneyWindowType.Status, _uiCreator, _userData.inventory);
		_uiMoneyWindow.StartOpenAnimation();

		_uiLotteryShopInformation = new LegacyUILotteryShopInformation(_uiCanvas, _uiCreator);

		_uiLotteryShopRewardItemList = new LegacyUILotteryShopRewardItemList(_uiCanvas, _message, _uiCreator);
		
		_uiLotteryShopTicketItemList = new LegacyUILotteryShopTicketItemList(_uiCanvas.canvasTransform, _message, _uiCreator);
		_uiLotteryShopTicketItemList.pointerUpSortButtonCallBack = OnPointerUpLotteryShopTicketSortButton;
		// The ticket list starts hidden; SelectMenu opens it only for the LotteryList tab.
		_uiLotteryShopTicketItemList.SetActive(false);

		CreateRootMenu();

		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);

		// Layout runs before the shop tab opens. SelectMenu also moves the state to Update, so
		// Init runs only once.
		LocateObjects();
		SelectMenu(MenuType.LotteryShop);
	}
	
	private void Release()
	{
		// Each object is null-checked and then cleared, so a second call skips it. So does a call
		// where the lazily created popup, alert or trade window never existed.
		GameMain.Instance.RemovePostUpdatable(this);

		if (_uiObserver != null) {
			_uiObserver.setDestroyImmediately();
			_uiObserver = null;
		}
		if (_uiLotteryShopInformation != null) {
			_uiLotteryShopInformation.Destroy();
			_uiLotteryShopInformation = null;
		}
		if (_uiLotteryShopTicketItemList != null) {
			_uiLotteryShopTicketItemList.Destroy();
			_uiLotteryShopTicketItemList = null;
		}
		if (_uiLotteryShopRewardItemList != null) {
			_uiLotteryShopRewardItemList.Destroy();
			_uiLotteryShopRewardItemList = null;
		}
		if (_uiLotteryShopTicketSortPopup != null) {
			_uiLotteryShopTicketSortPopup.Destroy();
			_uiLotteryShopTicketSortPopup = null;
		}
		if (_trade != null) {
			_trade.setDestroyImmediately();
			_trade = null;
		}
		if (_alert != null) {
			_alert.setDestroyImmediately();
			_alert = null;
		}
		if( _uiMoneyWindow != null )
		{
			_uiMoneyWindow.Destroy();
			_uiMoneyWindow = null;
		}
	}

	private void StateLoad()
	{
		// Polls until the ticket list reply has been received.
		if (_recvGetLotteryNumberList) {
			SetState(StateId.Init);
		}
	}

	private void StateInit()
	{
		 Init();
	}

	private void StateUpdate()
	{
		// Pressing exchange opens the confirm window and skips the panel updates for this frame.
		if (_uiLotteryShopInformation.GetExchangePushedFlag()) {
			OnPointerUpLotteryShopSetItem();
			return;
		}
		_uiLotteryShopRewardItemList.Update();
		_uiLotteryShopInformation.Update();
	}

	private void StateExchangeConfirm()
	{
		// NONE means no button has been pressed yet, so the window is polled each frame; any other
		// result suspends it for later reuse.
		UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
		if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
			_trade.setSuspendImmediately();
			switch (result) {
			case UIFieldTrade.BUTTON_RESULT.YES:
				// Input stays locked until RecvPlayLottery re-enables it; the next state only
				// waits.
				SendPlayLottery(_lotteryId);
				_uiObserver.setEnableControl(false);
				SetState(StateId.WaitPlayLottery);
				break;
			case UIFieldTrade.BUTTON_RESULT.NO:
				// Retry Trade
				UpdateInformation();
				SetState(StateId.Update);
				break;
			}
		}
	}

	/// <summary>
	/// Nothing to poll here; RecvPlayLottery, reached through OnRecvAlstLotteryEvent, moves the
	/// state on.
	/// </summary>
	private void StateWaitPlayLottery()
	{
		// Wait RecvPlayLottery
	}

	private void StateExchangeAlertToUpdate()
	{
		int result = _alert.getResult();
		// -1 means the OK button has not been pressed yet.
		if (result != -1) {
			_alert.setSuspendImmediately();
			// Re-reads the remaining limit and gold so the exchange button reflects the purchase
			// or the failure.
			UpdateInformation();
			SetState(StateId.Update);
		}
	}

	private void StateLotteryTicketList()
	{
		// While the sort popup is open, its button result is polled each frame; the ticket list
		// updates every frame either way.
		if (_uiLotteryShopTicketSortPopup != null && _uiLotteryShopTicketSortPopup.IsActive()) {
			LegacyUIPopupWindow.PushedButtonType buttonType = _uiLotteryShopTicketSortPopup.GetPushedButtonType();
			if (buttonType != LegacyUIPopupWindow.PushedButtonType.None) {
				if (buttonType == LegacyUIPopupWindow.PushedButtonType.Decision) {
					// Decision applies the chosen order and rebuilds the rows from the current
					// numberList.
					LotteryShopTicketSortType selectedType = (LotteryShopTicketSortType)_uiLotteryShopTicketSortPopup.GetSelectedType();
					// Update ticket list
					_uiLotteryShopTicketItemList.SetSortType(selectedType);
					_uiLotteryShopTicketItemList.UpdateItemList(_uiLotteryShopData.numberList);
				}
				else {
					// Revert to the index before opening
					_uiLotteryShopTicketSortPopup.RestoreSelectedIndex();
				}
				// Input was locked when OnPointerUpLotteryShopTicketSortButton opened the popup.
				_uiObserver.setEnableControl(true);
				_uiLotteryShopTicketSortPopup.Close();
			}
			_uiLotteryShopTicketSortPopup.Update();
		}
		_uiLotteryShopTicketItemList.Update();
	}

	private void StateRelease()
	{
		// Waits for the close animations that BackRootMenu started.
		if (_uiLotteryShopRewardItemList.IsAnimation() ||
		    _uiLotteryShopTicketItemList.IsAnimation() ||
		    _uiLotteryShopInformation.IsAnimation()) {
			return;
		}
		Release();
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
		// Null makes IsFinished return true.
		SetState(StateId.Null);
	}

	private void SendGetLotteryNumberList(int lotteryId)
	{
		// Cleared before sending so that StateLoad waits for the reply to this request.
		_recvGetLotteryNumberList = false;
		_fieldContext.sendBuffer.SendGetLotteryNumberList(lotteryId);
		_fieldContext.connectingIcon.Show();
	}

	private void SendPlayLottery(int lotteryId)
	{
		_fieldContext.sendBuffer.SendPlayLottery(lotteryId);
		_fieldContext.connectingIcon.Show();
	}

	private void RecvGetLotteryNumberList(AlstLotteryEvent packet)
	{
		_fieldContext.connectingIcon.Hide();
		// SetLotteryTicket stores a null NumberList as an empty array.
		_uiLotteryShopData.SetLotteryTicket(packet.NumberList, packet.ResidualNumber);
		_recvGetLotteryNumberList = true;
	}

	private void RecvPlayLottery(AlstLotteryEvent packet)
	{
		_fieldContext.connectingIcon.Hide();

		// Unlocked before the result switch, so every outcome, failures included, gives control
		// back.
		_uiObserver.setEnableControl(true);

		// Every branch shows an alert and enters ExchangeAlertToUpdate. The default branch catches
		// unlisted results wherever it sits among the cases.
		switch (packet.Result) {
		case AlstLotteryResult.Success:
			// Refresh money window
			_uiMoneyWindow.SetStatus(_userData.inventory);

			// On success the first NumberList entry is the ticket just bought; it is appended and
			// the remaining limit is replaced.
			AlstLotteryParameter playData = packet.NumberList[0];

			// Update UILotteryShopData
			_uiLotteryShopData.AddLotteryTicket(playData, packet.ResidualNumber);
			// alert message
			string alertMessage = TextUtil.Replace(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_SUCCESS_ALERT_CONTENT), _uiLotteryShopData.lotteryShopData.resultAnnounceTimeString, playData.number.ToString());
			ShowAlert(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_SUCCESS_ALERT_TITLE), alertMessage);
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		default:
			ShowAlert(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_FAILURE_ALERT_TITLE), _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_FAILURE_ALERT_CONTENT)); // System error
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case AlstLotteryResult.NotFoundLotteryId:
			ShowAlert(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_NOT_FOUND_LOTTERY_ID_ALERT_TITLE), _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_NOT_FOUND_LOTTERY_ID_ALERT_CONTENT)); // Lottery id not found
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case AlstLotteryResult.HaveNotCost:
			ShowAlert(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_HAVE_NOT_COST_ALERT_TITLE), _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_HAVE_NOT_COST_ALERT_CONTENT)); // Lack of exchange cost
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case AlstLotteryResult.GetLotteryNumber:
			ShowAlert(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_GET_LOTTERY_NUMBER_ALERT_TITLE), _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_GET_LOTTERY_NUMBER_ALERT_CONTENT)); // Purchase limit exceeded
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		}
	}

	private void BackRootMenu()
	{
		_uiObserver.setEnableControl(false);
		// Pops the panel that CreateRootMenu pushed.
		_fieldContext.uiField.uiImproveSidePanel.PopPanel();

		_uiLotteryShopRewardItemList.StartCloseAnimation();
		_uiLotteryShopTicketItemList.StartCloseAnimation();
		_uiLotteryShopInformation.StartCloseAnimation();
		_uiMoneyWindow.StartCloseAnimation();

		// The Release state destroys the UI once these animations end.
		SetState(StateId.Release);
	}

	private void LocateObjects()
	{
		// right and top hold negated canvas values. Panels are placed by their centers, so each
		// position adds or subtracts half the panel's size.
		float left = _uiCanvas.getCoords().getLeftX();
		float right = -_uiCanvas.getCoords().getRightX();
		float top = -_uiCanvas.getCoords().getTopY();
		float bottom = _uiCanvas.getCoords().getBottomY();

		// For SideMenu
		float centerOffsetX = left + 160.0f - 16.0f;
		
		// Lists start 144 units right of the canvas left value. For example, left -480 gives
		// centerOffsetX -336, so a 400-wide list centers at -136 and its left edge sits at -336.
		// The -2 puts the bottom edge 2 units below bottom.
		_uiLotteryShopRewardItemList.SetPosition(centerOffsetX + _uiLotteryShopRewardItemList.GetSize().x * 0.5f,
		                                       bottom + _uiLotteryShopRewardItemList.GetSize().y * 0.5f - 2.0f);

		_uiLotteryShopTicketItemList.SetPosition(centerOffsetX + _uiLotteryShopTicketItemList.GetSize().x * 0.5f,
		                                         bottom + _uiLotteryShopTicketItemList.GetSize().y * 0.5f - 2.0f);
		
		// Both branches put the panel's center half its height plus 80 away from the negated top,
		// in opposite directions; landscape also subtracts the canvas height.
		if (Hardware.IsLandscape()) {
			float height = _uiCanvas.getCoords().getHeight();
			_uiLotteryShopInformation.SetPosition(right - _uiLotteryShopInformation.GetSize().x * 0.5f,
			                                       top + _uiLotteryShopInformation.GetSize().y * 0.5f + 80.0f - height);
		}
		else {
			_uiLotteryShopInformation.SetPosition(right - _uiLotteryShopInformation.GetSize().x * 0.5f, 
			                                        top - _uiLotteryShopInformation.GetSize().y * 0.5f - 80.0f);
		}

		_uiMoneyWindow.LocateObject();
	}

	/* SidePanel
	--------------------------------------------------------------*/
	private void CreateRootMenu()
	{
		// Button tags are MenuType values cast to int, which OnPointerUpMenuButton casts back;
		// only the two tabs get buttons.
		SidePanelData panelData = new SidePanelData(this);
		panelData.PushButtonData((int)MenuType.LotteryShop, SideMenuIcon.General, _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LOTTERY_SHOP_TITLE)); // Lineup
		panelData.PushButtonData((int)MenuType.LotteryList, SideMenuIcon.General, _message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LOTTERY_LIST_TITLE)); // List
		_fieldContext.uiField.uiImproveSidePanel.PushPanel(panelData);
	}
	
	private void SelectMenu(MenuType tag)
	{
		// Closes the panels of the tab being left; on the first call _menuType is still Root, so
		// nothing closes.
		switch (_menuType) {
		case MenuType.LotteryShop:
			_uiLotteryShopRewardItemList.StartCloseAnimation();
			_uiLotteryShopInformation.StartCloseAnimation();
			break;

		case MenuType.LotteryList:
			_uiLotteryShopTicketItemList.StartCloseAnimation();
			break;
		}

		switch (tag) {
		case MenuType.LotteryShop:
			SetMenuType(tag);
			// Reopening the shop tab re-reads time, limit and gold through UpdateInformation, so
			// the exchange button state is current.
			SetState(StateId.Update);
			UpdateInformation();
			UpdateLineup();
			_uiLotteryShopRewardItemList.StartOpenAnimation();
			_uiLotteryShopInformation.StartOpenAnimation();
			break;

		case MenuType.LotteryList:
			SetMenuType(tag);
			SetState(StateId.LotteryTicketList);
			// Rebuilt from the stored numberList each time the tab opens, so tickets bought in the
			// meantime appear.
			_uiLotteryShopTicketItemList.UpdateItemList(_uiLotteryShopData.numberList);
			_uiLotteryShopTicketItemList.StartOpenAnimation();
			break;

		case MenuType.Back:
			// The current tab's panels already started closing above; BackRootMenu starts all
			// close animations and enters Release.
			BackRootMenu();
			break;
		}
	}
	
	private void SetMenuType(MenuType menuType)
	{
		// Highlights the tab button on whichever side panel is current, then records the tab for
		// the toggle check.
		ImproveUISidePanel panel = _fieldContext.uiField.uiImproveSidePanel.GetCurrentSidePanel();
		panel.SelectButton((int)menuType);
		_menuType = menuType;
	}
	
	private void UpdateLineup()
	{
		_uiLotteryShopRewardItemList.UpdateItemList(_uiLotteryShopData.lotteryShopItemLineup, _masterDatas);
		_uiLotteryShopRewardItemList.SetTitle(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LINEUP_TITLE)); // Title
		_uiLotteryShopRewardItemList.SetExplanation(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_LINEUP_CONTENT)); // Detail
	}

	private void UpdateInformation()
	{
		// Purchase is allowed only while server time lies inside the shop's interval. The exchange
		// button also needs IsExchangeAvailable to pass for the current stack.
		bool purchaseAvailable = _uiLotteryShopData.lotteryShopData.IsInnerInterval(_fieldContext.serverDateTime.Ticks);
		_uiLotteryShopData.purchaseAvailable = purchaseAvailable;
		_uiLotteryShopInformation.SetLotteryShopData(_uiLotteryShopData, _saveData, _userData.inventory, _message);
		_uiLotteryShopInformation.SetExchangeButtonEnabled(purchaseAvailable && IsExchangeAvailable(_uiLotteryShopData, _uiLotteryShopData.stack));
	}

	/* UIParts
	--------------------------------------------------------------*/
	void ShowAlert(string title, string msg)
	{
		// Created once; later alerts resume the same popup, and the title and text are set again
		// either way.
		if (_alert == null) {
			_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			_alert.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_alert);
		}
		else {
			_alert.resume();
		}
		_alert.setTitle(title);
		_alert.setText(msg);
		_alert.setDefaultPosition();
	}

	private void ShowTradeWindow(string noTitle, string yesTitle)
	{
		// Created on first use and resumed afterwards; only the two button labels change per call.
		if (_trade == null) {
			_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE), _message, _masterDatas);
			_trade.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_trade);
		}
		else {
			_trade.resume();
		}
		_trade.getButton(1).setText(noTitle);
		_trade.getButton(0).setText(yesTitle);
	}

	private void ShowTradeWindow()
	{
		ShowTradeWindow(_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), /* Cancel */
		                _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER)); /* Do */
	}

	private TradeData CreateTradeData(LotteryShopData lotteryShopData, int quantity)
	{
		TradeData trade = new TradeData();
		// Only gold is set; for example, costZell 500 with quantity 1 gives 500.
		trade.gold = lotteryShopData.costZell * quantity;
		return trade;
	}
	
	/* Callback
	--------------------------------------------------------------*/
	
	private void OnPointerUpMenu(int tag)
	{
		// Toggle
		MenuType menuType = (MenuType)tag;
		if (menuType != MenuType.Back && menuType == _menuType) {
			return;
		}
		SoundManager.PlaySE(1004);
		SelectMenu((MenuType)tag);
	}
	

	private void OnPointerUpLotteryShopSetItem()
	{
		SoundManager.PlaySE(1004);
		ShowTradeWindow();
		// The first TradeData is empty and the second carries the gold cost of the current stack.
		_trade.setTradeData(TradeType.AlstLottery, new TradeData(), CreateTradeData(_uiLotteryShopData.lotteryShopData, _uiLotteryShopData.stack));
		_trade.setTitle(_message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_EXCHANGE_CONFIRM_TITLE)); // Confirm purchase
		_trade.SetEnableCancelButton(true);
		SetState(StateId.ExchangeConfirm);
	}

	private void OnPointerUpLotteryShopTicketSortButton()
	{
		// Open sort popup
		_uiObserver.setEnableControl(false);
		if (_uiLotteryShopTicketSortPopup == null) {
			// Created on the first press, with its selection taken from the list's current sort
			// type; later opens keep the popup's own selection.
			_uiLotteryShopTicketSortPopup = new LegacyUISortFilterLotteryShopTicket(SortFilterTypeCategory.Sort , UICanvasManager.getInstance().getCanvas(26), _message, _uiCreator);
			_uiLotteryShopTicketSortPopup.CreateLotteryShopTicketSortText();
			_uiLotteryShopTicketSortPopup.SetSelectedIndexByTag((int)_uiLotteryShopTicketItemList.GetSortType());
		}
		_uiLotteryShopTicketSortPopup.Open();
	}

	/* Util
	--------------------------------------------------------------*/

	int GetExchangeCostCount(LotteryShopData lotteryShopData)
	{
		// Caps affordable exchanges at 100. When cost is above zero, the cap becomes gold owned
		// divided by cost, rounded down. For example, owned 1250 and cost 500 give 2, owned 400
		// gives 0, and cost 0 keeps 100.
		int stackLimit = 100;
		if (lotteryShopData.costZell > 0) {
			int owned = _userData.inventory.gold.money;
			int cost  = lotteryShopData.costZell;
			stackLimit = UnityEngine.Mathf.Min(stackLimit, owned/cost);
		}
		return stackLimit;
	}

	bool IsExchangeAvailable(UILotteryShopData lotteryShopData, int stack)
	{
		// True only if stack fits both the remaining buy limit and the affordable count. For
		// example, remain 3, stack 1 and 2 affordable give true, while remain 0 returns false
		// before gold is checked.
		int stackLimit = lotteryShopData.buyLimitRemain;
		if (stackLimit < stack) {
			return false;
		}
		stackLimit = GetExchangeCostCount(lotteryShopData.lotteryShopData);
		return stackLimit >= stack;
	}
	

}

}
