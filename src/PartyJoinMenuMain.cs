/*
 * Asks the player whether to accept an invitation to a named party, sends the answer and shows the
 * server's result before finishing. Steps advance one frame at a time: Start enters Load, the next
 * Update moves to Init, and Init shows a No/Yes confirm and enters Update. StateUpdate sends
 * accept or decline and waits in WaitPartyJoin. OnRecvPartyJoinEvent, which the caller must
 * deliver, shows an OK alert and moves to AlertToRelease. Dismissing the alert leads through
 * Release, which destroys both popups, to Null, which IsFinished reports.
 */
namespace Briletro {
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class PartyJoinMenuMain : IScene {
        private StateId _state;
        private FieldMessageResource _message;
        private FieldContext _fieldContext;
        private UIPopupWindow _alert;
        /// <summary>
        /// The Yes/No question, kept apart from the OK alert used for the result. Release destroys
        /// both.
        /// </summary>
        private UIPopupWindow _confirm;

        /// <summary>
        /// Inserted into the confirm question and the success message.
        /// </summary>
        private string _targetName;
        /// <summary>
        /// The party id sent back with the answer, whether it accepts or declines.
        /// </summary>
        private int _targetPartyId;

        private enum StateId {
            /// <summary>
            /// Null is both the initial and the finished state.
            /// </summary>
            Null,
            Load,
            Init,
            Update,
            WaitPartyJoin,
            AlertToRelease,
            Release,
        }

        public PartyJoinMenuMain() {
            DebugGCWatcher.Register(this);
        }

        public void Start(string name, int partyId, FieldContext fieldContext) {
            _targetName = name;
            _targetPartyId = partyId;
            _fieldContext = fieldContext;
            _message = fieldContext.messageResource;

            SetState(StateId.Load);
        }

        public void Destroy() {
            // Destroys the popups without changing the state.
            Release();
        }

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

            case StateId.WaitPartyJoin:
                StateWaitPartyJoin();
                break;

            case StateId.AlertToRelease:
                StateAlertToRelease();
                break;

            case StateId.Release:
                StateRelease();
                break;
            }
        }

        public bool IsFinished() {
            return _state == StateId.Null;
        }

        public void OnRecvPartyJoinEvent(PartyJoinEvent packet) {
            _fieldContext.connectingIcon.Hide();

            // Every result, including unlisted codes, shows an alert and moves to AlertToRelease,
            // whichever state the scene was in when the packet arrived. The Cancel result has its
            // own message.
            switch(packet.Result) {
            case PartyOperationResult.Success:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Succeeded_Title), TextUtil.Replace(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Succeeded_Body), _targetName));
                SetState(StateId.AlertToRelease);
                break;
            case PartyOperationResult.FullMember:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_FullMember_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_FullMember_Body));
                SetState(StateId.AlertToRelease);
                break;
            case PartyOperationResult.AlreadyJoinParty:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_AlreadyMember_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_AlreadyMember_Body));
                SetState(StateId.AlertToRelease);
                break;
            case PartyOperationResult.IsBusy:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_IsBusy_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_IsBusy_Body));
                SetState(StateId.AlertToRelease);
                break;
            case PartyOperationResult.Cancel:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.CancelInvite_Succeeded_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.CancelInvite_Succeeded_Body));
                SetState(StateId.AlertToRelease);
                break;
            default:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_Unknown_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Failed_Unknown_Body));
                SetState(StateId.AlertToRelease);
                break;
            }
        }

        private void SetState(StateId state) {
            _state = state;

            // Only Load has an entry action, and Load is empty, so Start itself shows nothing.
            switch (_state) {
            case StateId.Load:
                Load();
                break;
            }
        }

        private void Load() {
        }

        /// <summary>
        /// It moves straight to Update, so the confirm is shown only once even though StateInit
        /// calls it.
        /// </summary>
        private void Init() {
            ShowConfirm(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Title), TextUtil.Replace(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.AcceptInvite_Body), _targetName));
            SetState(StateId.Update);
        }

        private void Release() {
            // Both popups are null-checked, so calling Release again from Destroy after
            // StateRelease is harmless.
            if (_alert != null) {
                _alert.setDestroyImmediately();
                _alert = null;
            }

            if (_confirm != null) {
                _confirm.setDestroyImmediately();
                _confirm = null;
            }
        }

        private void StateLoad() {
            // Frame by frame: Start sets Load, the first Update sets Init, the second shows the
            // confirm and sets Update, and polling starts on the third.
            SetState(StateId.Init);
        }

        private void StateInit() {
            Init();
        }

        private void StateUpdate() {
            // -1 means no button yet. A button number other than 0 or 1 suspends the popup but
            // leaves the state unchanged.
            int buttonNumber = _confirm.getResult();

            if (buttonNumber != -1) {
                _confirm.setSuspendImmediately();

                // はい
                if (buttonNumber == 1) {
                    // Declining also sends a packet, so both answers wait for a server result in
                    // WaitPartyJoin.
                    SendPartyJoin(true, _targetPartyId);
                    SetState(StateId.WaitPartyJoin);
                }
                // いいえ
                else if (buttonNumber == 0) {
                    SendPartyJoin(false, _targetPartyId);
                    SetState(StateId.WaitPartyJoin);
                }
            }
        }

        /// <summary>
        /// Intentionally idle: the scene waits for OnRecvPartyJoinEvent.
        /// </summary>
        private void StateWaitPartyJoin() {
        }

        private void StateAlertToRelease() {
            // Requires _alert, which only OnRecvPartyJoinEvent creates before entering this state.
            int buttonNumber = _alert.getResult();

            if (buttonNumber != -1) {
                // The alert is destroyed on the next frame by StateRelease.
                _alert.setSuspendImmediately();

                BackRootMenu();
            }
        }

        private void StateRelease() {
            Release();

            SetState(StateId.Null);
        }

        private void SendPartyJoin(bool result, int partyId) {
            _fieldContext.sendBuffer.SendPartyJoin(result, partyId);
            // The connecting icon stays visible until OnRecvPartyJoinEvent hides it.
            _fieldContext.connectingIcon.Show();
        }

        private void BackRootMenu() {
            SetState(StateId.Release);
        }

        private void ShowAlert(string title, string msg) {
            // A first call creates and registers the alert, and later calls resume it. Title and
            // text are set in both cases.
            if (_alert == null) {
                _alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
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
                // The No label is passed before Yes, and StateUpdate treats button 1 as yes and
                // button 0 as no.
                _confirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
                _confirm.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_confirm);
            } else {
                _confirm.resume();
            }
            _confirm.setTitle(title);
            _confirm.setText(msg);
            _confirm.setDefaultPosition();
        }
    }
}
