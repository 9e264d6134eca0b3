/*
 * Runs a side-panel menu for a box gacha that can span several steps. A state machine, advanced
 * once per frame by Update, builds per-step data from master data and requests each step's item
 * list from the server one at a time. It then builds the reward list, the information panel and
 * the money window. Exchange buttons, polled from the information panel, and the reset-button
 * callback open trade or confirm windows. Confirmed choices go out through the field context's
 * send buffer, and the network callbacks move the machine on to result windows and alerts before
 * it returns to the idle Update state. Backing out starts close animations, and the Release state
 * tears the UI down once they end, leaving the state Null so IsFinished returns true.
 */
using UnityEngine;

namespace Briletro {

/// <summary>
/// The host must call Start before Update. PostUpdate is registered with GameMain only inside Init,
/// and it is removed again in Release.
/// </summary>
public class BoxGachaMenuMain : ISidePanelMenu, UIControllableObserverListner, IPostUpdateable, IScene {

	#region - Id Definition -

	/// <summary>
	/// ギフトボックスセトッ単発.
	/// </summary>
	private const int BoxGachaSetSingleId = 1;
	/// <summary>
	/// ギフトボックスセトッ連発.
	/// </summary>
	private const int BoxGachaSetContinuousId = 2;

	/// <summary>
	/// State id.
	/// </summary>
	private enum StateId {
		/// <summary>
		/// Terminal state and also the default before Start: Update does nothing here and
		/// IsFinished returns true.
		/// </summary>
		Null,
		/// <summary>
		/// Stays here until every step has a received item list; the requests are sent one at a
		/// time.
		/// </summary>
		Load,
		/// <summary>
		/// Builds the UI on the first frame after loading has finished.
		/// </summary>
		Init,
		/// <summary>
		/// Idle state: polls the exchange buttons and updates both panels.
		/// </summary>
		Update,
		ExchangeConfirm,
		/// <summary>
		/// Does no per-frame work; the get-result callbacks move the machine out of this state.
		/// </summary>
		WaitBoxGachaGet,
		/// <summary>
		/// The three result windows are shown in the order bag, storage, completion, and each one
		/// is skipped when it has nothing to show.
		/// </summary>
		ExchangeSuccessTradeConfirmForBag,
		ExchangeSuccessTradeConfirmForWarehouse,
		ExchangeSuccessTradeConfirmForComplete,
		/// <summary>
		/// Any alert that returns to Update refreshes all panels when it is dismissed.
		/// </summary>
		ExchangeAlertToUpdate,
		ResetConfirm,
		WaitBoxGachaReset, 
		ResetAlertToUpdate, 
		/// <summary>
		/// Waits for the close animations and then releases everything.
		/// </summary>
		Release
	};

	#endregion

	#region - Variables -

	/// <summary>State.</summary>
	private StateId _state;
	/// <summary>Message.</summary>
	private FieldMessageResource	_message;
	/// <summary>Master Data.</summary>
	private MasterDatas	_masterDatas;
	/// <summary>Save Data.</summary>
	private SaveData	_saveData;
	/// <summary>User Data.</summary>
	private UserData	_userData;
	/// <summary>UI Creator.</summary>
	private LegacyUICreator _uiCreator;
	/// <summary>bootSystemMenu.</summary>
	private bool	_bootSystemMenu;
	/// <summary>Field Context.</summary>
	private FieldContext _fieldContext;
	/// <summary>UI対象物取得オブザーバ.</summary>
	private UIControllableObserver _uiObserver;
	/// <summary>UIボックスガチャ報酬アイテムリスト.</summary>
	private LegacyUIBoxGachaRewardItemList _uiBoxGachaRewardItemList;
	/// <summary>UIボックスガチャ情報リスト.</summary>
	private LegacyUIBoxGachaInformation _uiBoxGachaInformation;
	/// <summary>UIアラート.</summary>
	private UIPopupWindow _alert;
	/// <summary>UIコンファーム.</summary>
	private UIPopupWindow _confirm;
	/// <summary>UIトレード.</summary>
	private UIFieldTrade _trade;
	/// <summary>UIお金ウィンドウ.</summary>
	private LegacyUIMoneyWindow _uiMoneyWindow;
	/// <summary>UICanvas.</summary>
	private UICanvas _uiCanvas;
	/// <summary>ガチャボックスグループId.</summary>
	private int	_groupBoxGachaId;
	/// <summary>ガチャボックスデータ.</summary>
	private UIBoxGachaData[] _uiBoxGachaDatas;
	/// <summary>Current ボックスガチャデータ Index.</summary>
	private int	_currentBoxGachaDataIndex;
	/// <summary>Selected ボックスガチャセットデータ.</summary>
	private UIBoxGachaSetData _selectedBoxGachaSetData;
	/// <summary>ボックスガチャ景品判定結果.</summary>
	private BoxGachaItemGetEvent _boxGachaItemGetResult;
	/// <summary>ボックスガチャアイテムリスト受信.</summary>
	private int	_recvBoxGachaItemList;
	/// <summary>
	/// Allocated once and reloaded from the current step by UpdateItemDataList; UpdateLineup hands
	/// it to the reward list.
	/// </summary>
	private UIBoxGachaRewardItemDataList _boxGachaRewardItemDataList = new UIBoxGachaRewardItemDataList();

	#endregion

	#region - Public -

	/// <summary>
	/// Only registers with DebugGCWatcher; all other state is set in Start and Init.
	/// </summary>
	public BoxGachaMenuMain() {
		DebugGCWatcher.Register(this);
	}

	#region <IScene>

