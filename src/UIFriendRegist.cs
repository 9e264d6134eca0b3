/*
 * Runs a friend request from the field. SendFriendRegist either fakes an immediate success in
 * tutorial mode, or sends the request and shows a connecting icon and a waiting popup. The network
 * handlers OnRecvFriendDifferenceEventForEstablishment and OnRecvFriendRefusalEventForAttract
 * replace that popup with a success or error popup and switch to PopupDisp. Each frame,
 * updateNormal dispatches on state, and PopupDisp sets IsFinish once the player answers the popup.
 * uiPopupMsg holds the popup currently shown and is destroyed manually.
 */
namespace Briletro
{
    /// <summary>
    /// フレンド求婚処理
    /// フィールドチュートリアルで使われている
    /// </summary>
    public class UIFriendRegist : UIBase
    {
        /// <summary>
        /// UIの状態指定用
        /// </summary>
        private enum State
        {
            ResponseWait,       // [求婚中]応答待ち
            PopupDisp,          // [求婚中]ポップアップ表示中
        }

        private UIPopupWindow uiPopupMsg;           // 生成ポップアップメッセージデータ
        /// <summary>
        /// Partner ID of the last request sent, compared with incoming establishment events.
        /// </summary>
        private int charaID;                        // 探した結果をキーにしておく
        /// <summary>
        /// Starts as ResponseWait, the default enum value, before any request is sent.
        /// </summary>
        private State state;                        // プレイヤーが操作する状態

        private FieldMessageResource message;       // フィールドメッセージ参照用

        private FieldTutorialContext tutorialContext;   // チュートリアルコンテキスト
        private FieldContext fieldContext;              // フィールドコンテキスト

        /// <summary>
        /// Set true once the player closes the result popup; nothing here resets it.
        /// </summary>
        public bool IsFinish;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UIFriendRegist(UICanvas _canvas, FieldContext _fieldContext, FieldTutorialContext _tutorialContext) : base(_canvas)
        {
            IsFinish = false;
            message = _fieldContext.messageResource;
            tutorialContext = _tutorialContext;
            fieldContext = _fieldContext;
        }
        /// <summary>
        /// フレンド求婚の送信
        /// </summary>
        /// <param name="_charID">CharaId</param>
        public void SendFriendRegist(int _charID)
        {
            // TutorialMode
            if (tutorialContext != null)
            {
                // かなり特殊です
                // ボタンを押した時点でフレンド求婚が成功したように見せかけます
                ShowRegistSccess();
                tutorialContext.sequence++;
                // Points the tutorial guide at button 0 of the success popup just created.
                tutorialContext.AttachGuide(uiPopupMsg.getButton(0));

                return;
            }

            // NormalMode
            charaID = _charID;

            // The icon stays up until one of the two response handlers hides it.
            fieldContext.connectingIcon.Show();
            fieldContext.sendBuffer.SendFriendAttract(_charID);

            // プレイヤーが操作できない状態になる
            SetState(State.ResponseWait);

        }

        /// <summary>
        /// ObjectsはUIBaseClass管轄外なので手動破棄する必要があります
        /// </summary>
        protected override void destroyObjects()
        {
            if (uiPopupMsg != null)
            {
                uiPopupMsg.setDestroyImmediately();
            }
            uiPopupMsg = null;
        }
        /// <summary>
        /// 毎フレーム実行されます
        /// </summary>
        protected override void updateNormal()
        {
            switch (state)
            {
                case State.ResponseWait:
                    UpdateStateResponseWait();
                    break;
                case State.PopupDisp:
                    UpdateStatePopupDisp();
                    break;
            }
        }
        /// <summary>
        /// 状態の変更を行います
        /// </summary>
        /// <param name="state">変更したい状態</param>
        private void SetState(State state)
        {
            // Only ResponseWait has an init step; callers that switch to PopupDisp create their
            // popup before switching.
            this.state = state;

            // 状態遷移時の初期化
            switch (this.state)
            {
                case State.ResponseWait:
                    InitStateResponseWait();
                    break;
            }
        }
        /// <summary>
        /// [求婚中]応答待状態の初期化
        /// </summary>
        private void InitStateResponseWait()
        {
            uiPopupMsg = UIPopupWindow.createNewPopupWindowWithTitle(message.fieldMessage.GetMessage(1901), message.fieldMessage.GetMessage(1902));
            // Registers the waiting popup so it is instantiated; a response handler destroys it
            // later.
            addOptionalUIAndInstantiate(uiPopupMsg);
        }
        /// <summary>
        /// [求婚中]応答待状態
        /// </summary>
        private void UpdateStateResponseWait()
        {
        }

