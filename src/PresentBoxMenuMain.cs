/*
 * Runs a side-panel menu that lists the entries waiting in a present box, lets the player claim
 * one entry or every listed entry, and pages, sorts and filters the list. Update is called each
 * frame and runs a state machine. It moves from Load, which waits for box data, to Init, which
 * builds the list, then to Update, and from there through confirmation, claim-waiting, alert and
 * reload states. Release tears the menu down and sets Null, which IsFinished reports. A claim
 * queues entries in _useItems, and each successful inventory reply removes the head entry and
 * sends the next request. Page-button changes always request a twenty-entry page from the server
 * and wait for OnRecvDeliveryBoxEvent to set _recvPresentBox; with a network version later than 22
 * the first load, sort, filter and post-claim refresh do the same, otherwise the locally held box
 * is listed again.
 */
using System.Collections.Generic;

namespace Briletro
{
    public class PresentBoxMenuMain : ISidePanelMenu, UIControllableObserverListner, IScene
    {
        /// <summary>
        /// Number of entries per page; UpdatePages divides by it and SendItemPresentBoxPage
        /// multiplies by it to build the requested index range.
        /// </summary>
        private const int ViewPageItemMax = 20;

        /// <summary>
        /// Current state, written only through SetState and dispatched each frame by Update.
        /// </summary>
        private StateId _state;

        private FieldMessageResource _message;
        private LegacyUICreator _uiCreator;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private UserData _userData;
        private GameConfigData _gameConfigData;

        /// <summary>
        /// Passed in through Start and only reported back by IsBootSystemMenu.
        /// </summary>
        private bool _bootSystemMenu;

        private LegacyUIPresentBoxItemList _uiPresentBoxList;
        /// <summary>
        /// Entries being claimed, in the order they are sent; the head entry is the one whose
        /// delivery request is outstanding. SelectItem and the take-all confirmation clear and
        /// refill it.
        /// </summary>
        private readonly List<UIPresentBoxItemData> _useItems = new  List<UIPresentBoxItemData>();

        private FieldContext _fieldContext;
        private UICanvas _uiCanvas;
        private UIControllableObserver _uiObserver;

        private AnimationPostUpdateable _animation;
        private UIPopupWindow _confirm;
        private UIPopupWindow _alert;
        private UIFieldTrade _trade;

        private LegacyUISortFilterItem _uiPresentBoxFilterPopup;
        private LegacyUISortFilterPresentBox _uiPresentBoxSortPopup;

        /// <summary>
        /// Counts successful claims while the menu is open; a nonzero count makes BackRootMenu
        /// request a fresh delivery box on close.
        /// </summary>
        private int _receivingCount;

        /// <summary>
        /// Set false before a page request and true when box data arrives (or at once in Load for
        /// older network versions); StateLoad and StateReload poll it to continue.
        /// </summary>
        private bool _recvPresentBox;
        /// <summary>
        /// Set by RecvToReloadPage so that StateReload restores the previous scroll position once,
        /// after the reloaded page is listed.
        /// </summary>
        private bool _restoreScroll;

        /// <summary>
        /// TaleAllConfirm waits on the take-all popup; WaitItemUseInventory does nothing per frame
        /// and leaves progress to the inventory reply handler; Alert returns straight to Update,
        /// while AlertToUpdate refreshes the list first.
        /// </summary>
        private enum StateId
        {
            Null,
            Load,
            Init,
            Update,
            Reload,
            UseConfirm,
            TaleAllConfirm,
            WaitItemUseInventory,
            Alert,
            AlertToUpdate,
            Release,
        }

        public PresentBoxMenuMain()
        {
            DebugGCWatcher.Register(this);
        }

        /// <summary>
        /// Stores the shared objects and enters Load, which may already send the first page
        /// request; everything else is built later by Update calls.
        /// </summary>
        public void Start(bool bootSystemMenu, FieldContext fieldContext, LegacyUICreator uiCreator, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData)
        {
            _bootSystemMenu = bootSystemMenu;
            _fieldContext = fieldContext;
            _message = fieldContext.messageResource;
            _uiCreator = uiCreator;
            _masterDatas = masterDatas;
            _saveData = saveData;
            _userData = userData;
            _gameConfigData = gameConfigData;
            // The list and the input observer are placed on this canvas in Init, and LocateObjects
            // reads its coordinates.
            _uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasName.COUNTER_TEMP);

            SetState(StateId.Load);
        }

        public void Destroy()
        {
            Release();
        }

        /// <summary>
        /// Each call runs the handler of the current state once; Null and WaitItemUseInventory do
        /// nothing here.
        /// </summary>
        public void Update()
        {
            switch (_state)
            {
                case StateId.Load: StateLoad(); break;
                case StateId.Init: StateInit(); break;
                case StateId.Update: StateUpdate(); break;
                case StateId.Reload: StateReload(); break;
                case StateId.UseConfirm: StateUseConfirm(); break;
                case StateId.TaleAllConfirm: StateTaleAllConfirm(); break;
                case StateId.WaitItemUseInventory: StateWaitItemUseInventory(); break;
                case StateId.Alert: StateAlert(); break;
                case StateId.AlertToUpdate: StateAlertToUpdate(); break;
                case StateId.Release: StateRelease(); break;
            }
        }

