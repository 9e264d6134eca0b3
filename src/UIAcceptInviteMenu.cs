/*
 * Runs the receiving side of a card battle invitation as a state machine driven by Update. Start
 * records the inviter and the rule and enters Init, which looks up the inviter's display name and
 * opens a No/Yes popup. Yes sends an accept request and waits; No sends a refusal and shows an OK
 * popup before releasing. While the menu waits, OnRecvAlstCardBattleAcceptInviteEvent must be fed
 * the server reply; it records the round end time on success and moves to Release, after which the
 * next Update frees the popup and sets Null so IsFinished reports true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class AlstCardBattleAcceptInviteMenuMain : IScene
    {
        private enum AlertType
        {
            RecvAlstCardBattleInvite,       // カードバトルを申し込まれました

            Refuse,     // 拒否完了
        }
        private enum StateId
        {
            Null,
            Init,                   // 初期化(受けて側に誘いをかけてきた者を設定する)
            UpdateAcceptInvite,     // 申し出に対し同意するかどうか表示する
            Refuse,                 // 申し出に対する拒否で拒否完了が表示される
            WaitRecvPacket,         // 申し出に同意後、パケット待ち
            Release,                // リリース
        }
        /// <summary>
        /// Changed only through SetState, which also opens whatever popup the new state needs.
        /// </summary>
        private StateId _state;
        private AlstCardBattleInviteData _inviteData;  // ライフサイクルはメニューが持つ
        private FieldContext _fieldContext;
        private UIPopupWindow _alert;

        public AlstCardBattleAcceptInviteMenuMain() { }

        public void Start(int characterID, AlstCardBattleRule gameRule, FieldContext fieldContext)
        {
            _fieldContext = fieldContext;
            _inviteData = new AlstCardBattleInviteData();
            _inviteData.characterID = characterID;
            _inviteData.gameRule = gameRule;

            SetState(StateId.Init);
        }

        public void GetAcceptInviteResult(out AlstCardBattleInviteData acceptInviteData)
        {
            acceptInviteData = _inviteData;
        }

        public void Update()
        {
            // WaitRecvPacket has no case here; that state moves on only when
            // OnRecvAlstCardBattleAcceptInviteEvent is called.
            switch (_state)
            {
                case StateId.Init:
                    StateInit();
                    break;
                case StateId.UpdateAcceptInvite:
                    StateUpdateAcceptInvite();
                    break;
                case StateId.Refuse:
                    StateRefuse();
                    break;
                case StateId.Release:
                    StateRelease();
                    break;
            }
        }

        public void Destroy()
        {
            Release();
        }

        public bool IsFinished()
        {
            // Null is also the enum default, so IsFinished is true on a fresh instance before
            // Start.
            return (_state == StateId.Null);
        }

        private void SetState(StateId id)
        {
            // The state is assigned before any popup opens; Init and Release need no entry work.
            _state = id;

            switch (_state)
            {
                case StateId.Init:
                    break;
                case StateId.UpdateAcceptInvite:
                    ShowAlert(AlertType.RecvAlstCardBattleInvite);
                    break;
                case StateId.Refuse:
                    ShowAlert(AlertType.Refuse);
                    break;
                case StateId.Release:
                    break;
            }
        }

        private void StateInit()
        {
            // Runs on the first Update after Start, so the name is filled in one frame after the
            // id is stored.
            _inviteData.characterName = _fieldContext.characterManager.GetUserById(_inviteData.characterID).GetDisplayName();

            SetState(StateId.UpdateAcceptInvite);
        }

        private void StateUpdateAcceptInvite()
        {
            // -1 means the player has not answered yet, 1 is Yes and 0 is No; any other value is
            // ignored and the popup keeps waiting.
            int result = _alert.getResult();

            if (result != -1)
            {
                if (result == 1)  // OK承諾
                {
                    SendAcceptAlstCardBattleReq();
                    // Closed here because WaitRecvPacket shows nothing. On No the popup stays
                    // open, and ShowAlertOK replaces it.
                    _alert.setDestroyImmediately();
                    _alert = null;
                    SetState(StateId.WaitRecvPacket);
                }
                else if (result == 0) // NG
                {
                    SendRefuseAlstCardBattleReq();
                    SetState(StateId.Refuse);
                }
            }
        }

        private void StateRefuse()
        {
            // Any answer on the OK popup ends the menu; the popup itself is destroyed in Release.
            int result = _alert.getResult();

            if (result != -1)
            {
                SetState(StateId.Release);
            }
        }

        private void StateRelease()
        {
            Release();
            SetState(StateId.Null);
        }

        private void Release()
        {
            // The null check lets Destroy run after StateRelease has already cleared the popup.
            if (_alert != null)
            {
                _alert.setDestroyImmediately();
                _alert = null;
            }

        }

        // ■アラート表示
        private void ShowAlert(AlertType type)
        {
            switch (type)
            {
                case AlertType.RecvAlstCardBattleInvite:
                    ShowAlertNoYes("TODO:Name", "TODO:カードバトルを申し込まれました" + "\n" + "対戦しますか？" + "\n" + "\n");
                    break;
                case AlertType.Refuse:
                    ShowAlertOK("TODO:対戦不成立", "対戦を拒否しました");
                    break;
            }
        }

        private void ShowAlertNoYes(string title, string msg)
        {
            // An existing popup is destroyed before a new one is made, so the Refuse path, which
            // leaves the No/Yes popup open, ends with only the OK popup on screen.
            if (_alert == null)
            {
                // ■ポップアップ生成
                _alert = UIPopupWindow.createNewPopupWindowWithNoYes(string.Empty, string.Empty, _fieldContext.messageResource.commonMessage.GetMessage(105), _fieldContext.messageResource.commonMessage.GetMessage(101));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                _alert.setDestroyImmediately();
                _alert = null;

                _alert = UIPopupWindow.createNewPopupWindowWithNoYes(string.Empty, string.Empty, _fieldContext.messageResource.commonMessage.GetMessage(105), _fieldContext.messageResource.commonMessage.GetMessage(101));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }

            // ■タイトル＆メッセージ
            _alert.setTitle(title);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }

        private void ShowAlertOK(string title, string msg)
        {
            if (_alert == null)
            {
                // ■ポップアップ生成
                _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, string.Empty, _fieldContext.messageResource.commonMessage.GetMessage(101));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }
            else
            {
                _alert.setDestroyImmediately();
                _alert = null;

                _alert = UIPopupWindow.createNewPopupWindowWithOK(string.Empty, string.Empty, _fieldContext.messageResource.commonMessage.GetMessage(101));
                _alert.setEnableAlertBack(true);
                UIGlobal.uiManager.instantiateAndAdd(_alert);
            }

            // ■タイトル＆メッセージ
            _alert.setTitle(title);
            _alert.setText(msg);
            _alert.setDefaultPosition();
        }

        public void OnRecvAlstCardBattleAcceptInviteEvent(AlstCardBattleEvent packet)
        {
            if (packet.Result != 0)
            {
                // The accept flag is cleared both in the packet and in the menu's own invite data.
                packet.InviteParam.isAccept = false;    // Resultがエラーコードの時は必ず失敗（成功の場合は0）
                _inviteData.isAccept = false;
                // This moves to Release from whatever state is current, so a reply that arrives
                // while the No/Yes popup is still open also ends the menu.
                SetState(StateId.Release);
                return;
            }

            // タイマーを設定する
            if (packet.InviteParam.isAccept == true)
            {
                // Stored as UTC ticks, the same form that LegacyUIAlstCardBattleTimer.SetEndTime
                // takes.
                _inviteData.endTime = packet.EndTime.ticksOfUniversalTime;
            }

            SetState(StateId.Release);
        }

        // -----------------------------------------------------------
        // 共通パケット送信

        private void SendAcceptAlstCardBattleReq()
        {
            _fieldContext.sendBuffer.SendAlstCardBattleInviteResultReq(_inviteData.characterID, true);
            // Set locally as soon as the request goes out, before any server reply.
            _inviteData.isAccept = true;
        }

        private void SendRefuseAlstCardBattleReq()
        {
            _fieldContext.sendBuffer.SendAlstCardBattleInviteResultReq(_inviteData.characterID, false);
            _inviteData.isAccept = false;
        }
    }

    // 入出力用の構造体
    public class AlstCardBattleInviteData
    {
        public int characterID;
        public string characterName;
        public AlstCardBattleRule gameRule;
        public bool isAccept;
        public long endTime;
    }
}