        /// <summary>
        /// 求婚成功のポップアップを表示する
        /// </summary>
        private void ShowRegistSccess()
        {
            uiPopupMsg = UIPopupWindow.createNewPopupWindowWithOK(message.fieldMessage.GetMessage(1901), message.fieldMessage.GetMessage(1903), message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
            addOptionalUIAndInstantiate(uiPopupMsg);

            SetState(State.PopupDisp);
        }

        /// <summary>
        /// [求婚中]ポップアップ表示状態
        /// </summary>
        private void UpdateStatePopupDisp()
        {
            // getResult returns -1 while no button has been pressed; any other value ends the
            // flow.
            if (uiPopupMsg != null && uiPopupMsg.getResult() != -1)
            {
                // ポップアップが閉じられたら終了
                uiPopupMsg.setSuspendImmediately();
                IsFinish = true;
            }

            // tutorialMode、initで生成したチュートリアルガイド用オブジェクトを制御する
            if (tutorialContext != null)
            {
                // Runs every frame in PopupDisp while a tutorial context exists, including after
                // IsFinish is set.
                tutorialContext.UpdateGuide();
            }
        }
        /// <summary>
        /// 友達設定完了
        /// フレンドリストに名前、ログインステータスを表示する
        /// </summary>
        public void OnRecvFriendDifferenceEventForEstablishment(FriendDifferenceEvent packet)
        {
            //[求婚中]に[求婚したキャラクターIDじゃなかった場合]は促進しない
            if (charaID != packet.Friend.BaseParam.PartnerId && state == State.ResponseWait)
            {
                return;
            }

            //フレンド求婚成功
            fieldContext.connectingIcon.Hide();

            // Expects uiPopupMsg to hold the waiting popup, which is removed before the success
            // popup replaces it.
            uiPopupMsg.setDestroyImmediately();
            ShowRegistSccess();
        }
        /// <summary>
        /// [求婚中（応答待ち）]から呼ばれます
        /// システムフレンド求婚リクエストの失敗をプレイヤーに表示する
        /// リクエストレスポンスが失敗（Success=false）した場合に返却されます
        /// </summary>
        /// <param name="packet">拒否イベント</param>
        public void OnRecvFriendRefusalEventForAttract(FriendRefusalEvent packet)
        {
            //フレンド求婚失敗ポップアップ表示
            fieldContext.connectingIcon.Hide();
            // Removes the waiting popup before the error popup takes its place in uiPopupMsg.
            uiPopupMsg.setDestroyImmediately();
            uiPopupMsg = UIPopupWindow.createNewPopupWindowWithOK(message.fieldMessage.GetMessage(1901), GetErrorStr(packet.Response), message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
            addOptionalUIAndInstantiate(uiPopupMsg);

            SetState(State.PopupDisp);
        }
        /// <summary>
        /// FriendResponseに応じた文字列の返却を行います
        /// </summary>
        /// <param name="_res">FriendResponse</param>
        /// <returns></returns>
        private string GetErrorStr(FriendResponse _res)
        {
            string msg = string.Empty;
            // Only PartnerIsNotExisting, AlreadyRegistered and ReachLimit get their own text;
            // every other value, Success included, falls back to field message 1905.
            switch (_res)
            {
                case FriendResponse.PartnerIsNotExisting: //パートナーが存在しない場合
                    msg = message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_ALERT_FOLLOW_NOT_EXIST_MESSAGE);
                    break;
                case FriendResponse.AlreadyRegistered: //相手が登録済みの場合
                    msg = message.fieldMessage.GetMessage(1904);
                    break;
                case FriendResponse.ReachLimit:
                    msg = message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.COMMUNITY_ALERT_FOLLOW_REACH_LIMIT_MESSAGE);// フレンド上限到達
                    break;
                case FriendResponse.ResponseWaiting: // フレンド求婚中
                case FriendResponse.Success:
                case FriendResponse.UndefinedError:
                case FriendResponse.Block: // ブロックされている
                default:
                    msg = message.fieldMessage.GetMessage(1905);
                    break;
            }

            return msg;
        }
    }
}
