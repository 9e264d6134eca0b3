/*
 * Drives the card battle invite flow for one target character as a state machine that is polled
 * once per frame: Start records the target and enters Init, and each Update runs the handler for
 * the current state. SetState does a state's entry work, such as building the side panel and rule
 * list or raising a popup, while the per-frame handlers poll that popup for an answer and choose
 * the next state. The rule list reports a pick through OnPointerUpCallBack, and server packets
 * arrive through OnRecvAlstCardBattleInviteEvent, which can change state between Updates. _alert
 * and _alertType are shared by every path and hold at most one popup; the flow ends in Release,
 * after which IsFinished is true and GetInviteResult returns the collected data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// Owns the rule list window, the current popup and one pushed side panel, and Release tears
    /// all of them down.
    /// </summary>
    public class AlstCardBattleInviteMenuMain : ISidePanelMenu, UIControllableObserverListner ,IScene
    {
        public AlstCardBattleInviteMenuMain() { }
        /// <summary>
        /// Tears down the UI directly without going through the Release state, so _state keeps
        /// whatever value it had.
        /// </summary>
        public void Destroy()
        {
            Release();
        }
        
        /// <summary>
        /// Runs one step per frame. Null has no case, so a menu that has finished or was never
        /// started does nothing here.
        /// </summary>
        public void Update()
        {
            switch (_state)
            {
                case StateId.Init:              StateInit();                break;
               case StateId.SelectGameRule:    StateSelectGameRule();     break;
                case StateId.CheckBeforeSendInvite:StateCheckBeforeSendInvite(); break;
                case StateId.WaitOtherPlayer:   StateWaitOtherPlayer();     break;
                case StateId.CancelInvite:      StateCancelInvite();        break;
                case StateId.Accept:            StateAccept();              break;
                case StateId.RefuseOrError:     StateRefuseOrError();       break;
                case StateId.Release:           StateRelease();             break;
            }
        }
        /// <summary>
        /// Null is 0 and is also the default value of _state, so this returns true before Start is
        /// called as well.
        /// </summary>
        public bool IsFinished()
        {
            return _state == StateId.Null;
        }
        #region UIControllableObserverListner Implementation
        public void CalledChangedScreenSize()
        {
        }
        public void TotalizedEnableStatedChanged(bool enable)
        {
        }
        #endregion
        #region ISidePanelMenu Implementation
        public void OnPointerUpMenuButton(ImproveUISidePanel panel, int tag)
        {
            
        }
        /// <summary>
        /// Back ends the flow from any state: only the Release state is set here, and the next
        /// Update runs StateRelease to tear down the UI and reach Null.
        /// </summary>
        public void OnPointerUpMenuBackButton(bool close)
        {
            SoundManager.PlaySE(1001);
            SetState(StateId.Release);
        }
        #endregion
        
        #region public method

        /// <summary>
        /// Must be called before the first Update. It replaces any earlier invite data and resets
        /// the side panel flag; the UI itself is built only when Init runs on the next Update.
        /// </summary>
        public void Start(int charaId, string name, FieldContext fieldContext, LegacyUICreator uiCreator)
        {
            _inviteData           = new AlstCardBattleInviteData();
            _inviteData.characterID = charaId;
            _inviteData.characterName = name;

            _fieldContext = fieldContext;
            _uiCreator = uiCreator;
            
            _isAlreadySidePanelCreated = false;
                        
            SetState(StateId.Init);
        }

        /// <summary>
        /// Returns the same object the menu fills in, which holds the target, the chosen rule and,
        /// once the invite is accepted, the accept flag and end time; read it after IsFinished
        /// turns true.
        /// </summary>
        public void GetInviteResult(out AlstCardBattleInviteData inviteData)
        {
            inviteData = _inviteData;
        }

        /// <summary>
        /// Places the rule list's left edge 144 units right of the canvas left edge (160 panel
        /// width minus a 16 margin) and adds half the window size to each coordinate. For example,
        /// with leftX -640, bottomY -360 and a 552 by 636 window, x is -496 and the window is set
        /// to (-220, -44).
        /// </summary>
        public void LocateObjects()
        {
            var leftX           = _uiCanvas.getCoords().getLeftX();
            var bottomY           = _uiCanvas.getCoords().getBottomY();

            const float SIDE_PANEL_WIDTH = 160;
            const float LIST_MAGIN = 16;
            var x = leftX + SIDE_PANEL_WIDTH - LIST_MAGIN;
            // The list exists only from the first SelectGameRule entry until Release.
            if (_ruleListWindow != null)
            {
                _ruleListWindow.SetPosition(x + _ruleListWindow.GetSize().x * 0.5f,  bottomY + _ruleListWindow.GetSize().y      * 0.5f - 2);
            }
      }

        #endregion

        #region private enum(s)

    /// <summary>
    /// Selects which popup ShowAlert builds. In _alertType, None means no popup is claimed.
    /// </summary>
    private enum AlertType
    {
        None,
        CheckBeforeSendInvite,
        CancelAlstCardBattleInvite,
        WaitOtherPlayer,
        CancelWaitOtherPlayer,
        Failue,
        Refuse,
        TargetOtherBattle,
        TargetNoHaveDeck,           //相手がデッキを持ってない
        NotExistChatacter,          //存在しないキャラクター
    }

    /// <summary>
    /// Rule is cast to int and used as the side panel button tag.
    /// </summary>
    private enum MenuType
    {
        Back,
        Rule
    }

    #endregion

    #region private method
        /// <summary>
        /// Entry actions only. The state is stored first; the work here runs once per transition,
        /// and the matching State method runs every frame after that. Accept does nothing on entry,
        /// and Release leaves teardown to StateRelease.
        /// </summary>
        private void SetState(StateId id)
        {
            _state = id;
            switch (_state)
            {
                case StateId.Init: break;
                // Reached from Init and again when NO is chosen in the confirm popup. Side panel
                // creation is guarded by a flag and the list is reused, so re-entry only reopens
                // and repositions the list.
                case StateId.SelectGameRule:
                {
                    CreateSidePanel();
                    CreateRuleList();
                    LocateObjects();
                }
                    break;
                case StateId.CheckBeforeSendInvite:
                    {
                        ShowAlert(AlertType.CheckBeforeSendInvite);
                    }
                    break;
                case StateId.WaitOtherPlayer:
                    {
                        ShowAlert(AlertType.WaitOtherPlayer);
                    }
                    break;
                case StateId.CancelInvite:
                    {
                        ShowAlert(AlertType.CancelWaitOtherPlayer);
                    }
                    break;
                case StateId.Accept:
                    {
                    }
                    break;
                // If a specific failure popup has already claimed _alertType, ShowAlert's guard
                // blocks the Refuse popup and the earlier message stays on screen.
                case StateId.RefuseOrError:
                    {
                        ShowAlert(AlertType.Refuse);
                    }
                    break;
                case StateId.Release:
                break;
            }
        }
        /// <summary>
        /// Runs once, on the first Update after Start: it registers an observer on canvas 14 before
        /// any UI is built, clears the chosen rule and moves straight to rule selection.
        /// </summary>
        private void StateInit()
        {

            _uiCanvas   = UICanvasManager.getInstance().getCanvas(14);
            _uiObserver = new UIControllableObserver(_uiCanvas, this);
            UIGlobal.uiManager.instantiateAndAdd(_uiObserver);

            _inviteData.gameRule = AlstCardBattleRule.None;

            SetState(StateId.SelectGameRule);
        }

        private void StateSelectGameRule()
        {
            _ruleListWindow.Update();
        }

        /// <summary>
        /// Called by the rule list when a row's button is released. The rule has to be stored
        /// before the confirm step because the request sends _inviteData.gameRule.
        /// </summary>
        private void OnPointerUpCallBack(AlstCardBattleRule selectedRule)
        {
            _inviteData.gameRule = selectedRule;
            _ruleListWindow.StartCloseAnimation();
            SetState(StateId.CheckBeforeSendInvite);
        }

        /// <summary>
        /// Polls the confirm popup, where -1 means no answer yet. After an answer the popup is
        /// suspended and _alertType is cleared first, because ShowAlert ignores requests while any
        /// type is claimed and the next state's popup would otherwise never appear.
        /// </summary>
        private void StateCheckBeforeSendInvite()
        {
            var getResult = _alert.getResult();
            if (getResult != -1)
            {
                _alert.setSuspendImmediately();
                _alertType = AlertType.None;

                // YES
                if (getResult == 1)
                {
                    // The request is sent before the waiting popup is raised; the server's reply
                    // comes back through OnRecvAlstCardBattleInviteEvent.
                    SendAlstCardBattleInviteReq();
                    SetState(StateId.WaitOtherPlayer);

                }
                else if (getResult == 0) // NO
                {
                    SetState(StateId.SelectGameRule);
                }
            }
        }
        /// <summary>
        /// The waiting popup has only a cancel button, so any answer is taken as a cancel and leads
        /// to the cancellation notice. This method sends nothing to the server.
        /// </summary>
        private void StateWaitOtherPlayer()
        {
            var getResult = _alert.getResult();
            if (getResult != -1)
            {
                _alert.setSuspendImmediately();
                _alertType = AlertType.None;
                SetState(StateId.CancelInvite);
            }
        }
        /// <summary>
        /// Any answer on the cancellation notice ends the flow.
        /// </summary>
        private void StateCancelInvite()
        {
            var getResult = _alert.getResult();
            if (getResult != -1)
            {
                _alert.setSuspendImmediately();
                _alertType = AlertType.None;
                SetState(StateId.Release);
            }
        }

        /// <summary>
        /// Entered from RecvBattleInviteResult on acceptance, with isAccept and endTime already
        /// stored. It makes no choice of its own and ends the flow on the next Update.
        /// </summary>
        private void StateAccept()
        {
            _alert.setSuspendImmediately();
            _alertType = AlertType.None;
            SetState(StateId.Release);
        }

        /// <summary>
        /// Waits for the OK on whichever refusal or failure popup claimed _alertType, then ends the
        /// flow.
        /// </summary>
        private void StateRefuseOrError()
        {
            var getResult = _alert.getResult();
            if (getResult != -1)
            {
                _alert.setSuspendImmediately();
                _alertType = AlertType.None;
                SetState(StateId.Release);
            }
        }
        /// <summary>
        /// Null is set after teardown, which makes IsFinished true and stops Update from doing any
        /// more work.
        /// </summary>
        private void StateRelease()
        {
            Release();
            SetState(StateId.Null);
        }
        /// <summary>
        /// Shared by the Release state and Destroy. Each object is set to null after it is
        /// destroyed, so a repeated call skips it, but the side panel is popped and hidden on every
        /// call.
        /// </summary>
        private void Release()
        {
            if (_ruleListWindow != null)
            {
                _ruleListWindow.Destroy();
                _ruleListWindow = null;
            }

            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }

            _fieldContext.uiField.uiImproveSidePanel.PopPanel();
            _fieldContext.uiField.uiImproveSidePanel.SetActive(false);
        }

        /// <summary>
        /// Raises one popup for the given type and drops any window still held in _alert before
        /// building the new one.
        /// </summary>
        private void ShowAlert(AlertType type)
        {
            // Because of this guard, a server failure that arrives while the waiting popup is up
            // must clear that popup before its own popup can be shown.
            if(_alertType!= AlertType.None)
            {
                return ;
            }
            _alertType = type;
            // The earlier window is destroyed outright here, whereas the answer handlers only
            // suspend it.
            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }
            
            switch (type)
            {
                case AlertType.CheckBeforeSendInvite:
                    // The target character's name becomes the popup title.
                    ShowAlertNoYes(_inviteData.characterName,  "TODO:以下のルールでカードバトルを申し込みますか\n\n");
                    break;
                case AlertType.CancelAlstCardBattleInvite:
                    ShowAlertOK("TODO:キャンセル",  "ルール選択へ戻ります");
                    break;
                case AlertType.WaitOtherPlayer:
                    ShowAlertCancel("申請中",  "相手の応答を待っています");
                    break;
                case AlertType.CancelWaitOtherPlayer:
                    ShowAlertOK("キャンセル",  "申し込みをキャンセルしました。");
                    break;
                case AlertType.TargetOtherBattle:
                    ShowAlertOK("申請失敗",  "相手が他の人とバトル中です");
                    break;
                case AlertType.TargetNoHaveDeck:
                    ShowAlertOK("申請失敗",  "相手がデッキを持っていません");
                    break;
                case AlertType.Refuse:
                    ShowAlertOK("TODO:対戦不成立", "対戦が拒否されました");
                    break;
            }

        }
        /// <summary>
        /// Builds a two-button popup whose button labels are the cancel and decision texts from the
        /// common message table. Title and text are passed empty to the factory and set afterwards.
        /// These builders overwrite _alert without destroying the old window, which is why
        /// ShowAlert clears it first.
        /// </summary>
        private void ShowAlertNoYes(string title, string msg)
        {
            _alert = UIPopupWindow.createNewPopupWindowWithNoYes(string.Empty, string.Empty,
                _fieldContext.messageResource.commonMessage.GetMessage(FieldCommonMessage.Id.Cancel),
                _fieldContext.messageResource.commonMessage.GetMessage(FieldCommonMessage.Id.Decision));
            _alert.setEnableAlertBack(true);
            UIGlobal.uiManager.instantiateAndAdd(_alert);
            _alert.setTitle(title);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }

        /// <summary>
        /// Single-button popup used for notices; the flow reads its answer only to learn that it
        /// was dismissed.
        /// </summary>
        private void ShowAlertOK(string title, string msg)
        {
            _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, string.Empty, 
                _fieldContext.messageResource.commonMessage.GetMessage(FieldCommonMessage.Id.Decision));
            _alert.setEnableAlertBack(true);
            UIGlobal.uiManager.instantiateAndAdd(_alert);
            _alert.setTitle(title);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }

        /// <summary>
        /// Popup with a single cancel button, shown while waiting for the other player.
        /// </summary>
        private void ShowAlertCancel(string title, string msg)
        {
            _alert = UIPopupWindow.createNewPopupWindowWithCancel(string.Empty, string.Empty,
                _fieldContext.messageResource.commonMessage.GetMessage(FieldCommonMessage.Id.Cancel));
            _alert.setEnableAlertBack(true);
            UIGlobal.uiManager.instantiateAndAdd(_alert);
            _alert.setTitle(title);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }
        
        /// <summary>
        /// Builds the list and hooks up its callback on first use only. Every call restarts the
        /// open animation, which reopens a list whose close animation began when a rule was picked.
        /// </summary>
        private void CreateRuleList()
        {
            if (_ruleListWindow == null)
            {
                _ruleListWindow                 = new LegacyUIAlstCardBattleRuleItemList(_fieldContext.messageResource, _uiCanvas, _uiCreator);
                _ruleListWindow.onPointerUpCallBack =new LegacyUIAlstCardBattleRuleItemList.OnPointerUpCallBack(OnPointerUpCallBack);
            }

            _ruleListWindow.StartOpenAnimation();
        }

        /// <summary>
        /// Pushes one side panel that holds a Rule button and preselects that button. The flag
        /// stops a return to rule selection from pushing a second panel, which matters because
        /// Release pops only one.
        /// </summary>
        private void CreateSidePanel()
        {
            if (!_isAlreadySidePanelCreated)
            {
                _fieldContext.uiField.uiImproveSidePanel.SetActive(true);

                SidePanelData data = new SidePanelData(this);
                data.PushButtonData((int)MenuType.Rule, SideMenuIcon.General, "ルール");

                ImproveUISidePanel panel = _fieldContext.uiField.uiImproveSidePanel.PushPanel(data);
                panel.SelectButton((int)MenuType.Rule);

                _isAlreadySidePanelCreated = true;
            }
        }
        /// <summary>
        /// Entry point for server events while the menu is open, so it can change state between
        /// Updates. Operations other than the two below are ignored.
        /// </summary>
        public void OnRecvAlstCardBattleInviteEvent(AlstCardBattleEvent packet)
        {
            switch (packet.Operation)
            {
                case AlstCardBattleOperationCode.SendBattleInvite:
                    RecvSendBattleInvite(packet);
                    break;
                case AlstCardBattleOperationCode.BattleInviteResult:
                    RecvBattleInviteResult(packet);
                    break;
            }
        }

        /// <summary>
        /// Only a failed send is handled; on success the waiting popup stays up. With
        /// TargetOtherBattle, the waiting popup is suspended and its claim cleared, the specific
        /// popup claims _alertType, and the guard then blocks the Refuse popup raised by SetState.
        /// A failure code with no case here leaves nothing claimed, so the Refuse popup is shown
        /// instead.
        /// </summary>
        private void RecvSendBattleInvite(AlstCardBattleEvent packet)
        {
            if (packet.Result != AlstCardBattleResult.Success)
            {
                if (_alert != null)
                {
                    _alert.setSuspendImmediately();
                    _alertType = AlertType.None;
                }

                switch (packet.Result)
                {
                    case AlstCardBattleResult.TargetOtherBattle:
                        ShowAlert(AlertType.TargetOtherBattle);
                        break;
                    case AlstCardBattleResult.TargetNoHaveDeck:
                        ShowAlert(AlertType.TargetNoHaveDeck);
                        break;
                }

                SetState(StateId.RefuseOrError);
            }
        }

        /// <summary>
        /// A failed result ends the flow at once, with no popup. Otherwise the waiting popup is
        /// dismissed and the other player's answer picks between Accept and the refusal popup.
        /// </summary>
        private void RecvBattleInviteResult(AlstCardBattleEvent packet)
        {
            if (packet.Result != AlstCardBattleResult.Success)
            {
                SetState(StateId.Release);
                return;
            }

            if (_alert != null)
            {
                _alert.setSuspendImmediately();
                _alertType = AlertType.None;
            }

            _inviteData.isAccept = packet.InviteParam.isAccept;
            if (_inviteData.isAccept)
            {
                // The end time is kept as universal-time ticks, which the caller reads through
                // GetInviteResult.
                _inviteData.endTime = packet.EndTime.ticksOfUniversalTime;
                SetState(StateId.Accept);
            }
            else
            {
                SetState(StateId.RefuseOrError);
            }
        }




        /// <summary>
        /// Sends the target ID and the rule chosen in the list, with a fixed false flag.
        /// </summary>
        private void SendAlstCardBattleInviteReq()
        {
            _fieldContext.sendBuffer.SendAlstCardBattleInviteReq(_inviteData.characterID, _inviteData.gameRule, false);
        }
    #endregion

        #region private member(s)
        /// <summary>
        /// Defaults to Null, the finished state.
        /// </summary>
        private StateId                             _state;
        private AlstCardBattleInviteData            _inviteData;
        private FieldContext                        _fieldContext;
        private UIPopupWindow                       _alert;
        /// <summary>
        /// Claim on the single popup slot; ShowAlert refuses new popups until a handler resets it
        /// to None.
        /// </summary>
        private AlertType                           _alertType;
        private LegacyUIAlstCardBattleRuleItemList  _ruleListWindow;
        private UICanvas                            _uiCanvas;
        private LegacyUICreator                     _uiCreator;
        private UIControllableObserver              _uiObserver;

        /// <summary>
        /// Set once the side panel is pushed; only Start resets it.
        /// </summary>
        private bool                                _isAlreadySidePanelCreated;
        #endregion

        #region StateId
        private enum StateId
        {
            Null                    = 0,
            Init                    = 1,
            SelectGameRule          = 2,
            CheckBeforeSendInvite   = 3,
            WaitOtherPlayer         = 4,
            CancelInvite            = 5,
            Accept                  = 6,
            RefuseOrError           = 7,
            Release                 = 8,
        }

        #endregion
    }
}