	/// <summary>
	/// SetState(Load) runs Load at once, so master data is read and the first item-list request is
	/// sent during this call.
	/// </summary>
	public void Start(bool bootSystemMenu, int groupBoxGachaId, FieldContext fieldContext,
	                  MasterDatas masterDatas, SaveData saveData, UserData userData, LegacyUICreator uiCreator) {
		_bootSystemMenu = bootSystemMenu;
		_groupBoxGachaId	= groupBoxGachaId;
		_fieldContext	= fieldContext;
		_message	= fieldContext.messageResource;
		_masterDatas	= masterDatas;
		_saveData	= saveData;
		_userData	= userData;
		_uiCreator	= uiCreator;
		SetState(StateId.Load);
	}

	/// <summary>
	/// Releases immediately without waiting for close animations, unlike the back-button path
	/// through StateRelease.
	/// </summary>
	public void Destroy() {
		Release();
	}

	#endregion

	#region <IUpdatable>

	/// <summary>
	/// Most states poll a popup's result each frame. The two wait states are empty because network
	/// callbacks change the state directly.
	/// </summary>
	public void Update() {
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
		case StateId.ExchangeConfirm:
			StateExchangeConfirm();
			break;
		case StateId.WaitBoxGachaGet:
			StateWaitBoxGachaGet();
			break;
		case StateId.ExchangeSuccessTradeConfirmForBag:
			StateExchangeSuccessTradeConfirmForBag();
			break;
		case StateId.ExchangeSuccessTradeConfirmForWarehouse:
			StateExchangeSuccessTradeConfirmForWarehouse();
			break;
		case StateId.ExchangeSuccessTradeConfirmForComplete:
			StateExchangeSuccessTradeConfirmForComplete();
			break;
		case StateId.ExchangeAlertToUpdate:
			StateExchangeAlertToUpdate();
			break;
		case StateId.ResetConfirm:
			StateResetConfirm();
			break;
		case StateId.WaitBoxGachaReset:
			StateWaitBoxGachaReset();
			break;
		case StateId.ResetAlertToUpdate:
			StateResetAlertToUpdate();
			break;
		case StateId.Release:
			StateRelease();
			break;
		}
	}

	public bool IsFinished() {
		return (_state == StateId.Null);
	}

	#endregion

	#region <ISidePanelMenu>

	public bool IsBootSystemMenu() {
		return _bootSystemMenu;
	}

	/// <summary>
	/// Forwards the enable flag to the side panel and to both lists, which are only created in
	/// Init.
	/// </summary>
	public void TotalizedEnableStatedChanged(bool enable) {
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
		_uiBoxGachaRewardItemList.TotalizedEnableStatedChanged(enable);
		_uiBoxGachaInformation.TotalizedEnableStatedChanged(enable);
	}

