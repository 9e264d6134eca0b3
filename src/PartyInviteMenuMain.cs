/*
 * Sends a party invite for one character and shows the server's answer in an OK popup until the
 * player dismisses it. Start enters Load, whose entry action sends the invite and shows the
 * connecting icon. The scene then idles until the caller delivers OnRecvPartyInviteEvent, which
 * hides the icon, shows the alert and moves to Update. StateUpdate polls the alert, and once a
 * button is pressed the Release state destroys the popup and sets Null, which IsFinished reports.
 */
namespace Briletro {
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class PartyInviteMenuMain : IScene {
        private StateId _state;
        private FieldMessageResource _message;
        private FieldContext _fieldContext;
        private UIPopupWindow _alert;

        /// <summary>
        /// The character id given to Start and sent with the invite.
        /// </summary>
        private int _targetId;

        private enum StateId {
            /// <summary>
            /// Null is both the initial state and the finished state, so IsFinished is also true
            /// before Start is called.
            /// </summary>
            Null,
            Load,
            Update,
            Release,
        }

        public PartyInviteMenuMain() {
            DebugGCWatcher.Register(this);
        }

        public void Start(int charaId, FieldContext fieldContext) {
            _targetId = charaId;
            _fieldContext = fieldContext;
            _message = fieldContext.messageResource;

            SetState(StateId.Load);
        }

        public void Destroy() {
            // Only the popup is destroyed here. The state is left as it is.
            Release();
        }

        public void Update() {
            switch (_state) {
            case StateId.Load:
                StateLoad();
                break;

            case StateId.Update:
                StateUpdate();
                break;

            case StateId.Release:
                StateRelease();
                break;
            }
        }

        public bool IsFinished() {
            return _state == StateId.Null;
        }

        public void OnRecvPartyInviteEvent(PartyInviteEvent packet) {
            _fieldContext.connectingIcon.Hide();

            // Every result, including codes not listed, shows an alert and moves to Update, so
            // only the message differs. Success uses the same flow as the failures.
            switch(packet.Result) {
            case PartyOperationResult.Success:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteSucceeded_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteSucceeded_Body));
                SetState(StateId.Update);
                break;
            case PartyOperationResult.NotFoundPlayer:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_NotFoundPlayer_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_NotFoundPlayer_Body));
                SetState(StateId.Update);
                break;
            case PartyOperationResult.FullMember:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_FullMember_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_FullMember_Body));
                SetState(StateId.Update);
                break;
            case PartyOperationResult.AlreadyJoinParty:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_AlreadyMember_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_AlreadyMember_Body));
                SetState(StateId.Update);
                break;
            case PartyOperationResult.IsBusy:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_IsBusy_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_IsBusy_Body));
                SetState(StateId.Update);
                break;
            case PartyOperationResult.InviteAnotherPlayer:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_InviteAnotherPlayer_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_InviteAnotherPlayer_Body));
                SetState(StateId.Update);
                break;
            default:
                ShowAlert(_message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_Unknown_Title), _message.partyMenuMessage.GetMessage((int)PartyMenuMessage.Id.InviteFailed_Unknown_Body));
                SetState(StateId.Update);
                break;
            }
        }

        private void SetState(StateId state) {
            _state = state;

            // Only Load has an entry action. Every other state does its work in Update on later
            // frames.
            switch (_state) {
            case StateId.Load:
                Load();
                break;
            }
        }

        private void Load() {
            SendPartyInvite(_targetId);
        }

        private void Release() {
            // The null check lets Release run twice, from StateRelease and later from Destroy,
            // without error.
            if (_alert != null) {
                _alert.setDestroyImmediately();
                _alert = null;
            }
        }

        /// <summary>
        /// Intentionally idle: the scene waits for OnRecvPartyInviteEvent.
        /// </summary>
        private void StateLoad() {
        }

        private void StateUpdate() {
            // Requires _alert, which is only created by OnRecvPartyInviteEvent before it enters
            // this state. -1 is treated as no button pressed yet.
            int buttonNumber = _alert.getResult();

            if (buttonNumber != -1) {
                // The popup is only suspended here and is destroyed on the next frame, when
                // StateRelease calls Release.
                _alert.setSuspendImmediately();

                BackRootMenu();
            }
        }

        private void StateRelease() {
            Release();

            // Reaching Null one frame after the button press is what lets the owner see
            // IsFinished.
            SetState(StateId.Null);
        }

        private void SendPartyInvite(int targetId) {
            _fieldContext.sendBuffer.SendPartyInvite(_targetId);
            // The icon stays visible until OnRecvPartyInviteEvent hides it.
            _fieldContext.connectingIcon.Show();
        }

        private void BackRootMenu() {
            // ルートメニューに戻る
            SetState(StateId.Release);
        }

        private void ShowAlert(string title, string msg) {
            // A first call creates and registers the popup, and later calls resume the existing
            // one. Title and text are set in both cases, so a reused popup shows the new message.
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
    }
}