        public void UpdateAnimation()
        {
            _uiPresentBoxList.UpdateAnimation();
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
        /// Pushes the enable flag to the side panel, the list and any popup that exists; the popups
        /// are created lazily on their first button press, so they may still be null.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(enable);
            _uiPresentBoxList.TotalizedEnableStatedChanged(enable);

            if (_uiPresentBoxFilterPopup != null)
            {
                _uiPresentBoxFilterPopup.SetEnableControl(enable);
            }
            if (_uiPresentBoxSortPopup != null)
            {
                _uiPresentBoxSortPopup.SetEnableControl(enable);
            }
        }

        /// <summary>
        /// Repositions the list after a resize, except in Load and Init, before the list is built,
        /// and in Release, while the close animation runs.
        /// </summary>
        public void CalledChangedScreenSize()
        {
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
        }

        /// <summary>
        /// Every back press closes the whole menu, whatever the value of close.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            BackRootMenu();
        }

        #region  UIEventHandler

        /// <summary>
        /// Handles the reply to one delivery request. On Ok the head entry leaves both the local
        /// box and the queue, and the next queued entry is sent, so taking three entries costs
        /// three round trips. Once the queue is empty or a reply fails, the connecting icon is
        /// hidden, control is re-enabled and the list is refreshed, either directly or after an
        /// alert in AlertToUpdate.
        /// </summary>
        public void OnRecvInventoryUpdateEventForRecieveDelivery(InventoryUpdateEvent packet)
        {
            if (packet.responseCode == InventoryUpdateResponseCode.Ok)
            {
                _userData.presentBox.RemoveItem(_useItems[0].boxId);
                _useItems.RemoveAt(0);
                _receivingCount++;
                if (0 < _useItems.Count)
                {
                    UIPresentBoxItemData itemData = _useItems[0];
                    // Room is checked again for every later entry because the earlier claims may
                    // have filled the bag. Stopping here shows field message 901 and enters
                    // AlertToUpdate, so the list still refreshes with what was already received.
                    if (IsItemFull(itemData.itemId))
                    {
                        string messageText = _message.fieldMessage.GetMessage(901);
                        _fieldContext.connectingIcon.Hide();
                        _uiObserver.setEnableControl(true);
                        ShowAlert(messageText);
                        SetState(StateId.AlertToUpdate);
                        return;
                    }
                    
                    _fieldContext.sendBuffer.SendRecieveDeliveryReq(itemData.boxId, itemData.itemStack);
                    return;
                }
                
                _fieldContext.connectingIcon.Hide();
                _uiObserver.setEnableControl(true);
                RecvToReloadPage();
                return;
            }
            
            int text;
            Message textKeyMessage;
            // BagIsFull uses the same field message 901 as the local full-bag check; any other
            // failure code uses present-box message 201.
            if (packet.responseCode == InventoryUpdateResponseCode.BagIsFull)
            {
                text = 901;
                textKeyMessage = _message.fieldMessage;
            }
            else
            {
                text = 201;
                textKeyMessage = _message.presentBoxMenuMessage;
            }

            string alertMessage = textKeyMessage.GetMessage(text);
            _fieldContext.connectingIcon.Hide();
            _uiObserver.setEnableControl(true);
            ShowAlert(alertMessage);
            SetState(StateId.AlertToUpdate);
        }

        /// <summary>
        /// Replaces the local box contents with the packet and raises _recvPresentBox; StateLoad or
        /// StateReload sees the flag on the next frame.
        /// </summary>
        public void OnRecvDeliveryBoxEvent(ReferenceDeliveryBoxEvent packet)
        {
            _fieldContext.connectingIcon.Hide();
            _userData.presentBox.FromPacket(packet);
            _recvPresentBox = true;
        }

        #endregion

        /// <summary>
        /// Load is the only state with an entry action; all other states do their work in the
        /// per-frame handlers.
        /// </summary>
        private void SetState(StateId state)
        {
            _state = state;

            switch (_state)
            {
                case StateId.Load: Load(); break;
            }
        }

        /// <summary>
        /// With a network version later than 22, page 1 is requested and the flag stays false until
        /// the reply arrives; otherwise the box data is already held locally, so the flag is set at
        /// once. The side panel stays disabled until Init re-enables it.
        /// </summary>
        private void Load()
        {
            if (_gameConfigData.IsNetworkVersionLater(22))
            {
                _recvPresentBox = false;
                SendItemPresentBoxPage(1);
            }
            else
            {
                // BackRootMenu sets onlyPresentBoxReload after claims and sends a delivery-box
                // request; while it stays true, StateLoad holds the menu in Load with the icon
                // shown.
                if (_fieldContext.onlyPresentBoxReload)
                {
                    _fieldContext.connectingIcon.Show();
                }
                _recvPresentBox = true;
            }

            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(false);
        }

        /// <summary>
        /// Builds everything the Update state needs. The post-update animation hook, the input
        /// observer and the list with its callbacks and saved sort and filter come first, then the
        /// side panel. The page count is set before page 1 is selected, and the list is filled and
        /// its open animation started.
        /// </summary>
        private void Init()
        {
            _animation = new AnimationPostUpdateable(this);
            GameMain.Instance.AddPostUpdatable(_animation);

            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            _uiPresentBoxList = new LegacyUIPresentBoxItemList(_uiCanvas, _message, _uiCreator);
            _uiPresentBoxList.pointerUpCallBack = OnPointerUpPresentBoxList;
            _uiPresentBoxList.pointerUpTakeAllCallBack = OnPointerUpTakeAll;
            _uiPresentBoxList.pointerUpFilterButtonCallBack = OnPointerUpPresentBoxFilterButton;
            _uiPresentBoxList.pointerUpSortButtonCallBack = OnPointerUpPresentBoxSortButton;
            _uiPresentBoxList.SetSortType(_saveData.presentBoxSortType);
            _uiPresentBoxList.SetFilterList(_saveData.presentBoxFilterList);
            // Without a network version later than 52 the filter button is hidden; UpdatePages
            // uses filtered counts under the same condition.
            if (_gameConfigData.IsNetworkVersionLater(52))
            {
                // 何もしない
            }
            else
            {
                _uiPresentBoxList.SetActiveFilterButton(false);
            }
            
            CreateRootMenu();
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);

            UpdatePages();
            _uiPresentBoxList.pageControl.SetCurrentPage(1);

            LocateObjects();
            UpdateList();
            _uiPresentBoxList.StartOpenAnimation();

            SetState(StateId.Update);
        }

        /// <summary>
        /// Called from Destroy and, after the close animation, from StateRelease. Each UI object is
        /// destroyed only if it exists and its field is then nulled, so objects that were never
        /// created are skipped.
        /// </summary>
        private void Release()
        {
            GameMain.Instance.RemovePostUpdatable(_animation);

            if (_uiObserver != null)
            {
                _uiObserver.setDestroyImmediately();
                _uiObserver = null;
            }

            if (_uiPresentBoxList != null)
            {
                _uiPresentBoxList.Destroy();
                _uiPresentBoxList = null;
            }

            if (_trade != null)
            {
                _trade.setDestroyImmediately();
                _trade = null;
            }

            if (_confirm != null)
            {
                _confirm.setDestroyImmediately();
                _confirm = null;
            }

            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }

            if (_uiPresentBoxFilterPopup != null)
            {
                _uiPresentBoxFilterPopup.Destroy();
                _uiPresentBoxFilterPopup = null;
            }

            if (_uiPresentBoxSortPopup != null)
            {
                _uiPresentBoxSortPopup.Destroy();
                _uiPresentBoxSortPopup = null;
            }
            
        }

        /// <summary>
        /// Stays in Load while a post-claim box reload is flagged; otherwise it waits for box data,
        /// hides the icon and enters Init, which runs on the next Update.
        /// </summary>
        private void StateLoad()
        {
            if (_fieldContext.onlyPresentBoxReload)
            {
                // 遷移しない
            }
            else
            {
                if (_recvPresentBox)
                {
                    _fieldContext.connectingIcon.Hide();
                    SetState(StateId.Init);
                }
            }
        }

        private void StateInit()
        {
            Init();
        }

        /// <summary>
        /// Only one input source is handled per frame. An open filter popup comes first, then an
        /// open sort popup, then the page buttons. A confirmed filter or sort is saved and applied
        /// to the list; with a network version later than 22 page 1 is fetched again from the
        /// server, otherwise pages are recounted locally.
        /// </summary>
        private void StateUpdate()
        {
            if (_uiPresentBoxFilterPopup != null &&  _uiPresentBoxFilterPopup.IsActive())
            {
                var pushedBtnType = _uiPresentBoxFilterPopup.GetPushedButtonType();
                if (pushedBtnType != LegacyUIPopupWindow.PushedButtonType.None)
                {
                    bool isReLoadPage = false;
                    //決定ボタンを押した時
                    if (pushedBtnType == LegacyUIPopupWindow.PushedButtonType.Decision)
                    {
                        SortFilterTypeData[] filterData = _uiPresentBoxFilterPopup.GetFilterData();
                        _saveData.presentBoxFilterList = filterData;
                        _uiPresentBoxList.SetFilterList(filterData);
                        if (_gameConfigData.IsNetworkVersionLater(22))
                        {
                            isReLoadPage = true;
                        }
                        else
                        {
                            UpdatePages();
                            _uiPresentBoxList.pageControl.SetCurrentPage(1);
                            UpdateList();
                        }
                    }
                    else
                    {
                        //決定ボタンを押されなかった時、選択前の項目を反映する
                        _uiPresentBoxFilterPopup.RestoreSelectedIndex();
                    }
                    _uiObserver.setEnableControl(true);
                    _uiPresentBoxFilterPopup.Close();
                    // Control was just re-enabled and the popup closed, and ReloadPage disables
                    // control again until the new page arrives.
                    if (isReLoadPage)
                    {
                        _uiPresentBoxList.pageControl.SetCurrentPage(1);
                        ReloadPage();
                    }
                }
                _uiPresentBoxFilterPopup.Update();
            }
            else if(_uiPresentBoxSortPopup != null && _uiPresentBoxSortPopup.IsActive())
            {
                var pushedBtnType = _uiPresentBoxSortPopup.GetPushedButtonType();
                if (pushedBtnType != LegacyUIPopupWindow.PushedButtonType.None)
                {
                    bool isReLoadPage = false;
                    //決定ボタンを押した時
                    if (pushedBtnType == LegacyUIPopupWindow.PushedButtonType.Decision)
                    {
                        PresentBoxSortType presentBoxType = (PresentBoxSortType)_uiPresentBoxSortPopup.GetSelectedType();
                        _saveData.presentBoxSortType = presentBoxType;
                        _uiPresentBoxList.SetSortType(presentBoxType);
                        if (_gameConfigData.IsNetworkVersionLater(22))
                        {
                            isReLoadPage = true;
                        }
                        else
                        {
                            UpdatePages();
                            _uiPresentBoxList.pageControl.SetCurrentPage(1);
                            _uiPresentBoxList.UpdateListBySort();
                        }
                    }
                    else
                    {
                        //決定ボタンを押されなかった時、選択前の項目を反映する
                        _uiPresentBoxSortPopup.RestoreSelectedIndex();
                    }
                    _uiObserver.setEnableControl(true);
                    _uiPresentBoxSortPopup.Close();
                    if(isReLoadPage)
                    {
                        _uiPresentBoxList.pageControl.SetCurrentPage(1);
                        ReloadPage();
                    }
                }
                _uiPresentBoxSortPopup.Update();
            }
            else
            {
                // Top and last move by ten pages and are clamped by MovePage, so on page 3 of 5,
                // +10 lands on 5. Each button returns early, so the list is not updated on that
                // frame.
                if (_uiPresentBoxList.pageControl.GetTopPagePushedFlag())
                {
                    SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);
                    MoveToReloadPage(-10);
                    return;
                }
                if (_uiPresentBoxList.pageControl.GetPrevPagePushedFlag())
                {
                    SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);
                    MoveToReloadPage(-1);
                    return;
                }
                if (_uiPresentBoxList.pageControl.GetNextPagePushedFlag())
                {
                    SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);
                    MoveToReloadPage(+1);
                    return;
                }
                if (_uiPresentBoxList.pageControl.GetLastPagePushedFlag())
                {
                    SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);
                    MoveToReloadPage(+10);
                    return;
                }
            }
            _uiPresentBoxList.Update();
        }

        /// <summary>
        /// Waits for the page reply, then recounts the pages. MovePage(0) clamps the current page
        /// into the new range, so page 4 becomes 3 when only three pages remain.
        /// </summary>
        private void StateReload()
        {
            if (_recvPresentBox)
            {
                _uiObserver.setEnableControl(true);
                UpdatePages();
                MovePage(0);
                UpdateList();
                //Scrollの再設定はトップへ飛ぶのでListに設定されているデータの変更が完了した後でお願いします
                if (_restoreScroll)
                {
                    _uiPresentBoxList.SetPrevScrollPosition();
                    _restoreScroll = false;
                }
                SetState(StateId.Update);
            }
        }

        /// <summary>
        /// Yes sends only the head entry of _useItems and then waits; the inventory reply handler
        /// sends the rest one by one. No returns to Update, and the queue is cleared at the next
        /// selection.
        /// </summary>
        private void StateUseConfirm()
        {
            UIFieldTrade.BUTTON_RESULT result = _trade.getResult();
            if (result != UIFieldTrade.BUTTON_RESULT.NONE)
            {
                _trade.setSuspendImmediately();

                if (result == UIFieldTrade.BUTTON_RESULT.YES)
                {
                    UIPresentBoxItemData itemData = _useItems[0];
                    _fieldContext.sendBuffer.SendRecieveDeliveryReq(itemData.boxId, itemData.itemStack);
                    _fieldContext.connectingIcon.Show();
                    SetState(StateId.WaitItemUseInventory);
                }
                else if (result == UIFieldTrade.BUTTON_RESULT.NO)
                {
                    _uiObserver.setEnableControl(true);
                    SetState(StateId.Update);
                }
            }
        }

        /// <summary>
        /// A result of -1 means no button has been pressed yet. RIGHT starts the take-all and LEFT
        /// cancels it.
        /// </summary>
        private void StateTaleAllConfirm()
        {
            int result = _confirm.getResult();
            if (result != -1)
            {
                _confirm.setSuspendImmediately();

                if (result == (int)UIPopupWindow.BUTTON_TYPE2.RIGHT)
                {
                    // Here only the first listed entry is checked for bag room; each later entry
                    // is checked in the reply handler just before it is sent.
                    UIPresentBoxItemData itemData = _uiPresentBoxList.GetData(0);
                    if (IsItemFull(itemData.itemId))
                    {
                        ShowItemFullAlert();
                        return;
                    }
                    
                    _useItems.Clear();
                    TradeData trade = new TradeData();
                    List<UniqueItemData> items = new List<UniqueItemData>();
                    // Covers every entry currently held by the list and adds up the currencies
                    // into a single TradeData for the confirmation window, so entries with 100 and
                    // 50 gold show 150 gold. Entries with itemId 0 or below add no item row, but
                    // every entry is queued for claiming.
                    for (int i = 0; i < _uiPresentBoxList.GetDataCount(); i++)
                    {
                        UIPresentBoxItemData data = _uiPresentBoxList.GetData(i);
                        if (0 < data.itemId)
                        {
                            UniqueItemData itemData2 = new UniqueItemData();
                            itemData2.itemId = data.itemId;
                            itemData2.stack = data.itemStack;
                            itemData2.overLimit = data.overLimit;
                            itemData2.buildup = data.buildup;
                            items.Add(itemData2);
                        }
                        trade.gem += data.gem;
                        trade.gold += data.gold;
                        trade.kariGold += data.kariGold;
                        trade.casinoMedal += data.casinoMedal;

                        _useItems.Add(data);
                    }
                    trade.items = items.ToArray();
                    ShowTradeWindow();
                    _trade.setTradeData(TradeType.None, trade, null);
                    SetState(StateId.UseConfirm);
                }
                else if (result == (int)UIPopupWindow.BUTTON_TYPE2.LEFT)
                {
                    _uiObserver.setEnableControl(true);
                    SetState(StateId.Update);
                }
            }
        }

        private void StateWaitItemUseInventory()
        {
        }

        /// <summary>
        /// A button press first suspends the alert. On a later frame, once
        /// getSuspendedFlagWithOutClosing reports true, the state returns to Update without
        /// refreshing the list.
        /// </summary>
        private void StateAlert()
        {
            if (_alert.getSuspendFlag())
            {
                if (_alert.getSuspendedFlagWithOutClosing())
                {
                    SetState(StateId.Update);
                }
            }
            else
            {
                int result = _alert.getResult();
                if (result != -1)
                {
                    _alert.setSuspendImmediately();
                }
            }
        }

        /// <summary>
        /// Follows the same two steps as StateAlert, but ends in RecvToReloadPage so the list
        /// reflects the entries that were already claimed.
        /// </summary>
        private void StateAlertToUpdate()
        {
            if (_alert.getSuspendFlag())
            {
                if (_alert.getSuspendedFlagWithOutClosing())
                {
                    RecvToReloadPage();
                }
            }
            else
            {
                int result = _alert.getResult();
                if (result != -1)
                {
                    _alert.setSuspendImmediately();
                }
            }
        }

        /// <summary>
        /// Waits for the close animation started by BackRootMenu, then releases the UI, re-enables
        /// the side panel and sets Null so that IsFinished returns true.
        /// </summary>
        private void StateRelease()
        {
            if (_uiPresentBoxList.IsAnimation())
            {
                return;
            }

            Release();
            _fieldContext.uiField.uiImproveSidePanel.TotalizedEnableStatedChanged(true);

            SetState(StateId.Null);
        }

        /// <summary>
        /// Anchors the list near the bottom-left of the canvas. Half the list size is added to the
        /// offsets, so with the canvas left edge at -480 and a list width of 600, x = -480 + 144 +
        /// 300 = -36.
        /// </summary>
        private void LocateObjects()
        {
            //位置
            float canvasCoordLeftX = _uiCanvas.getCoords().getLeftX();
            float canvasCoordBottomY = _uiCanvas.getCoords().getBottomY();
            float basePosX = canvasCoordLeftX + 160f - 16f;
            _uiPresentBoxList.SetPosition(basePosX + _uiPresentBoxList.GetSize().x * 0.5f,
                canvasCoordBottomY + _uiPresentBoxList.GetSize().y * 0.5f - 2f);
        }

        private void CreateRootMenu()
        {
            SidePanelData root = new SidePanelData(this);
            _fieldContext.uiField.uiImproveSidePanel.PushPanel(root);
        }

        /// <summary>
        /// Returns true only when the item needs new bag slots and there are too few. Ids of 0 or
        /// below, a stackable item already in the bag and an unknown master id all give false.
        /// Otherwise bagSlotConsumption is compared with the blank slots: with 3 blank slots, a
        /// consumption of 2 leaves 1 and gives false, while 4 leaves -1 and gives true.
        /// </summary>
        private bool IsItemFull(int itemID)
        {
            if (itemID <= 0)
            {
                return false;
            }
            ItemBag bag = _userData.inventory.bag;
            UniqueItemData itemDataByMstId = bag.GetItemDataByMstId(itemID);
            if (itemDataByMstId != null)
            {
                ItemData itemData = itemDataByMstId.GetItemData(_masterDatas);
                if (itemData != null && itemData.IsStack())
                {
                    return false;
                }
            }
            ItemData masterItemData = _masterDatas.masterItemData.GetById(itemID);
            if (masterItemData == null)
            {
                return false;
            }
            int itemBagBlank = masterItemData.bagSlotConsumption;
            int blankSlotNum = bag.GetBlankSlotNum(_masterDatas) - itemBagBlank;
            if (blankSlotNum >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The alert is created once and resumed on later calls; its title, text and position are
        /// reset each time, because one popup serves every message.
        /// </summary>
        private void ShowAlert(string msg)
        {
            if (_alert == null)
            {
                _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                _alert.resume();
            }

            _alert.setTitle(string.Empty);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }

        /// <summary>
        /// Control is re-enabled so the alert can be answered, and the Alert state then returns to
        /// Update without changing the list.
        /// </summary>
        private void ShowItemFullAlert()
        {
            string mes = _message.fieldMessage.GetMessage(901);
            _uiObserver.setEnableControl(true);
            ShowAlert(mes);
            SetState(StateId.Alert);
        }

        /// <summary>
        /// The trade window is created on the item-confirm canvas on its first use and resumed
        /// after that; callers then set its trade data.
        /// </summary>
        private void ShowTradeWindow()
        {
            if (_trade == null)
            {
                _trade = new UIFieldTrade(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasName.ITEM_CONFIRM), _message, _masterDatas);
                _trade.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_trade);
            }
            else
            {
                _trade.resume();
            }
        }

        /// <summary>
        /// 受け取るアイテムの選択
        /// </summary>
        private void SelectItem(UIPresentBoxItemData itemData)
        {
            // Input stays disabled through the confirmation, or through the full-bag alert, until
            // one of those states re-enables it.
            _uiObserver.setEnableControl(false);

            SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);

            if (IsItemFull(itemData.itemId))
            {
                ShowItemFullAlert();
                return;
            }

            _useItems.Clear();
            TradeData trade = new TradeData();
            List<UniqueItemData> items = new List<UniqueItemData>();
            // Currency-only entries have an itemId of 0 or below and produce a trade with no item
            // rows, only amounts.
            if (itemData.itemId > 0)
            {
                UniqueItemData itemData2 = new UniqueItemData();
                itemData2.itemId = itemData.itemId;
                itemData2.stack = itemData.itemStack;
                itemData2.overLimit = itemData.overLimit;
                itemData2.buildup = itemData.buildup;
                items.Add(itemData2);
            }
            trade.gem = itemData.gem;
            trade.gold = itemData.gold;
            trade.kariGold = itemData.kariGold;
            trade.casinoMedal = itemData.casinoMedal;

            _useItems.Add(itemData);

            trade.items = items.ToArray();
            ShowTradeWindow();
            _trade.setTradeData(TradeType.None, trade, null);
            SetState(StateId.UseConfirm);
        }

        /// <summary>
        /// アイテム全て受け取るの選択
        /// </summary>
        private void SelectTakeAll()
        {
            // Input stays disabled until the take-all confirmation is answered or the claim
            // finishes.
            _uiObserver.setEnableControl(false);

            SoundManager.PlaySE(PresetSeNumber.SE_UI_SELECT_TOUCH);

            string title = _message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_TITLE);
            string text = _message.presentBoxMenuMessage.GetMessage(PresentBoxMsgNo.PRESENT_BOX_MENU_MSG_ALLGET_CONFIRM_POPUP_CONTENT);
            // The No/Yes popup is built once and resumed later; the title and text are set again
            // on every call anyway.
            if (_confirm == null)
            {
                _confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, text,
                    _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
                _confirm.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_confirm);
            }
            else
            {
                _confirm.resume();
            }
            
            _confirm.setTitle(title);
            _confirm.setText(text);
            _confirm.setDefaultPosition();
            SetState(StateId.TaleAllConfirm);
        }

        /// <summary>
        /// Rebuilds the displayed rows from the locally held box and passes the list the result of
        /// the version-22 check.
        /// </summary>
        private void UpdateList()
        {
            bool isNetworkVersionLater = _gameConfigData.IsNetworkVersionLater(22);
            _uiPresentBoxList.UpdateList(_userData.presentBox, isNetworkVersionLater, _masterDatas);
        }

        /// <summary>
        /// Adds the offset and clamps the result to 1 through the page count; MovePage(0) only
        /// clamps.
        /// </summary>
        private void MovePage(int page)
        {
            int nowPage = _uiPresentBoxList.pageControl.GetCurrentPage();
            int maxPage = _uiPresentBoxList.pageControl.GetPages();
            nowPage = UnityEngine.Mathf.Clamp(nowPage + page, 1, maxPage);
            _uiPresentBoxList.pageControl.SetCurrentPage(nowPage);
        }

        /// <summary>
        /// Uses ceiling division: 41 entries give (41 + 19) / 20 = 3 pages. An empty box gives 0,
        /// which is raised to 1 so the page control always has one page.
        /// </summary>
        private void UpdatePages()
        {
            int count;
            if (_gameConfigData.IsNetworkVersionLater(52))
            {
                count = _userData.presentBox.GetFilterdMaxItemCount();
            }
            else
            {
                count = _userData.presentBox.GetMaxItemCount();
            }
            int pages = (count + ViewPageItemMax - 1) / ViewPageItemMax;
            if (pages <= 0)
            {
                pages = 1;
            }
            _uiPresentBoxList.pageControl.SetPages(pages);
        }

        /// <summary>
        /// Lowers the arrival flag before sending, so StateReload waits for this reply rather than
        /// for box data that came earlier; input stays off until then.
        /// </summary>
        private void ReloadPage()
        {
            _recvPresentBox = false;
            SendItemPresentBoxPage(_uiPresentBoxList.pageControl.GetCurrentPage());
            _uiObserver.setEnableControl(false);
            SetState(StateId.Reload);
        }

        private void MoveToReloadPage(int page)
        {
            MovePage(page);
            ReloadPage();
        }

        /// <summary>
        /// Runs after claims end. With a network version later than 22 the current page is fetched
        /// again and the scroll is restored after the reply; otherwise the local box is listed
        /// again and the scroll is restored at once.
        /// </summary>
        private void RecvToReloadPage()
        {
            UpdatePages();
            MovePage(0);
            if (_gameConfigData.IsNetworkVersionLater(22))
            {
                _restoreScroll = true;
                ReloadPage();
            }
            else
            {
                UpdateList();
                _uiPresentBoxList.SetPrevScrollPosition();
                SetState(StateId.Update);
            }
        }

        /// <summary>
        /// Maps the saved sort type to the request parameter; any value not listed falls to
        /// AscendObtained through default, and the two id sorts map to the category parameters.
        /// </summary>
        private void SendItemPresentBoxPage(int page)
        {
            SortItemPresentBoxParameter sortKind;
            switch (_saveData.presentBoxSortType)
            {
                case PresentBoxSortType.ObtainedTimeAsc:
                default:
                    sortKind = SortItemPresentBoxParameter.AscendObtained;
                    break;
                case PresentBoxSortType.ObtainedTimeDesc:
                    sortKind = SortItemPresentBoxParameter.DescendObtained;
                    break;
                case PresentBoxSortType.IdAsc:
                    sortKind = SortItemPresentBoxParameter.AscendCategory;
                    break;
                case PresentBoxSortType.IdDesc:
                    sortKind = SortItemPresentBoxParameter.DescendCategory;
                    break;
                case PresentBoxSortType.RareRankAsc:
                    sortKind = SortItemPresentBoxParameter.AscendRare;
                    break;
                case PresentBoxSortType.RareRankDesc:
                    sortKind = SortItemPresentBoxParameter.DescendRare;
                    break;
            }
            FilterAlchemyMaterialType filterMaterial;
            FilterWeaponType filterWeapon;
            FilterProtectorsType filterProtectors;
            FilterOthers filterOthers;
            // The saved filter list becomes four filter values, each narrowed through ushort
            // before it is sent as an int.
            ItemWarehouse.FilterListToFilterType(_saveData.presentBoxFilterList, out filterMaterial, out filterWeapon, out filterProtectors, out filterOthers);
            int material = (ushort)filterMaterial;
            int weapors = (ushort)filterWeapon;
            int protectors = (ushort)filterProtectors;
            int others = (ushort)filterOthers;
            // The range starts at zero and is twenty wide: page 1 asks for 0 to 19, and page 3 for
            // 40 to 59.
            int index = (page - 1) * ViewPageItemMax;
            int indexTo = index + ViewPageItemMax - 1;
            _fieldContext.sendBuffer.SendItemPresentBoxPage(index, indexTo, sortKind, material, weapors, protectors, others);
            _fieldContext.connectingIcon.Show();
        }

        /// <summary>
        /// Disables input, pops the panel and starts the close animation, which StateRelease waits
        /// for. If any claim succeeded, the full delivery box is requested and onlyPresentBoxReload
        /// is flagged.
        /// </summary>
        private void BackRootMenu()
        {
            _uiObserver.setEnableControl(false);
            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            _uiPresentBoxList.StartCloseAnimation();
            if (0 < _receivingCount)
            {
                _fieldContext.onlyPresentBoxReload = true;
                _fieldContext.sendBuffer.SendReferenceDeliveryBoxReq();
            }

            SetState(StateId.Release);
        }

        private void OnPointerUpMenu(int tag)
        {
        }

        private void OnPointerUpPresentBoxList(UIPresentBoxItemData itemData)
        {
            SelectItem(itemData);
        }

        private void OnPointerUpTakeAll()
        {
            SelectTakeAll();
        }

        /// <summary>
        /// フィルターボタンを押した際の処理
        /// </summary>
        private void OnPointerUpPresentBoxFilterButton()
        {
            // The filter popup is created on the first press and seeded from the list's current
            // filter; later presses reopen the same popup, whose selection StateUpdate restores on
            // cancel.
            _uiObserver.setEnableControl(false);
            if (_uiPresentBoxFilterPopup == null)
            {
                _uiPresentBoxFilterPopup = new LegacyUISortFilterItem(SortFilterTypeCategory.Filter, UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasName.SORT_FILTER_WMENU), _message, _uiCreator);
                _uiPresentBoxFilterPopup.CreateWarehouseFilterText();
                _uiPresentBoxFilterPopup.SetFilterData(_uiPresentBoxList.GetFilterList());
            }
            _uiPresentBoxFilterPopup.Open();
        }
        /// <summary>
        /// ソートボタンを押した際の処理
        /// </summary>
        private void OnPointerUpPresentBoxSortButton()
        {
            // The sort popup is created on the first press and seeded with the list's sort type as
            // a tag; later presses reopen the same instance.
            _uiObserver.setEnableControl(false);
            if (_uiPresentBoxSortPopup == null)
            {
                _uiPresentBoxSortPopup = new LegacyUISortFilterPresentBox(SortFilterTypeCategory.Sort, UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasName.SORT_FILTER_WMENU), _message, _uiCreator);
                _uiPresentBoxSortPopup.CreatePresentBoxSortText();
                _uiPresentBoxSortPopup.SetSelectedIndexByTag((int)_uiPresentBoxList.GetSortType());
            }
            _uiPresentBoxSortPopup.Open();
        }

        /// <summary>
        /// Registered with GameMain's post-update list in Init and removed in Release, so the list
        /// animation advances once per frame after the regular updates.
        /// </summary>
        private class AnimationPostUpdateable : IPostUpdateable
        {
            private PresentBoxMenuMain _menuMain;
            
            public AnimationPostUpdateable(PresentBoxMenuMain menuMain)
            {
                _menuMain = menuMain;
            }
            
            public void PostUpdate()
            {
                _menuMain.UpdateAnimation();
            }
        }
    }

    /// <summary>
    /// Holds one present-box entry: an optional item with its stack and upgrade values plus
    /// currency amounts, built from a login-bonus catalog parameter.
    /// </summary>
    public class UIPresentBoxItemData
    {
        /// <summary>
        /// Negative ids mark currency entries; IsItemFull and the claim code treat any itemId of 0
        /// or below as carrying no item.
        /// </summary>
        public const int CasinoMedalItemId = -4;
        public const int GemItemId = -3;
        public const int GoldItemId = -2;
        public const int KariGoldItemId = -1;
        /// <summary>
        /// Position of the entry in the whole box; the sort comparers use it as the obtained-time
        /// order and as the final tiebreak.
        /// </summary>
        public int allIndex;
        public long boxId;
        public LoginBonusType bonusType;
        public ItemIconType itemIconType = ItemIconType.None;
        /// <summary>
        /// Starts equal to itemId; the sort comparers read originalItemId, while the claim and
        /// bag-room code read itemId.
        /// </summary>
        public int originalItemId;
        public int itemId;
        public int itemStack;
        public int gold;
        public int gem;
        public int kariGold;
        public int casinoMedal;
        public string title;
        public string message;
        public int daysCount;
        public int overLimit;
        public int buildup;
        public int rareRank;
        public ItemAwakenType awakenType;
        public ItemCategory itemCategory;
        public ItemFamily itemFamily;
        public ElementalType elementalType;
        public int displayStack;
        public ItemData itemData;
        /// <summary>
        /// Copies the catalog values, with LimitBreak stored as overLimit. The rank, category,
        /// family and display fields are not set here and keep their defaults.
        /// </summary>
        public UIPresentBoxItemData(int allIndex, long boxId, LoginBonusType type, LoginBonusCatalogParameter data)
        {
            this.allIndex = allIndex;
            this.boxId = boxId;
            bonusType = type;
            originalItemId = data.ItemMstId;
            itemId = data.ItemMstId;
            itemStack = data.ItemStack;
            gold = data.Gold;
            gem = data.Gem;
            kariGold = data.KariGold;
            casinoMedal = data.CasinoMedal;
            title = data.Title;
            message = data.Message;
            daysCount = data.DaysCount;
            buildup = data.BuildUp;
            overLimit = data.LimitBreak;
        }
    }
}
