/*
 * Drives a community friend panel made of a scrolling friend list, a talk view and a shared
 * sort/filter popup, as a scene updated once per frame. Start captures the contexts and builds the
 * observer, list and popup. Update then advances Load to Init to Close, where the panel idles
 * until a Transition method opens the list (Update) or the talk view (UpdateFriendTalk). Sort and
 * filter buttons on the list move into popup states that lock the side panel and list until a
 * popup button is pressed. Server friend events and follow or block requests are forwarded to the
 * list or talk view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class CommunityFriendListMain : UIControllableObserverListner, IScene
    {
        /// <summary>
        /// Raised with false while a popup or the talk view takes over input and with true when it
        /// gives input back. It is invoked without a null check, so it must be assigned before the
        /// sort, filter or animation-end paths can run.
        /// </summary>
        public delegate void SidePanelControlEnable(bool b);

        private enum StateId
        {
            Null,
            Load,
            Init,
            Close,
            Update,
            UpdateFriendTalk,
            UpdateSortPopup,
            UpdateFilterPopup,
            Release
        }

        public SidePanelControlEnable sidePanelControlEnable;

        private UIControllableObserver _uiObserver;

        private UICanvas _uiCanvas;

        private FieldMessageResource _message;

        private bool _bootSystemMenu;

        private FieldContext _fieldContext;

        private FieldMain _field;

        private MasterDatas _masterDatas;

        private SaveData _saveData;

        private UserData _userData;

        private GameConfigData _gameConfigData;

        private LegacyUICreator _uiCreator;

        private StateId _state;

        private LegacyUICommunityFriendItemList _friendList;

        private LegacyUIFriendTalk _friendTalk;

        private LegacyUISortFilterCommunityFriend _sortFilter;

        public OnPointerUpFriendMenuButton onPointerUpCallBack;

        public CommunityFriendListMain()
        {
        }

        public bool IsFinished()
        {
            return this._state == StateId.Null;
        }

        /// <summary>
        /// True in every state except Load and Init. Callers can wait on this before using the
        /// Transition methods.
        /// </summary>
        public bool IsReady()
        {
            return this._state != StateId.Load && this._state != StateId.Init;
        }

        public bool IsClose()
        {
            return this._state == StateId.Close;
        }

        public bool IsBootSystemMenu()
        {
            return this._bootSystemMenu;
        }

        /// <summary>
        /// The canvas is fetched first because every widget is parented to it. Objects are created
        /// here and again in StateInit; the null checks in CreateObjects make the second call a
        /// no-op unless Release ran in between.
        /// </summary>
        public void Start(bool bootSystemMenu, FieldContext fieldContext, FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
        {
            this._uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.CommunityFriendList);
            this._message = fieldContext.messageResource;
            this._bootSystemMenu = bootSystemMenu;
            this._fieldContext = fieldContext;
            this._field = field;
            this._masterDatas = masterDatas;
            this._saveData = saveData;
            this._userData = userData;
            this._gameConfigData = gameConfigData;
            this._uiCreator = uiCreator;
            this.CreateObjects();
            this.LocateObjects();
            this.SetState(StateId.Load);
        }

        public void Destroy()
        {
            this.Release();
        }

        public void Update()
        {
            switch (this._state)
            {
                case StateId.Load:
                    this.StateLoad();
                    break;
                case StateId.Init:
                    this.StateInit();
                    break;
                case StateId.Close:
                    this.StateClose();
                    break;
                case StateId.Update:
                    this.StateUpdate();
                    break;
                case StateId.UpdateFriendTalk:
                    this.StateUpdateFriendTalk();
                    break;
                case StateId.UpdateSortPopup:
                    this.StateUpdateSortPopup();
                    break;
                case StateId.UpdateFilterPopup:
                    this.StateUpdateFilterPopup();
                    break;
                case StateId.Release:
                    this.StateRelease();
                    break;
            }
        }

        public void TotalizedEnableStatedChanged(bool enable)
        {
            this._friendList.SetEnableControl(enable);
        }

        /// <summary>
        /// Relayout is skipped in Load, Init and Release and runs in every other state.
        /// </summary>
        public void CalledChangedScreenSize()
        {
            switch (this._state)
            {
                case StateId.Load:
                case StateId.Init:
                case StateId.Release:
                    break;
                default:
                    this.LocateObjects();
                    break;
            }
        }

        private void SetState(StateId state)
        {
            this._state = state;
        }

        private void StateLoad()
        {
            this.SetState(StateId.Init);
        }

        /// <summary>
        /// Ends in Close rather than Update, so the panel stays closed until TransitionFriendMode
        /// or TransitionFriendTalkMode is called.
        /// </summary>
        private void StateInit()
        {
            this.CreateObjects();
            this.LocateObjects();
            this.SetState(StateId.Close);
        }

        /// <summary>
        /// Idle state: neither the list nor the talk view receives Update calls while closed.
        /// </summary>
        private void StateClose()
        {
        }

        private void StateUpdate()
        {
            this._friendList.Update();
        }

        /// <summary>
        /// When the close button is seen, OnTalkClose switches the state to Update in the same
        /// frame. The talk view still gets one more Update call in that frame.
        /// </summary>
        private void StateUpdateFriendTalk()
        {
            if (this._friendTalk != null)
            {
                if (this._friendTalk.GetPushedFlagCloseButton())
                {
                    this.OnTalkClose();
                }
                this._friendTalk.Update();
            }
        }

        private void StateUpdateSortPopup()
        {
            this._sortFilter.Update();
            // None means the popup is still open. Any other button, including cancel, closes it,
            // but only Decision applies a choice.
            LegacyUIPopupWindow.PushedButtonType pushedButtonType = this._sortFilter.GetPushedButtonType();
            if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None)
            {
                if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision)
                {
                    // Falls back to the saved sort type when the popup returns no sort entry, so
                    // Decision without a selection re-applies the stored type before rebuilding
                    // the list.
                    CommunityFirendSortFilterType sortFilterType = (CommunityFirendSortFilterType)this._saveData.friendListSortType;
                    SortFilterTypeData sortData = this._sortFilter.GetSortData();
                    if (sortData != null)
                    {
                        sortFilterType = (CommunityFirendSortFilterType)sortData.type;
                    }
                    this._friendList.SetSortType(sortFilterType);
                    this._friendList.UpdateList();
                }
                this._sortFilter.Close();
                this.sidePanelControlEnable(true);
                this.TotalizedEnableStatedChanged(true);
                this.SetState(StateId.Update);
            }
        }

        private void StateUpdateFilterPopup()
        {
            this._sortFilter.Update();
            LegacyUIPopupWindow.PushedButtonType pushedButtonType = this._sortFilter.GetPushedButtonType();
            if (pushedButtonType != LegacyUIPopupWindow.PushedButtonType.None)
            {
                if (pushedButtonType == LegacyUIPopupWindow.PushedButtonType.Decision)
                {
                    // Unlike the sort path, a null filter result leaves the list's current filter
                    // and contents untouched, though the popup still closes.
                    var res = this._sortFilter.GetFilterData();
                    if (res != null)
                    {
                        this._friendList.SetFilterData(res);
                        this._friendList.UpdateList();
                    }
                }
                this._sortFilter.Close();
                this.sidePanelControlEnable(true);
                this.TotalizedEnableStatedChanged(true);
                this.SetState(StateId.Update);
            }
        }

        private void StateRelease()
        {
            this.Release();
            this.SetState(StateId.Null);
        }

        /// <summary>
        /// Tears down every owned widget. Each field is nulled, so a later Release or Destroy skips
        /// it and CreateObjects would rebuild the observer, list and popup.
        /// </summary>
        private void Release()
        {
            if (this._uiObserver != null)
            {
                this._uiObserver.setDestroyImmediately();
                this._uiObserver = null;
            }
            if (this._friendList != null)
            {
                this._friendList.Destroy();
                this._friendList = null;
            }
            if (this._friendTalk != null)
            {
                this._friendTalk.Destroy();
                this._friendTalk = null;
            }
            if (this._sortFilter != null)
            {
                this._sortFilter.Destroy();
                this._sortFilter = null;
            }
        }

        /// <summary>
        /// These calls go straight to the list, so they need it to exist: after Start and before
        /// Release.
        /// </summary>
        public void FollowFromFriendList(int partnerId)
        {
            this._friendList.FollowFromFriendList(partnerId);
        }

        public void UnFollow(int partnerId)
        {
            this._friendList.UnFollow(partnerId);
        }

        public void UpdateFriendList()
        {
            this._friendList.UpdateFriendList();
        }

        public void Block(int partnerId)
        {
            this._friendList.Block(partnerId);
        }

        public void SetAllReadByPartnerId(int partnerId)
        {
            this._friendList.SetAllReadByPartnerId(partnerId);
        }

        /// <summary>
        /// The observer is registered with the UI manager, and this object is passed as its
        /// listener. The list's callbacks are wired before its first UpdateList so that tap, sort,
        /// filter and animation events reach this class. The popup lives on its own canvas,
        /// separate from the list's canvas.
        /// </summary>
        private void CreateObjects()
        {
            if (this._uiObserver == null)
            {
                this._uiObserver = new UIControllableObserver(this._uiCanvas, this);
                UIGlobal.uiManager.instantiateAndAdd(this._uiObserver);
            }
            if (this._friendList == null)
            {
                this._friendList = new LegacyUICommunityFriendItemList(this._uiCanvas, this._fieldContext, this._message, this._saveData, this._userData, this._uiCreator);
                this._friendList.animationEndCallBack = new LegacyUICommunityFriendItemList.OnAnimationEndCallBack(this.OnAnimationEndCallBack);
                this._friendList.pointerUpCallBack = new LegacyUICommunityFriendItemList.OnPointerUpCallBack(this.OnPointerUp);
                this._friendList.pointerUpSortButtonCallBack = new LegacyUICommunityFriendItemList.OnPointerUpSortFiolterButtonCallBack(this.OnPointerUpSortButton);
                this._friendList.pointerUpFilterButtonCallBack = new LegacyUICommunityFriendItemList.OnPointerUpSortFiolterButtonCallBack(this.OnPointerUpFilterButton);
                this._friendList.UpdateList();
            }
            if (this._sortFilter == null)
            {
                this._sortFilter = new LegacyUISortFilterCommunityFriend(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.CommunityFriendPopup), this._uiCreator, this._message);
            }
        }

        public void LocateObjects()
        {
            this._friendList.LocateObjects();
            // The talk view is placed at leftX + 388. In landscape its Y is bottomY - 404; in
            // portrait it is the negated top Y minus 404, so topY 300 gives -704.
            float leftX = this._uiCanvas.getCoords().getLeftX();
            float num = -this._uiCanvas.getCoords().getTopY();
            float bottomY = this._uiCanvas.getCoords().getBottomY();
            if (this._friendTalk != null)
            {
                if (Hardware.IsLandscape())
                {
                    this._friendTalk.SetPosition(leftX + 388f, -404f + bottomY);
                }
                else
                {
                    this._friendTalk.SetPosition(leftX + 388f, num - 404f);
                }
            }
        }

        /// <summary>
        /// Fired through the list's animation-end callback. The same flag gates both the observer's
        /// input and the side panel.
        /// </summary>
        private void OnAnimationEndCallBack(bool b)
        {
            this._uiObserver.setEnableControl(b);
            this.sidePanelControlEnable(b);
        }

        private void OnTalkClose()
        {
            SoundManager.PlaySE(1001);
            this._friendTalk.SetActiveChatInputBar(false);
            this._fieldContext.uiField.uiImproveSidePanel.SetEnableControl(true);
            this.TransitionFriendMode();
        }

        /// <summary>
        /// The sound plays on every tap. A FriendMenuData copy of the tapped entry is built and
        /// passed on only when a listener is set, with PartnerID stored as CharacterId.
        /// </summary>
        private void OnPointerUp(UICommunityFriendListData friendData)
        {
            SoundManager.PlaySE(1004);
            if (this.onPointerUpCallBack != null)
            {
                FriendMenuData friendMenuData = new FriendMenuData();
                friendMenuData.FriendId = friendData.FriendID;
                friendMenuData.friendState = friendData.friendState;
                friendMenuData.CharacterId = friendData.PartnerID;
                friendMenuData.Name = friendData.Name;
                this.onPointerUpCallBack(friendMenuData);
            }
        }

        /// <summary>
        /// Opens the popup preset to the list's current sort type. It then locks both the side
        /// panel and the list until StateUpdateSortPopup sees a button.
        /// </summary>
        private void OnPointerUpSortButton()
        {
            CommunityFirendSortFilterType sortType = this._friendList.GetSortType();
            this._sortFilter.OpenSortMode(sortType);
            this.sidePanelControlEnable(false);
            this.TotalizedEnableStatedChanged(false);
            this.SetState(StateId.UpdateSortPopup);
        }

        private void OnPointerUpFilterButton()
        {
            SortFilterTypeData[] filterData = this._friendList.GetFilterData();
            this._sortFilter.OpenFilterMode(filterData);
            this.sidePanelControlEnable(false);
            this.TotalizedEnableStatedChanged(false);
            this.SetState(StateId.UpdateFilterPopup);
        }

        /// <summary>
        /// Returns early when already in Update, so repeated calls do not restart the animation.
        /// Observer input is switched off here and stays off until OnAnimationEndCallBack passes
        /// true.
        /// </summary>
        public void TransitionFriendMode()
        {
            if (this._state == StateId.Update)
            {
                return;
            }
            this._uiObserver.setEnableControl(false);
            this._friendList.StartOpenAnimation();
            if (this._friendTalk != null)
            {
                this._friendTalk.StartCloseAnimation();
                this._friendTalk.SetActiveChatInputBar(false);
            }
            this.SetState(StateId.Update);
        }

        /// <summary>
        /// Marks the partner's messages read on the list before showing the talk view. The talk
        /// view is built once and reused. On first use it is created, initialised and positioned
        /// through LocateObjects; later calls only re-initialise it for the new partner and start
        /// its open animation.
        /// </summary>
        public void TransitionFriendTalkMode(int partnerId, int friendId, string friendName)
        {
            if (this._state == StateId.UpdateFriendTalk)
            {
                return;
            }
            this._fieldContext.uiField.uiImproveSidePanel.SetEnableControl(false);
            this._friendList.StartCloseAnimation();
            this._friendList.SetAllReadByPartnerId(partnerId);
            if (this._friendTalk == null)
            {
                this._friendTalk = new LegacyUIFriendTalk(this._uiCanvas, this._message, this._fieldContext, this._field, this._masterDatas, this._saveData, this._userData, this._gameConfigData, this._uiCreator, UIGlobal.uiManager);
                this._friendTalk.Init(partnerId, friendId, friendName);
                this.LocateObjects();
            }
            else
            {
                this._friendTalk.Init(partnerId, friendId, friendName);
                this._friendTalk.StartOpenAnimation();
            }
            this.SetState(StateId.UpdateFriendTalk);
        }

        /// <summary>
        /// Mirrors TransitionFriendMode, but it closes both the list and any talk view and parks
        /// the scene in Close, where nothing is updated.
        /// </summary>
        public void TransitionCloseMode()
        {
            if (this._state == StateId.Close)
            {
                return;
            }
            this._uiObserver.setEnableControl(false);
            this._friendList.StartCloseAnimation();
            if (this._friendTalk != null)
            {
                this._friendTalk.StartCloseAnimation();
                this._friendTalk.SetActiveChatInputBar(false);
            }
            this.SetState(StateId.Close);
        }

        /// <summary>
        /// Refusal and talk-list packets are dropped if the talk view has never been created.
        /// Closing does not destroy the talk view, so once created it keeps receiving them while
        /// closed.
        /// </summary>
        public void OnRecvFriendRefusalEventForTalk(FriendRefusalEvent packet)
        {
            if (this._friendTalk != null)
            {
                this._friendTalk.OnTalkFail(packet.FriendId, packet.Response);
            }
        }

        public void OnRecvFriendRefusalEventForPastLog(FriendRefusalEvent packet)
        {
            if (this._friendTalk != null)
            {
                this._friendTalk.OnPastLogReqFail(packet.FriendId, packet.Response);
            }
        }

        public void OnRecvFriendRefusalEventForUnreadLog(FriendRefusalEvent packet)
        {
            if (this._friendTalk != null)
            {
                this._friendTalk.OnUnreadLogReqFail(packet.FriendId, packet.Response);
            }
        }

        public void OnRecvFriendTalkListEvent(FriendTalkListEvent packet)
        {
            if (this._friendTalk != null)
            {
                this._friendTalk.OnRecieveTalkMsgList(packet.TalkList);
            }
        }
    }
}