	/// <summary>
	/// Skips layout while loading, before Init has created the UI, and while releasing.
	/// </summary>
	public void CalledChangedScreenSize() {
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
	/// Advances the open and close animations of the reward list and the money window once per
	/// post-update.
	/// </summary>
	public void PostUpdate() {
		_uiBoxGachaRewardItemList.UpdateAnimation();
		_uiMoneyWindow.UpdateAnimation();
	}

	public void OnPointerUpMenuButton(Briletro.ImproveUISidePanel panel, int tag) {
	}

	/// <summary>
	/// The close flag is ignored; every back press starts the close sequence.
	/// </summary>
	public void OnPointerUpMenuBackButton(bool close) {
		BackRootMenu();
	}

	#endregion

	#region <UIControllableObserverListner>

	/// <summary>
	/// A successful result is only stored here and is handled when the inventory update event
	/// arrives. Every other result is handled at once.
	/// </summary>
	public void OnRecvBoxGachaItemGetEvent(BoxGachaItemGetEvent packet) {

		BoxGachaItemGetResult result = packet.Result;
		if (result == BoxGachaItemGetResult.Success) {
			_boxGachaItemGetResult = packet;
		} else {
			RecvBoxGachaItemGet(packet);
		}
	}

	/// <summary>
	/// Restores the connecting icon and input first. On success it clears the current step's
	/// progress with ResetBoxGacha. Both branches go to ResetAlertToUpdate, which refreshes the
	/// panels when the alert is dismissed.
	/// </summary>
	public void OnRecvBoxGachaResetEvent(BoxGachaResetEvent packet) {
		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);
		switch (packet.Result) {
		case BoxGachaResetResult.Success:
			UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
			uiBoxGachaData.ResetBoxGacha();
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(115),
					_message.boxGachaMenuMessage.GetMessage(116)
			);
			SetState(StateId.ResetAlertToUpdate);
			break;
		case BoxGachaResetResult.Null:
		default:
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(117),
					_message.boxGachaMenuMessage.GetMessage(118)
			);
			SetState(StateId.ResetAlertToUpdate);
			break;
		}
	}

	/// <summary>
	/// The target step is found from the id stored in _recvBoxGachaItemList when the request was
	/// sent, not from the packet. Resetting that field to 0 lets StateLoad send the next request.
	/// For three steps: step 1 is requested in Load, then steps 2 and 3 on the frames after each
	/// reply.
	/// </summary>
	public void OnRecvBoxGachaItemListEvent(BoxGachaItemListEvent packet) {
		_fieldContext.connectingIcon.Hide();
		UIBoxGachaData uiBoxGachaData = GetBoxGachaData(_recvBoxGachaItemList);
		uiBoxGachaData.boxGachaItemList = packet;
		_recvBoxGachaItemList = 0;
	}

	#endregion

	#region <UIControllableObserverListner>

	/// <summary>
	/// Replays the success packet stored by OnRecvBoxGachaItemGetEvent, so the result windows open
	/// only after this event.
	/// </summary>
	public void OnRecvInventoryUpdateEventForBoxGacha(InventoryUpdateEvent packet) {
		RecvBoxGachaItemGet(_boxGachaItemGetResult);
	}

	#endregion

	#endregion

	#region - Private -

	/// <summary>
	/// Only Load has an entry action. For every other state the caller prepares windows or requests
	/// before calling this.
	/// </summary>
	private void SetState(StateId state) {
		_state = state;
		switch (_state) {
		case StateId.Load:
			Load();
			break;
		}
	}

	/// <summary>
	/// Builds one UIBoxGachaData per group entry in master-data order, so array position defines
	/// the step order.
	/// </summary>
	private void Load() {

		// ボックスガシャデータロード
		BoxGachaGroupData boxGachaData = _masterDatas.masterBoxGachaData.GetById(_groupBoxGachaId);
		_uiBoxGachaDatas = new UIBoxGachaData[boxGachaData.datas.Length];
		for (int i = 0; i < _uiBoxGachaDatas.Length; ++i) {
			UIBoxGachaData uiBoxGachaData = new UIBoxGachaData();
			uiBoxGachaData.boxGachaData = boxGachaData.datas[i];
			uiBoxGachaData.boxGachaLineup = _masterDatas.masterBoxGachaItemData.GetById(uiBoxGachaData.boxGachaData.boxGachaId);
			// For example, the third entry becomes step 3; steps are 1-based while indices are
			// 0-based.
			uiBoxGachaData.boxGachaStep = i + 1; // ステップ数をもとめる.
			uiBoxGachaData.boxGachaSets = new UIBoxGachaSetData[2]; // ボックスガチャセットを作る
			uiBoxGachaData.boxGachaSets[0] = new UIBoxGachaSetData(BoxGachaSetSingleId, 1);
			// The stack value is both the order count sent to the server and the multiplier
			// applied to the shown cost.
			uiBoxGachaData.boxGachaSets[1] = new UIBoxGachaSetData(BoxGachaSetContinuousId, 10);
			_uiBoxGachaDatas[i] = uiBoxGachaData;
		}

		// 初期ボックスのBoxGachaItemListをリクエストする
		SendBoxGachaItemList(_uiBoxGachaDatas[0].boxGachaData.boxGachaId);

		// Disables the side panel while data loads; Init enables it again.
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
	}

	private void Init() {

		// Registered here because PostUpdate needs the reward list and money window, which are
		// created later in this same call.
		GameMain.Instance.AddPostUpdatable(this);

		// UI Canvas.
		_uiCanvas = UICanvasManager.getInstance().getCanvas(14);

		// Ui Observer.
		_uiObserver = new UIControllableObserver(_uiCanvas, this);
		// The observer receives this instance, and it is the source of the network event callbacks
		// below.
		UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

		_uiMoneyWindow = new LegacyUIMoneyWindow(UICanvasManager.getInstance().getCanvas(16), MoneyWindowType.Status, 
			_uiCreator, _userData.inventory);
		_uiMoneyWindow.StartOpenAnimation();

		// ボックスガチャ情報リスト.
		_uiBoxGachaInformation = new LegacyUIBoxGachaInformation(_uiCanvas, _uiCreator);
		
		// ボックスガチャ報酬アイテムリスト.
		_uiBoxGachaRewardItemList = new LegacyUIBoxGachaRewardItemList(_uiCanvas, _message, _uiCreator);
		// The reward list's reset button leads to OnPointerUpBoxGachaRewardItem and the reset
		// confirm.
		_uiBoxGachaRewardItemList.pointerUpResetCallBack = new LegacyUIBoxGachaRewardItemList.OnPointerUpResetCallBack(OnPointerUpBoxGachaRewardItem);
		
		CreateRootMenu();
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
		// Must run after both lists exist, because it reads their sizes.
		LocateObjects();

		// 現在のステップ_currentBoxGachaDataIndexをもとめる
		_currentBoxGachaDataIndex = _uiBoxGachaDatas.Length - 1; // 初期は最終ステップを表示
		for (int i = 0; i < _uiBoxGachaDatas.Length; ++i) { // 1件でも購入可能であればそのステップを表示する.
			UIBoxGachaData uiBoxGachaData = _uiBoxGachaDatas[i];
			// For example, remaining reset limits of [0, 3, 5] select index 1. If all are 0, the
			// last step stays selected.
			if (uiBoxGachaData.GetResetBuyLimitRemain() > 0) {
				_currentBoxGachaDataIndex = i;
				break;
			}
		}

		// UpdateInformation sets purchaseAvailable, which UpdateLineup reads for the reset button,
		// and UpdateItemDataList must fill the list before UpdateLineup shows it.
		UpdateInformation();
		UpdateItemDataList();
		UpdateLineup();
		_uiBoxGachaRewardItemList.StartOpenAnimation();
		_uiBoxGachaInformation.StartOpenAnimation();

		SetState(StateId.Update);
	}

	/// <summary>
	/// Each member is null-checked and then cleared, so this can run from both Destroy and
	/// StateRelease and can safely be called a second time.
	/// </summary>
	private void Release() {

		GameMain.Instance.RemovePostUpdatable(this);

		if (_uiObserver != null) {
			_uiObserver.setDestroyImmediately();
			_uiObserver = null;
		}

		if (_uiBoxGachaInformation != null) {
			_uiBoxGachaInformation.Destroy();
			_uiBoxGachaInformation = null;
		}

		if (_uiBoxGachaRewardItemList != null) {
			_uiBoxGachaRewardItemList.Destroy();
			_uiBoxGachaRewardItemList = null;
		}

		if (_trade != null) {
			_trade.setDestroyImmediately();
			_trade = null;
		}

		if (_alert != null) {
			_alert.setDestroyImmediately();
			_alert = null;
		}

		if (_confirm != null) {
			_confirm.setDestroyImmediately();
			_confirm = null;
		}

		if (_uiMoneyWindow != null) {
			_uiMoneyWindow.Destroy();
			_uiMoneyWindow = null;
		}
	}

	private void StateLoad() {

		// A nonzero value means a request is still outstanding, so nothing is sent until its reply
		// clears it.
		if (_recvBoxGachaItemList == 0) {
			// 必要なものが揃ったか確認
			for (int i = 0; i < _uiBoxGachaDatas.Length; ++i) {
				UIBoxGachaData uiBoxGachaData = _uiBoxGachaDatas[i];
				if (uiBoxGachaData.boxGachaItemList == null) {
					// 足りない分を受信する
					SendBoxGachaItemList(uiBoxGachaData.boxGachaData.boxGachaId);
					// Returns after one send, so requests are sent one at a time rather than all
					// at once.
					return;
				}
			}
			SetState(StateId.Init);
		}
	}

	private void StateInit() {
		Init();
	}

	private void StateUpdate() {
		int gachaSetIndex;
		// A button press takes priority, and the panels skip their own Update on that frame.
		if (_uiBoxGachaInformation.GetExchangePushedFlag(out gachaSetIndex)) {
			OnPointerUpBoxGachaSetItem(gachaSetIndex);
		} else {
			_uiBoxGachaRewardItemList.Update();
			_uiBoxGachaInformation.Update();
		}
	}

	private void StateExchangeConfirm() {
		UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
		if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
			// Suspending hides the window for reuse; ShowTradeWindow resumes it next time.
			_trade.setSuspendImmediately();
			if (result == UIFieldTrade.BUTTON_RESULT.YES) {
				UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
				// Sends the selected set's stack as the order count, 1 or 10 for the sets built in
				// Load.
				SendBoxGachaItemGet(uiBoxGachaData.boxGachaData.boxGachaId, _selectedBoxGachaSetData.stack);
				// Input stays disabled until RecvBoxGachaItemGet turns it back on.
				_uiObserver.setEnableControl(false);
				SetState(StateId.WaitBoxGachaGet);
			} else if (result == UIFieldTrade.BUTTON_RESULT.NO) {
				// Cancel refreshes only the information panel, because nothing was bought.
				UpdateInformation();
				SetState(StateId.Update);
			}
		}
	}

	private void StateWaitBoxGachaGet() {
	}

	private void StateExchangeSuccessTradeConfirmForBag() {
		UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
		if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
			_trade.setSuspendImmediately();
			// After the bag window, the storage window comes next if any storage items were won.
			// Otherwise the completion window follows if a completion reward exists, and otherwise
			// the step-up check runs.
			if (_boxGachaItemGetResult.GetStorageItem.Length > 0) {
				TransitionExchangeSuccessTradeConfirmForWarehouse();
			} else if (IsExchangeComplete(_boxGachaItemGetResult)) {
				TransitionExchangeSuccessTradeConfirmForComplete();
			} else {
				UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
				// Moves to the next step only when there are several steps, this is not the last
				// one, and this step's reset limit is used up.
				if (ExistsNextStepupBoxGacha(uiBoxGachaData)) {
					NextStepupBoxGacha();
					TransitionExchangeNextStepAlert();
				} else {
					UpdateInformation();
					UpdateItemDataList();
					UpdateLineup();
					SetState(StateId.Update);
				}
			}
		}
	}

	private void StateExchangeSuccessTradeConfirmForWarehouse() {
		UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
		if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
			_trade.setSuspendImmediately();
			// Storage is the second window, so only completion and the step-up check remain.
			if (IsExchangeComplete(_boxGachaItemGetResult)) {
				TransitionExchangeSuccessTradeConfirmForComplete();
			} else {
				UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
				if (ExistsNextStepupBoxGacha(uiBoxGachaData)) {
					NextStepupBoxGacha();
					TransitionExchangeNextStepAlert();
				} else {
					UpdateInformation();
					UpdateItemDataList();
					UpdateLineup();
					SetState(StateId.Update);
				}
			}
		}
	}

	private void StateExchangeSuccessTradeConfirmForComplete() {
		UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
		if (result != UIFieldTrade.BUTTON_RESULT.NONE) {
			_trade.setSuspendImmediately();
			UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
			// After the completion reward, either the next-step alert or the final completion
			// alert follows; both return to Update through ExchangeAlertToUpdate.
			if (ExistsNextStepupBoxGacha(uiBoxGachaData)) {
				NextStepupBoxGacha();
				TransitionExchangeNextStepAlert();
			} else {
				TransitionExchangeCompleteAlert();
			}
		}
	}

	private void StateExchangeAlertToUpdate() {
		int result = _alert.getResult();
		// A result of -1 means the alert has not been answered yet.
		if (result != -1) {
			_alert.setSuspendImmediately();
			UpdateInformation();
			UpdateItemDataList();
			UpdateLineup();
			SetState(StateId.Update);
		}
	}

	private void StateResetConfirm() {
		int result = _confirm.getResult();
		if (result != -1) {
			_confirm.setSuspendImmediately();
			// 1 sends the reset request and 0 returns to idle; -1 keeps waiting.
			if (result == 1) {
				UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
				SendBoxGachaReset(uiBoxGachaData.boxGachaData.boxGachaId);
				_uiObserver.setEnableControl(false);
				SetState(StateId.WaitBoxGachaReset);
			} else if (result == 0) {
				UpdateInformation();
				SetState(StateId.Update);
			}
		}
 	}

	private void StateWaitBoxGachaReset() {
	}

	private void StateResetAlertToUpdate() {
		int result = _alert.getResult();
		if (result != -1) {
			_alert.setSuspendImmediately();
			UpdateInformation();
			UpdateItemDataList();
			UpdateLineup();
			SetState(StateId.Update);
		}
 	}

	private void StateRelease() {
		// Waits only for the two lists' close animations; the money window's animation is not
		// checked.
		if (_uiBoxGachaRewardItemList.IsAnimation() || _uiBoxGachaInformation.IsAnimation()) {
			return;
		}

		Release();
		// Enables the side panel again before finishing, because Load disabled it.
		_fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);
		SetState(StateId.Null);
	}

	private void SendBoxGachaItemGet(int boxGachaId, int orderCount) {
		_fieldContext.sendBuffer.SendBoxGachaItemGet(boxGachaId, orderCount);
		// The connecting icon stays visible until the matching callback hides it.
		_fieldContext.connectingIcon.Show();
	}

	private void SendBoxGachaReset(int boxGachaId) {
		_fieldContext.sendBuffer.SendBoxGachaReset(boxGachaId);
		_fieldContext.connectingIcon.Show();
	}

	private void SendBoxGachaItemList(int boxGachaId) {
		// Stores the requested id, which marks a request as pending; OnRecvBoxGachaItemListEvent
		// uses it to find the step and then sets it back to 0.
		_recvBoxGachaItemList = boxGachaId;
		_fieldContext.sendBuffer.SendBoxGachaItemList(boxGachaId);
		_fieldContext.connectingIcon.Show();
	}

	/// <summary>
	/// Reached directly for failures and, for success, only through the inventory update event.
	/// </summary>
	private void RecvBoxGachaItemGet(BoxGachaItemGetEvent packet) {

		_fieldContext.connectingIcon.Hide();
		_uiObserver.setEnableControl(true);

		switch (packet.Result) {
		case BoxGachaItemGetResult.Success:
			UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
			// Refreshes the money window from the current inventory.
			_uiMoneyWindow.SetStatus(_userData.inventory);
			// 取得したアイテムをセットする
			for (int i = 0; i < packet.GetBagItem.Length; ++i) {
				uiBoxGachaData.AddReceivedReward(packet.GetBagItem[i]);
			}
			for (int i = 0; i < packet.GetStorageItem.Length; ++i) {
				uiBoxGachaData.AddReceivedReward(packet.GetStorageItem[i]);
			}
			// Marks the step's list as completed when the packet carries any completion reward in
			// the bag or in storage.
			if (IsExchangeComplete(packet)) {
				uiBoxGachaData.boxGachaItemList.IsGetComp = true;
			}
			// For example, a packet with no bag items but with storage items opens the storage
			// window first. A packet with nothing at all still opens an empty bag window, so a
			// result is always shown.
			if (packet.GetBagItem.Length > 0) {
				TransitionExchangeSuccessTradeConfirmForBag();
			} else if (packet.GetStorageItem.Length > 0) {
				TransitionExchangeSuccessTradeConfirmForWarehouse();
			} else if (IsExchangeComplete(packet)) {
				TransitionExchangeSuccessTradeConfirmForComplete();
			} else {
				TransitionExchangeSuccessTradeConfirmForBag();
			}
			break;
		// All failures share one alert title and differ only in the body message, then return to
		// idle through ExchangeAlertToUpdate.
		case BoxGachaItemGetResult.HaveNotCostItem:
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(12),
					_message.boxGachaMenuMessage.GetMessage(13)
			);
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case BoxGachaItemGetResult.EmptyGachaBox:
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(12),
					_message.boxGachaMenuMessage.GetMessage(14)
			);
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case BoxGachaItemGetResult.ItemBagOrStorageFull:
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(12),
					_message.boxGachaMenuMessage.GetMessage(15)
			);
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		case BoxGachaItemGetResult.Null:
		default:
			ShowAlert(_message.boxGachaMenuMessage.GetMessage(12),
					_message.boxGachaMenuMessage.GetMessage(16)
			);
			SetState(StateId.ExchangeAlertToUpdate);
			break;
		}
	}

	private void BackRootMenu() {
		// Input is disabled at once so no further button presses are handled during the close
		// animations.
		_uiObserver.setEnableControl(false);
		_fieldContext.uiField.uiImproveSidePanel.PopPanel();

		_uiBoxGachaRewardItemList.StartCloseAnimation();
		_uiBoxGachaInformation.StartCloseAnimation();
		_uiMoneyWindow.StartCloseAnimation();
		SetState(StateId.Release);
	}
	private void LocateObjects() {

		// Right and top are negated, so the values below are built from these signed edges.
		float left		= _uiCanvas.getCoords().getLeftX();
		float right		= -_uiCanvas.getCoords().getRightX();
		float top		= -_uiCanvas.getCoords().getTopY();
		float bottom	= _uiCanvas.getCoords().getBottomY();

		// The reward list is centred at offset plus half its width, so its left edge sits 144
		// units inside the canvas's left edge. Its bottom edge sits 2 units below the bottom
		// value.
		float offset = left + 160.0f - 16.0f;
		_uiBoxGachaRewardItemList.SetPosition(offset + (_uiBoxGachaRewardItemList.GetSize().x * 0.5f),
		                                      bottom + (_uiBoxGachaRewardItemList.GetSize().y * 0.5f) - 2.0f);


		// With a panel height of 200, top 500 and canvas height 1000, landscape gives y = 500 +
		// 100 + 80 - 1000 = -320, while portrait gives 500 - 100 - 80 = 320.
		if (Hardware.IsLandscape()) {
			float height = _uiCanvas.getCoords().getHeight();
			_uiBoxGachaInformation.SetPosition(right - (_uiBoxGachaInformation.GetSize().x * 0.5f),
			                                   top + (_uiBoxGachaInformation.GetSize().y * 0.5f) + 80.0f - height);
		} else {
			_uiBoxGachaInformation.SetPosition(right - (_uiBoxGachaInformation.GetSize().x * 0.5f), 
			                                  top - (_uiBoxGachaInformation.GetSize().y * 0.5f) - 80.0f);
		}

		_uiMoneyWindow.LocateObject();
	}

	private void CreateRootMenu() {
		SidePanelData data = new SidePanelData(this);
		// Pushing this panel makes this instance receive the side panel's button callbacks.
		_fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
	}
	private void UpdateItemDataList() {
		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
		// Reloads the shared list from the current step, so it must be called again after a step
		// change or a reset.
		_boxGachaRewardItemDataList.Load(uiBoxGachaData, _masterDatas);
	}
	private void UpdateLineup() {

		// ボックスガシャ景品リスト部分の更新

		_uiBoxGachaRewardItemList.UpdateItemList(_boxGachaRewardItemDataList);

		// ラインナップ リセットボタン
		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
		int boxGachaStepMax = GetBoxGachaStepMax();			// ステップ最大数

		// タイトルの設定
		string title;					// ラインナップ タイトル.
		string explanation;				// ラインナップ 説明.
		// With more than one step, the title and explanation include the step number. A
		// single-step box uses the messages without a step.
		if (boxGachaStepMax > 1) {
			title		= TextUtil.Replace(_message.boxGachaMenuMessage.GetMessage(103),
				uiBoxGachaData.boxGachaStep.ToString()
			);
			explanation = TextUtil.Replace(_message.boxGachaMenuMessage.GetMessage(104),
				uiBoxGachaData.boxGachaData.name, uiBoxGachaData.boxGachaStep.ToString()
			);
		} else {
			title		= _message.boxGachaMenuMessage.GetMessage(101);
			explanation = TextUtil.Replace(_message.boxGachaMenuMessage.GetMessage(102),
				uiBoxGachaData.boxGachaData.name
			);
		}
		_uiBoxGachaRewardItemList.SetTitle(title);
		_uiBoxGachaRewardItemList.SetExplanation(explanation);

		// リセットボタンの表示
		bool isActiveResetButton;
		// For example, with 3 steps the button is hidden on steps 1 and 2. On step 3 it is shown
		// only if the item list has entries and the data allows a reset.
		if (boxGachaStepMax > 1 && uiBoxGachaData.boxGachaStep < boxGachaStepMax) {
			isActiveResetButton = false;
		} else { // ステップ1または最後のステップの場合表示する
			if (uiBoxGachaData.boxGachaItemList.ItemStateList.Length > 0) {
				isActiveResetButton = uiBoxGachaData.boxGachaData.IsResetGachaBox();
			} else {
				isActiveResetButton = false;
			}
		}
		bool isResetButtonEnabled;
		if (isActiveResetButton) {
			// A visible button is enabled only within the period checked by the last
			// UpdateInformation call.
			isResetButtonEnabled = uiBoxGachaData.purchaseAvailable;
		} else {
			isResetButtonEnabled = false;
		}
		_uiBoxGachaRewardItemList.SetActiveResetButton(isActiveResetButton);
		_uiBoxGachaRewardItemList.SetResetButtonEnabled(isResetButtonEnabled);
	}

	private void UpdateInformation() {

		// ボックスガシャ情報部分の更新

		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();

		// 開催期間かどうかもとめる
		bool purchaseAvailable = uiBoxGachaData.boxGachaData.IsInnerInterval(_fieldContext.serverDateTime.Ticks);
		uiBoxGachaData.purchaseAvailable = purchaseAvailable;

		_uiBoxGachaInformation.SetBoxGachaData(uiBoxGachaData, _masterDatas, _saveData, _userData.inventory, _message);

		// ボックスガシャセットを更新する.
		for (int i = 0; i < uiBoxGachaData.boxGachaSets.Length; ++i) {
			UIBoxGachaSetData boxGachaSet = uiBoxGachaData.boxGachaSets[i];
			// Button indices match boxGachaSets. For example, with 7 purchases left the 10-stack
			// set is disabled while the single set can stay enabled.
			_uiBoxGachaInformation.SetExchangeButtonEnabled(i, purchaseAvailable && IsExchangeAvailable(uiBoxGachaData, boxGachaSet.stack));
		}
	}

	private void ShowAlert(string title, string msg) {
		// The popup is created once and resumed afterwards, so the title and text are set again on
		// every call.
		if (_alert == null) {
			_alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(101));
			_alert.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_alert);
		} else {
			_alert.resume();
		}
		_alert.setTitle(title);
		_alert.setText(msg);
		_alert.setDefaultPosition();
	}

	private void ShowConfirm(string title, string msg) {
		if (_confirm == null) {
			_confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, _message.commonMessage.GetMessage(103),  _message.commonMessage.GetMessage(102));
			_confirm.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_confirm);
		} else {
			_confirm.resume();
		}
		_confirm.setTitle(title);
		_confirm.setText(msg);
		_confirm.setDefaultPosition();
	}

	private void ShowTradeWindow(string noTitle, string yesTitle) {
		// The window is created once and reused; button 0 holds the yes text and button 1 the no
		// text.
		if (_trade == null) {
			_trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(26), _message, _masterDatas);
			_trade.setEnableAlertBack(true);
			UIGlobal.uiManager.instantiateAndAdd(_trade);
		} else {
			_trade.resume();
		}
		_trade.getButton(1).setText(noTitle);
		_trade.getButton(0).setText(yesTitle);
	}

	private void ShowTradeWindow() {
		ShowTradeWindow(_message.commonMessage.GetMessage(105),	// いいえ
				_message.commonMessage.GetMessage(104)	// はい
		);
	}

	/// <summary>
	/// Multiplies each per-unit cost by quantity. For example, costItemNum 3, costZell 100 and
	/// quantity 10 give an item stack of 30 and 1000 gold. The item entry is added only when
	/// costItemId is nonzero.
	/// </summary>
	private TradeData CreateTradeData(BoxGachaData boxGachaData, int quantity) {
		// アイテム作成
		TradeData tradeData = new TradeData();
		if (boxGachaData.costItemId != 0) {
			tradeData.items = new UniqueItemData[1];
			UniqueItemData itemData = new UniqueItemData();
			itemData.itemId = boxGachaData.costItemId;
			itemData.stack = boxGachaData.costItemNum * quantity;
			tradeData.items[0] = itemData;
		}
		tradeData.gold = boxGachaData.costZell * quantity;
		tradeData.kariGold = boxGachaData.costKariGold * quantity;
		return tradeData;
	}

	/// <summary>
	/// Each won entry is matched to the lineup by uniqueId, and only the first match is used. For
	/// example, itemNum 2 with a Stack of 3 gives an item stack of 6. Entries with no match add
	/// nothing.
	/// </summary>
	private TradeData CreateTradeData(BoxGachaItemLineupData lineup, BoxGachaItemMstIdWithStackParameter[] statusList) {
		TradeData tradeData = new TradeData();
		System.Collections.Generic.List<UniqueItemData> bag = new System.Collections.Generic.List<UniqueItemData>();
		int gold = 0;
		for (int j = 0; j < statusList.Length; ++j) {
			BoxGachaItemMstIdWithStackParameter status = statusList[j];
			for (int i = 0; i < lineup.items.Length; ++i) {
				BoxGachaItemData data = lineup.items[i];
				if (data.uniqueId == status.gachaItemMstId) {
					if (data.itemId != 0) {
						UniqueItemData item = new UniqueItemData();
						item.itemId = data.itemId;
						item.stack = data.itemNum * status.Stack;
						item.overLimit = 0;	// 超過分
						item.buildup = data.itemLevel;
						bag.Add(item);
					}
					if (data.zell > 0) {
						// Gold is the lineup amount times the stack won, the same as items.
						gold += data.zell * status.Stack;
					}
					break;
				}
			}
		}
		tradeData.items = bag.ToArray();
		tradeData.gold = gold;
		return tradeData;
	}

	/// <summary>
	/// ポインターメニュー.
	/// </summary>
	private void OnPointerUpMenu(int tag) {

	}

	/// <summary>
	/// ポインターアイテム.
	/// </summary>
	/// <param name="gachaSetIndex">Gacha set index.</param>
	private void OnPointerUpBoxGachaSetItem(int gachaSetIndex) {

		SoundManager.PlaySE(SoundData.Id.SE_1004_OK);

		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
		// The index comes from the information panel's buttons and selects the set whose stack is
		// later sent and charged.
		_selectedBoxGachaSetData = uiBoxGachaData.boxGachaSets[gachaSetIndex];
		ShowTradeWindow();
		// The purchase cost goes in the third argument here, while the result windows put rewards
		// in the second argument.
		_trade.setTradeData(TradeType.BoxGacha, new TradeData(), CreateTradeData(uiBoxGachaData.boxGachaData, _selectedBoxGachaSetData.stack));
		_trade.setTitle(_message.boxGachaMenuMessage.GetMessage(4));
		_trade.SetEnableCancelButton(true);
		SetState(StateId.ExchangeConfirm);
	}

	private void OnPointerUpBoxGachaRewardItem() {
		SoundManager.PlaySE(SoundData.Id.SE_1004_OK);
		ShowConfirm(_message.boxGachaMenuMessage.GetMessage(113),
			_message.boxGachaMenuMessage.GetMessage(114)
		);
		// ResetConfirm polls this confirm window's result from the next frame on.
		SetState(StateId.ResetConfirm);
	}

	private void TransitionExchangeSuccessTradeConfirmForBag() {
		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
		ShowTradeWindow();
		// Shows the bag rewards won; with cancel disabled the only choice is to confirm and
		// continue.
		_trade.setTradeData(TradeType.None, CreateTradeData(uiBoxGachaData.boxGachaLineup, _boxGachaItemGetResult.GetBagItem), new TradeData());
		_trade.setTitle(_message.boxGachaMenuMessage.GetMessage(5));
		_trade.SetEnableCancelButton(false);
		SetState(StateId.ExchangeSuccessTradeConfirmForBag);
	}

	private void TransitionExchangeSuccessTradeConfirmForWarehouse() {
		UIBoxGachaData uiBoxGachaData = GetCurrentBoxGachaData();
		ShowTradeWindow();
		_trade.setTradeData(TradeType.None, CreateTradeData(uiBoxGachaData.boxGachaLineup, _boxGachaItemGetResult.GetStorageItem), new TradeData());
		_trade.setTitle(_message.boxGachaMenuMessage.GetMessage(6));
		_trade.SetEnableCancelButton(false);
		SetState(StateId.ExchangeSuccessTradeConfirmForWarehouse);
	}

	private void TransitionExchangeSuccessTradeConfirmForComplete() {
		ShowTradeWindow();
		TradeData tradeData = new TradeData();
		string msg;
		// Prefers the bag completion reward, then the storage one; if neither has content, it
		// falls back to the bag packet.
		if (IsExchangeCompleteByTrade(_boxGachaItemGetResult.GetBagCompleteItem)) {
			tradeData.FromPacket(_boxGachaItemGetResult.GetBagCompleteItem);
			msg = _message.boxGachaMenuMessage.GetMessage(7);
		} else if (IsExchangeCompleteByTrade(_boxGachaItemGetResult.GetStorageCompleteItem)) {
			tradeData.FromPacket(_boxGachaItemGetResult.GetStorageCompleteItem);
			msg = _message.boxGachaMenuMessage.GetMessage(18);
		} else {
			tradeData.FromPacket(_boxGachaItemGetResult.GetBagCompleteItem);
			msg = _message.boxGachaMenuMessage.GetMessage(7);
		}
		_trade.setTradeData(TradeType.None, tradeData, new TradeData());
		_trade.setTitle(msg);
		_trade.SetEnableCancelButton(false);
		SetState(StateId.ExchangeSuccessTradeConfirmForComplete);
	}

	private void TransitionExchangeNextStepAlert() {
		ShowAlert(_message.boxGachaMenuMessage.GetMessage(8),
					_message.boxGachaMenuMessage.GetMessage(9)
		);
		SetState(StateId.ExchangeAlertToUpdate);
	}

	private void TransitionExchangeCompleteAlert() {
		ShowAlert(_message.boxGachaMenuMessage.GetMessage(10),
					_message.boxGachaMenuMessage.GetMessage(11)
		);
		SetState(StateId.ExchangeAlertToUpdate);
	}

	// 標準コスト支払える数をもとめる
	//   対象のコストのうち最も支払える数
	private int GetExchangeCostCount(BoxGachaData boxGachaData) {
		// Starts at a cap of 100 and takes the minimum of holdings divided by cost for each cost
		// that applies, using integer division. For example, 25 items at cost 3 gives 8 and 1000
		// gold at 100 gives 10, so the result is 8. A box with no costs returns 100.
		int result = 100;
		if (boxGachaData.costItemId != 0) {
			int x = _userData.inventory.bag.CheckExistCountByMstId(boxGachaData.costItemId);
			int y = boxGachaData.costItemNum;
			result = Mathf.Min(result, x / y);
		}
		if (boxGachaData.costZell > 0) {
			int x = _userData.inventory.gold.money;
			int y = boxGachaData.costZell;
			result = Mathf.Min(result, x / y);
		}
		if (boxGachaData.costKariGold > 0) {
			int x = _userData.inventory.kariGold.money;
			int y = boxGachaData.costKariGold;
			result = Mathf.Min(result, x / y);
		}
		return result;
	}

	/// <summary>
	/// Linear search by id; it returns null when no step matches.
	/// </summary>
	private UIBoxGachaData GetBoxGachaData(int boxGachaId) {
		// ボックスガチャデータを参照
		for (int i = 0; i < _uiBoxGachaDatas.Length; ++i) {
			UIBoxGachaData uiBoxGachaData = _uiBoxGachaDatas[i];
			if (uiBoxGachaData.boxGachaData.boxGachaId == boxGachaId) {
				return uiBoxGachaData;
			}
		}
		return null;
	}

	private UIBoxGachaData GetCurrentBoxGachaData() {
		return _uiBoxGachaDatas[_currentBoxGachaDataIndex];
	}

	/// <summary>
	/// The number of steps equals the number of group entries built in Load.
	/// </summary>
	private int GetBoxGachaStepMax() {
		return _uiBoxGachaDatas.Length;
	}

	private bool IsExchangeComplete(BoxGachaItemGetEvent packet) {
		// バッグ
		if (IsExchangeCompleteByTrade(packet.GetBagCompleteItem)) {
			return true;
		}
		// 貴重品BOX
		if (IsExchangeCompleteByTrade(packet.GetStorageCompleteItem)) {
			return true;
		}

		return false;
	}

	private bool IsExchangeCompleteByTrade(TradePacketParameter packet) {
		// Any positive amount or any item counts as a completion reward.
		if (packet.gold > 0 || packet.gem > 0 || packet.kariGold > 0 || packet.itemDatas.Length > 0) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// 交換可能かどうかもとめる.
	/// </summary>
	/// <param name="boxGachaData">Box gacha data.</param>
	/// <param name="stack">Stack.</param>
	private bool IsExchangeAvailable(UIBoxGachaData boxGachaData, int stack) {
		// 購入可能な数すべてから個数指定した数が買える.
		int buyLimitRemain = boxGachaData.GetTotalBuyLimitRemain();
		// Both the remaining total buy limit and the affordable count must cover the stack. For
		// example, with 12 remaining and 8 affordable, a stack of 10 fails while a stack of 1
		// passes.
		if (buyLimitRemain >= stack) {
			int costCount = GetExchangeCostCount(boxGachaData.boxGachaData);
			return (costCount >= stack);
		}
		return false;
	}

	private void NextStepupBoxGacha () {
		// Only called after ExistsNextStepupBoxGacha returns true, so the index stays inside the
		// step array.
		_currentBoxGachaDataIndex++;
	}

	private bool ExistsNextStepupBoxGacha(UIBoxGachaData boxGachaData) {
		int boxGachaStepMax = GetBoxGachaStepMax();
		// A single-step box or the last step never advances; otherwise the step's reset limit must
		// be used up.
		if (boxGachaStepMax > 1 && boxGachaData.boxGachaStep < boxGachaStepMax) {
			if (boxGachaData.GetResetBuyLimitRemain() <= 0) {
				return true;
			}
		}
		return false;
	}

	#endregion
}
}
