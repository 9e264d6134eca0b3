/*
 * Runs the group battle ranking screen as a state machine that Update advances once per frame.
 * Start shows a waiting popup and the connecting icon and enters Load, which sends the ranking
 * request once after a short delay. The ranking packet builds the data list. The screen then moves
 * to Init at once, or, when the packet carries a reward, only after the inventory update event
 * arrives. Init builds the list UI, Update handles the filter and end buttons, and closing the
 * screen shows any pending reward and then a result alert. Release waits for the close animation,
 * frees the UI and sets Null, which IsFinished reports.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
	public class GroupBattleRankingMain : UIControllableObserverListner, IScene
    {
        private enum StateId
        {
            Null,
            Load,
            Init,
            Update,
            Popup,
            Reward,
            UpdateToAlert,
            Release,
        }

        private enum GroupBattleRewardResult
        {
            Success,
            Failed,
            ToPresentBox,
        }

        /// <summary>
        /// Delay before the one ranking request in StateLoad, counted down with frame time.
        /// </summary>
        private const float REQUEST_WAIT_TIME_SECONDS = 1f;

        /// <summary>
        /// Starts at Null, the zero value, so IsFinished reports true until Start sets Load.
        /// </summary>
        private StateId _state = 0;
        private FieldContext _fieldContext;
        private LegacyUICreator _uiCreator;

        private LegacyUIGroupBattleRankingItemList _groupBattleRanlkingItemList = null;
        private LegacyUISortFilterGroupBattleRanking _sortFilterPopUp = null;
        private GroupBattleRankingItemDataList _groupBattleRankingItemDataList = null;

        private UIControllableObserver _uiObserver = null;
        private MasterDatas _masterDatas;
        private SaveData _saveData;

        /// <summary>
        /// Set from the ranking packet. When it is non-null, closing the screen shows the reward
        /// popup, and the inventory update handler reads its item list.
        /// </summary>
        private TradePacketParameter _reward;
        /// <summary>
        /// Set by OnRecvInventoryUpdateEventForQuestReward before Init runs, and read by
        /// StateReward to choose the alert message.
        /// </summary>
        private GroupBattleRewardResult _rewardResponseCode;
        private UIFieldTrade _rewardPopupWindow = null;

        /// <summary>
        /// First holds the waiting popup made in Start, which the ranking event destroys. Later it
        /// holds the reward result alert made by ShowAlert.
        /// </summary>
        private UIPopupWindow _alert;
        private float _remainedTimeToSend = REQUEST_WAIT_TIME_SECONDS;

        private void SetState(StateId state) { _state = state; }

        public void Start(
            FieldContext fieldContext,
            LegacyUICreator uiCreator,
            MasterDatas masterDatas,
            SaveData saveData,
            GameConfigData gameConfigData)
        {
            _fieldContext = fieldContext;
            _uiCreator = uiCreator;
            _masterDatas = masterDatas;
            _saveData = saveData;

            // This waiting popup stays up through loading; OnRecvGroupBattleRankingEvent destroys
            // it once a ranking arrives.
            _alert = UIPopupWindow.createNewPopupWindowWithTitle(
                _fieldContext.messageResource.groupBattleMessage.GetMessage(201),
                _fieldContext.messageResource.groupBattleMessage.GetMessage(207));
            UIGlobal.uiManager.instantiateAndAdd(_alert);

            _fieldContext.connectingIcon.Show();

            SetState(StateId.Load);
        }

        public void Destroy()
        {
            Release();
        }

        public bool IsFinished()
        {
            return _state == StateId.Null;
        }

        public void Update()
        {
            switch (_state)
            {
                case StateId.Load:
                    StateLoad();
                    break;

                case StateId.Init:
                    StateInit();
                    break;

                case StateId.Update:
                    StateUpdate();
                    break;

                case StateId.Popup:
                    StatePopup();
                    break;

                case StateId.Reward:
                    StateReward();
                    break;

                case StateId.UpdateToAlert:
                    StateUpdateToAlert();
                    break;

                case StateId.Release:
                    StateRelease();
                    break;

                default:
                    break;
            }
        }

        public void CalledChangedScreenSize()
        {

        }

        /// <summary>
        /// Expects the item list to exist, which means Init has run; the filter popup is optional
        /// and is checked for null.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            _groupBattleRanlkingItemList.SetEnableControl(enable);
            if (_sortFilterPopUp != null)
            {
                _sortFilterPopUp.SetEnableControl(enable);
            }
        }

        private void StateLoad()
        {
            // The request goes out only once. After the timer passes zero the outer check fails,
            // and Load just waits for OnRecvGroupBattleRankingEvent. At 60 fps, for example, the
            // request is sent on about the 60th frame.
            if (0f < _remainedTimeToSend)
            {
                _remainedTimeToSend -= Time.deltaTime;

                if (_remainedTimeToSend <= 0f)
                {
                    _fieldContext.sendBuffer.SendGroupBattleRankingReq();
                }
            }
        }

        private void StateInit()
        {
            this._uiObserver = new UIControllableObserver(UICanvasManager.getInstance().getCanvas(15), this);
            UIGlobal.uiManager.instantiateAndAdd(this._uiObserver);

            _groupBattleRanlkingItemList = new LegacyUIGroupBattleRankingItemList(
                _fieldContext, 
                UICanvasManager.getInstance().getCanvas(15), 
                _uiCreator,
                _groupBattleRankingItemDataList,
                _saveData);
            // Init lasts a single frame: it builds the UI from the data list prepared by the
            // ranking event, then moves straight to Update.
            _groupBattleRanlkingItemList.StartOpenAnimation();

            this.SetState(StateId.Update);
        }

        private void StateUpdate()
        {
            _groupBattleRanlkingItemList.Update();

            // If the filter and end buttons both report pushed in the same frame, the filter
            // button wins.
            if (_groupBattleRanlkingItemList.GetIsFilterButtonPushed())
            {
                SoundManager.PlaySE(SoundManager.SE.SE_010_SUBMENU_Open);

                // List input stays off while the popup is open; StatePopup turns it back on once
                // the popup is no longer active.
                this._groupBattleRanlkingItemList.SetEnableControl(false);
                CreatePopup();
                this.SetState(StateId.Popup);
            }
            else if (_groupBattleRanlkingItemList.GetIsEndButtonPushed())
            {
                SoundManager.PlaySE(SoundManager.SE.SE_002_Cancel);

                // The close animation plays while the reward popup and the alert are shown;
                // StateRelease waits for it before releasing anything.
                _groupBattleRanlkingItemList.StartCloseAnimation();
                if (_reward != null)
                {
                    SetState(StateId.Reward);
                    CreateRewardPopup();
                }
                else
                {
                    this.SetState(StateId.Release);
                }
            }
        }

        private void StatePopup()
        {
            // Closing on either button only makes the popup inactive. On the next frame the else
            // branch runs and returns to Update, and CreatePopup reuses the same popup object
            // later.
            if (_sortFilterPopUp.IsActive())
            {
                _sortFilterPopUp.Update();
                if (_sortFilterPopUp.GetPushedButtonType() == LegacyUIPopupWindow.PushedButtonType.Decision)
                {
                    SoundManager.PlaySE(SoundManager.SE.SE_010_SUBMENU_Open);

                    SortFilterTypeData[] filterDatas = _sortFilterPopUp.GetFilterData();
                    _groupBattleRanlkingItemList.UpdateItemList(filterDatas);
                    _sortFilterPopUp.Close();
                }
                else if (this._sortFilterPopUp.GetPushedButtonType() == LegacyUIPopupWindow.PushedButtonType.Close)
                {
                    SoundManager.PlaySE(SoundManager.SE.SE_002_Cancel);

                    _sortFilterPopUp.Close();
                }
            }
            else
            {
                _groupBattleRanlkingItemList.SetEnableControl(true);
                SetState(StateId.Update);
            }
        }

        private void StateReward()
        {
            // Any result other than NONE closes the reward popup. Its cancel button was turned off
            // in CreateRewardPopup.
            if(_rewardPopupWindow.getResult() != UIFieldTrade.BUTTON_RESULT.NONE)
            {
                DestroyRewardPopup();
                // The result code was already set by the inventory update handler, which had to
                // run before the screen could reach Init.
                ShowRewardReceivingAlert(_rewardResponseCode);
                SetState(StateId.UpdateToAlert);
            }
        }

        private void StateUpdateToAlert()
        {
            // -1 means no button has been pressed yet; any other result ends the screen.
            if (this._alert.getResult() != -1)
            {
                this._alert.setDestroyImmediately();
                this._alert = null;

                this.SetState(StateId.Release);
            }
        }

        private void StateRelease()
        {
            // Returns while the list is still animating, so its close animation finishes before
            // the objects are destroyed.
            if (_groupBattleRanlkingItemList != null && _groupBattleRanlkingItemList.IsAnimation())
            {
                return;
            }

            this.Release();
            this.SetState(StateId.Null);
        }

        /// <summary>
        /// Each UI object is destroyed only if present, and its field is then nulled. A second call
        /// from Destroy after StateRelease therefore does nothing more.
        /// </summary>
        private void Release()
        {
            if (this._uiObserver != null)
            {
                this._uiObserver.setDestroyImmediately();
                this._uiObserver = null;
            }

            if (this._sortFilterPopUp != null)
            {
                _sortFilterPopUp.Destroy();
                this._sortFilterPopUp = null;
            }

            if(_rewardPopupWindow != null)
            {
                _rewardPopupWindow.setDestroyImmediately();
                _rewardPopupWindow = null;
            }

            if (this._alert != null)
            {
                this._alert.setDestroyImmediately();
                this._alert = null;
            }

            if (_groupBattleRanlkingItemList != null)
            {
                _groupBattleRanlkingItemList.Destroy();
                _groupBattleRanlkingItemList = null;
            }

            if (_groupBattleRankingItemDataList != null)
            {
                _groupBattleRankingItemDataList.Clear();
                _groupBattleRankingItemDataList = null;
            }
        }

        private void CreatePopup()
        {
            // The filter popup is created once and reused; its text is rebuilt and it is reopened
            // on every call.
            if (_sortFilterPopUp == null)
            {
                _sortFilterPopUp = new LegacyUISortFilterGroupBattleRanking(
                    SortFilterTypeCategory.Filter,
                    UICanvasManager.getInstance().getCanvas(26),
                    _fieldContext.messageResource,
                    _uiCreator);
            }
            _sortFilterPopUp.CreateGroupBattleRankingFilterText();
            _sortFilterPopUp.Open();
        }

        private void DestroyPopup()
        {
            if(_sortFilterPopUp != null)
            {
                _sortFilterPopUp.Destroy();
                _sortFilterPopUp = null;
            }
        }

        private void CreateRewardPopup()
        {
            _rewardPopupWindow = new UIFieldTrade(UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.FIELD_TRADE), _fieldContext.messageResource, _masterDatas);
            _rewardPopupWindow.setEnableAlertBack(true);
            UIGlobal.uiManager.instantiateAndAdd(_rewardPopupWindow);

            // Cancel is turned off, and the trade data shows the reward held from the ranking
            // packet under the reward trade type.
            _rewardPopupWindow.SetEnableCancelButton(false);
            _rewardPopupWindow.setTradeData(TradeType.GroupBattleReward, _reward, null);
            _rewardPopupWindow.setTitle(_fieldContext.messageResource.groupBattleMessage.GetMessage(301));
        }

        private void DestroyRewardPopup()
        {
            if(_rewardPopupWindow != null)
            {
                _rewardPopupWindow.setDestroyImmediately();
                _rewardPopupWindow = null;
            }
        }

        private void ShowAlert(string msg)
        {
            // A held popup is resumed rather than recreated. In both cases the title, text and
            // position are set again afterwards.
            if (_alert == null)
            {
                _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, msg, _fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                this._alert.resume();
            }
            this._alert.setTitle(_fieldContext.messageResource.groupBattleMessage.GetMessage(301));
            this._alert.setText(msg);
            this._alert.setDefaultPosition();
        }

        private void ShowRewardReceivingAlert(GroupBattleRewardResult responseCode)
        {
            int messageId = 0;
            // Success maps to message 303, ToPresentBox to 304, and Failed or any other value to
            // 302.
            switch (responseCode)
            {
                case GroupBattleRewardResult.Success:
                    messageId = 303;
                    break;
                case GroupBattleRewardResult.ToPresentBox:
                    messageId = 304;
                    break;
                default:
                    messageId = 302;
                    break;
            }
            string msg = _fieldContext.messageResource.groupBattleMessage.GetMessage(messageId);
            ShowAlert(msg);
        }

        public void OnRecvGroupBattleRankingEvent(GroupBattleEvent packet)
        {
            // A null ranking triggers an immediate new request without the delay, and the screen
            // stays in Load.
            if(packet.Ranking == null)
            {
                _fieldContext.sendBuffer.SendGroupBattleRankingReq();
                return;
            }

            _alert.setDestroyImmediately();
            _alert = null;

            this._groupBattleRankingItemDataList = new GroupBattleRankingItemDataList(packet);

            // With a reward, the connecting icon stays visible and the state stays Load until the
            // inventory update handler below moves to Init.
            _reward = packet.Reward;
            if (_reward == null)
            {
                _fieldContext.connectingIcon.Hide();
                this.SetState(StateId.Init);
            }
        }

        public void OnRecvInventoryUpdateEventForQuestReward(InventoryUpdateEvent packet)
        {
            _fieldContext.connectingIcon.Hide();

            // Expects _reward to be set, because the branch below reads its item list.
            if (packet.responseCode == InventoryUpdateResponseCode.Success)
            {
                // If the reward had items but the success response reports no items gained or
                // changed, the result counts as ToPresentBox. For example, two reward items with
                // both lists empty gives ToPresentBox; any reported item gives Success.
                if (_reward.itemDatas.Length > 0 && packet.inventoryGet.itemDatas.Length <= 0 && packet.inventoryChange.itemDatas.Length <= 0)
                {
                    _rewardResponseCode = GroupBattleRewardResult.ToPresentBox;
                }
                else
                {
                    _rewardResponseCode = GroupBattleRewardResult.Success;
                }
            }
            else
            {
                _rewardResponseCode = GroupBattleRewardResult.Failed;
            }
            // Both outcomes continue to Init; the reward popup appears later, when the end button
            // is pressed.
            SetState(StateId.Init);
        }
    }
}
