using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace Briletro
{
    /// <summary>
    /// UIFriendTalk_NewLogWinで描画される
    /// </summary>
    public class LegacyUIFriendTalk : IUIAnimationLoop
    {
        /// <summary>
        /// フィールド会話の受信タイミング
        /// </summary>
        public enum ReceiveType
        {
            /// <summary>
            /// 未読ログ受け取り
            /// </summary>
            UnReadLog,
            /// <summary>
            /// 過去ログ受け取り
            /// </summary>
            PastLog,
        }
        /// <summary>
        /// Load states first, then Talk; Update and OnRecieveTalkMsgList both branch on this order
        /// of unread log, then past log, then live talk.
        /// </summary>
        public enum UpdateState
        {
            LoadUnReadLog,
            LoadPastLog,
            Talk,
        }

        private const int WindowWidth =       488;               // ウィンドウ幅
        private const int WindowHeight =      636;               // ウィンドウ高さ

        /// <summary>
        /// Caps the request size, the message board size and the kept history; with 100, an unread
        /// reply of 60 asks for at most 40 past lines.
        /// </summary>
        private const int TalkAcquireMax =    100;               // 会話の取得最大数
        private const int EditMaxLength =     60;                // 文字入力長の最大値 InputBarの値を変更
        private const int WindowButtonMax =   1;                 // WindowButton要素数

        private const int WindowButtonClose = 0;                 // 閉じるボタン

        private UICanvas _uiCanvas;
        private FieldMessageResource _message;
        private FieldContext _fieldContext;
        private FieldMain _field;
        private MasterDatas _masterDatas;
        private SaveData _saveData;
        private UserData _userData;
        private GameConfigData _gameConfigData;
        private UIManager _uiManager;
        private LegacyUIMessageBoard _messageBoard;
        private LegacyUIMenuWindow _window;
        private LegacyUIChatInputBar _legacyUiChatInputBar;
        // 現在表示中のポップアップ.
        private UIPopupWindow _uiPopupWindow;

        // Data
        private FriendTalkParamData _friendTalkParamData;
        /// <summary>
        /// Kept sorted by talk id ascending after every add and capped at TalkAcquireMax entries,
        /// date separator rows included.
        /// </summary>
        private List<UIMessageBoardItemData> _talkHistoryList;
        private int _partnerId;
        private int _friendId;
        private string _friendName;
        private UpdateState _state;
        // 表示、非表示アニメーション
        private LegacyUIAnimationObjectNew _animObject;


        /// <summary>
        /// UIログ会話ウィンドウコンストラクタ
        /// </summary>
        /// <param name="uiCanvas">uiキャンバス</param>
        /// <param name="message">メッセージ</param>
        /// <param name="fieldContext">フィールドコンテキスト</param>
        /// <param name="saveData">セーブデータ</param>
        /// <param name="userData">ユーザーデータ</param>
        /// <param name="gameConfigData">ゲーム設定データ</param>
        /// <param name="uiCreator">uiクリエイター</param>
        public LegacyUIFriendTalk(
            UICanvas uiCanvas,
            FieldMessageResource message,
            FieldContext fieldContext,
            FieldMain field,
            MasterDatas masterDatas,
            SaveData saveData,
            UserData userData,
            GameConfigData gameConfigData,
            LegacyUICreator uiCreator,
            UIManager uiManager
            )
        {
            this._uiCanvas = uiCanvas;
            this._message = message;
            this._fieldContext = fieldContext;
            this._field = field;
            this._masterDatas = masterDatas;
            this._saveData = saveData;
            this._userData = userData;
            this._gameConfigData = gameConfigData;
            this._uiManager = uiManager;

            // The window, board and buttons are parented under this animated transform, so it must
            // exist before them.
            _animObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, "FriendTalk");
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            _animObject.SetAnchor(RectTransformAnchor.MiddleCenter);
            _animObject.SetActive(false);
            _animObject.SetLoopObject(this);
            RectTransform _parentTrans = _animObject.GetTransform();

            _window = new LegacyUIMenuWindow(_parentTrans, uiCreator);

            SetSize(WindowWidth, WindowHeight);

            CreateWidnowButtons();
            _messageBoard = new LegacyUIMessageBoard(_parentTrans, uiCreator);
            _messageBoard.Init(false, true, true, TalkAcquireMax);

            // The input bar is parented to the ForegroundTop canvas rather than the window, so
            // Destroy must remove it separately.
            GameObject inputBarObject = new GameObject("InputBar");
            _legacyUiChatInputBar = inputBarObject.AddComponent<LegacyUIChatInputBar>();
            RectTransform inputBarRectTransform = inputBarObject.AddComponent<RectTransform>();
            _legacyUiChatInputBar.SetChatMode(LegacyUIChatInputBar.ChatMode.MessageBoard);
            _legacyUiChatInputBar.Initialize(_uiCanvas, _message.fieldMessage, _masterDatas, _saveData, _userData, _gameConfigData, inputBarRectTransform, uiCreator);
            _legacyUiChatInputBar.SetEditLength(EditMaxLength);
            _legacyUiChatInputBar.SetDisplayLength(30);
            inputBarRectTransform.SetAnchor(RectTransformAnchor.BottomCenter);
            inputBarRectTransform.sizeDelta = Vector2.zero;
            inputBarRectTransform.anchoredPosition = Vector2.zero;

            _legacyUiChatInputBar.OnAddTextAct = OnPlayerInputText;
            _legacyUiChatInputBar.OnChangeStatus = OnChangeStatus;
            _legacyUiChatInputBar.EnableChatRangeButton = false;
            _legacyUiChatInputBar.EnaleChatEmotionButton = false;

            // worldPositionStays false keeps the zeroed anchored position and size set above
            // relative to the new parent.
            inputBarObject.transform.SetParent(UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.ForegroundTop).canvasTransform, false);

            _talkHistoryList = new List<UIMessageBoardItemData>();

            _friendTalkParamData = _userData.friendTalkParamData;

            StartOpenAnimation();
            // The constructor starts in LoadUnReadLog but sends no request; Init issues the unread
            // log request.
            _state = UpdateState.LoadUnReadLog;
        }

        /// <summary>
        /// Replaces OnPlayerInputText, so the stamp and banned-word checks no longer run for text
        /// from this bar.
        /// </summary>
        public void SetInputText(System.Action<string> inputText)
        {
            _legacyUiChatInputBar.OnAddTextAct = inputText;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(int partnerId, int friendId, string friendName)
        {
            _partnerId = partnerId;
            _friendId = friendId;
            _friendName = friendName;

            _window.SetTitle(_friendName);              // フレンド名表示

            SetEnableControl(false);                    // 操作不可

            _messageBoard.SetActive(false);
            _legacyUiChatInputBar.ClearText();
            _legacyUiChatInputBar.gameObject.SetActive(false);

            _messageBoard.ClearData();
            _talkHistoryList.Clear();

            _window.GetButton(WindowButtonClose).ClearPushedStatus();

            _fieldContext.connectingIcon.Show();
            // The reply arrives through OnRecieveTalkMsgList while the state is LoadUnReadLog.
            _fieldContext.sendBuffer.SendFriendUnreadLog(_friendId, TalkAcquireMax);      // 未読ログ取得

            LocateObjects();

            _state = UpdateState.LoadUnReadLog;
        }

        /// <summary>
        /// 会話ウィンドウの破棄
        /// </summary>
        public void Destroy()
        {
            if (_uiPopupWindow != null)
            {
                _uiPopupWindow.setDestroyImmediately();
                _uiPopupWindow = null;
            }

            if (_messageBoard != null)
            {
                _messageBoard.Destroy();
                _messageBoard = null;
            }

            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
                _legacyUiChatInputBar.Release();
                UnityEngine.Object.DestroyImmediate(_legacyUiChatInputBar.transform.gameObject);
            }

            _uiManager = null;
            _fieldContext = null;
            _field = null;
            _friendTalkParamData = null;
            // Update and the receive handlers read these fields, so they must not be called after
            // Destroy.
            _talkHistoryList = null;
        }
        /// <summary>
        /// update関数
        /// </summary>
        public void Update()
        {
            switch (_state)
            {
                case UpdateState.LoadUnReadLog:
                case UpdateState.LoadPastLog:
                    UpdateLoadState();
                    break;
                case UpdateState.Talk:
                    UpdateTalkState();
                    break;
            }

            // The board updates in every state, including while logs load.
            _messageBoard.Update();
        }
        /// <summary>
        /// 閉じるボタンが押されたか
        /// </summary>
        /// <returns></returns>
        public bool GetPushedFlagCloseButton()
        {
            // The close button and the back key count only in Talk, so the window cannot be left
            // while logs are still loading.
            if (_state == UpdateState.Talk)
            {
                return _window.GetButton(WindowButtonClose).GetPushedFlag() || (KeyConfig.ActionBackDown());
            }

            return false;
        }
        /// <summary>
        /// サイズの設定
        /// </summary>
        /// <param name="width">横幅</param>
        /// <param name="height">高さ</param>
        public void SetSize(int width, int height)
        {
            _animObject.SetSize(width, height);
            _window.SetSize(width, height);
        }
        /// <summary>
        /// 座標の設定
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public void SetPosition(float x, float y)
        {
            _animObject.SetPosition(x, y);
            LocateObjects();
        }
        /// <summary>
        /// 操作の有効無効化を設定
        /// </summary>
        /// <param name="b">ture:有効 false:無効</param>
        public void SetEnableControl(bool b)
        {
            _messageBoard.SetEnableControl(b);
            _window.SetEnableControl(b);
            _window.GetButton(WindowButtonClose).SetEnableControlAndColor(b);
        }

        // チャットバーの有効化無効化
        public void SetActiveChatInputBar(bool isActive)
        {
            if (isActive == false)
            {
                _legacyUiChatInputBar.ClearText();
                _legacyUiChatInputBar.CloseKeyboard();
                // Resetting the status to Chat also re-runs LocateObjects, moving the bar back
                // down from above the keyboard.
                OnChangeStatus(UILogWindowController.ChangingChatStatus.Chat);
            }

            _legacyUiChatInputBar.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 会話ログ受信
        /// </summary>
        public void OnRecieveTalkMsgList(FriendTalkParam[] talkParamAry)
        {
            // Lists that arrive in Talk state are ignored; live lines come through the pop loop in
            // UpdateTalkState instead.
            switch (_state)
            {
                case UpdateState.LoadUnReadLog:
                    OnReceiveUnReadMsgList(talkParamAry);
                    break;
                case UpdateState.LoadPastLog:
                    OnReceivePastLogMsgList(talkParamAry);
                    break;
            }
        }
        /// <summary>
        /// 会話エラー系
        /// </summary>
        /// <param name="friendId"></param>
        /// <param name="res"></param>
        public void OnTalkFail(int friendId, FriendResponse res)
        {
            // Failures for another friend, or during loading, are ignored.
            if (_state != UpdateState.Talk || friendId != _friendId)
            {
                return;
            }

            // Only one popup is kept; an older one is destroyed before it is replaced.
            if (_uiPopupWindow != null)
            {
                _uiPopupWindow.setDestroyImmediately();
            }

            _uiPopupWindow = UIPopupWindow.createNewPopupWindowWithOK(
                _message.fieldMessage.GetMessage(1909),
                _message.fieldMessage.GetMessage(1914),
                _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)
                );
            _uiManager.instantiateAndAdd(_uiPopupWindow);

            _fieldContext.connectingIcon.Hide();
            // Controls stay disabled until CheckPopupPush sees the popup answered.
            SetEnableControl(false);
        }
        /// <summary>
        /// 過去ログリクエスト失敗
        /// </summary>
        /// <param name="friendId"></param>
        /// <param name="res"></param>
        public void OnPastLogReqFail(int friendId, FriendResponse res)
        {
            if (_uiPopupWindow != null)
            {
                _uiPopupWindow.setDestroyImmediately();
            }

            _uiPopupWindow = UIPopupWindow.createNewPopupWindowWithOK(
                    _message.fieldMessage.GetMessage(1909),
                    _message.fieldMessage.GetMessage(1915),
                    _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)
                    );
            _uiManager.instantiateAndAdd(_uiPopupWindow);

            _fieldContext.connectingIcon.Hide();
            SetEnableControl(false);
            // A failed load still ends in Talk, with an empty board, once the popup is closed.
            SetState(UpdateState.Talk);
        }
        /// <summary>
        /// 未読ログリクエスト失敗
        /// </summary>
        /// <param name="friendId"></param>
        /// <param name="res"></param>
        public void OnUnreadLogReqFail(int friendId, FriendResponse res)
        {
            if (_uiPopupWindow != null)
            {
                _uiPopupWindow.setDestroyImmediately();
            }

            _uiPopupWindow = UIPopupWindow.createNewPopupWindowWithOK(
                    _message.fieldMessage.GetMessage(1909),
                    _message.fieldMessage.GetMessage(1915),
                    _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK)
                    );
            _uiManager.instantiateAndAdd(_uiPopupWindow);

            _fieldContext.connectingIcon.Hide();
            SetEnableControl(false);
            SetState(UpdateState.Talk);
        }
        /// <summary>
        /// 表示アニメーション開始
        /// </summary>
        public void StartOpenAnimation()
        {
            _animObject.StartOpenAnimation();
        }
        /// <summary>
        /// 非表示アニメーション開始
        /// </summary>
        public void StartCloseAnimation()
        {
            // Read marking is sent only when the network version check against 9100 passes.
            if(_gameConfigData.IsNetworkVersionLater(9100))
                _fieldContext.sendBuffer.SendFriendMakeAlreadyRead(_friendId);

            _animObject.StartCloseAnimation();
            SetEnableControl(false);

        }
        /// <summary>
        /// ループアニメーション
        /// </summary>
        /// <param name="t">時間</param>
        public void UpdateLoopAnimation(float t)
        {
            _messageBoard.UpdateLoopAnimation(t);
        }

        // フレンド会話のinputbarで入力された時
        private void OnPlayerInputText(string _text)
        {
            // Input is dropped while any popup is shown.
            if (_uiPopupWindow != null)
            {
                return;
            }

            // Trailing characters are trimmed before the stamp lookup and the banned-word check,
            // so both see the same text that is sent.
            _text = CharCode.TrimEnd(_text);

            bool isUseable = true;
            // Stampを使用していたら
            StampData _stampData = TextUtil.TextCommandAnalysisForStamp(_text, _masterDatas.masterStampData);
            // A stamp command the user has not unlocked is refused with the same popup as a banned
            // word.
            if( _stampData != null )
            {
                // StampDataが利用可能でなかったら
                isUseable = _userData.usableStampData.IsStampUnlock(_stampData);
            }
            
            // NgWordを利用していたら
            if (!isUseable || (NgWord.CheckNgWord(_text) == false))
            {
                // 不適切ワードが含まれていると・・・
                string msg = TextUtil.Replace(_message.fieldMessage.GetMessage(1), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NG_WORD), NgWord.DeleteNGWord(_text));
                _uiPopupWindow = UIPopupWindow.createNewPopupWindowWithOK(
                    _message.fieldMessage.GetMessage(1909),
                    msg,
                    _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
                _uiManager.instantiateAndAdd(_uiPopupWindow);
                
                SetEnableControl(false);

                return;
            }

            // The sent line is not added locally; it is expected to come back through the friend
            // talk queue like any other line.
            _fieldContext.sendBuffer.SendFriendTalk(_friendId, _partnerId, _text);

            return;
        }
        private void OnChangeStatus(UILogWindowController.ChangingChatStatus status)
        {
            _legacyUiChatInputBar.SetStatus(status);
            LocateObjects();
        }
        private void CreateWidnowButtons()
        {
            // 戻る
            _window.CreateButtons(WindowButtonMax);
            _window.SetButton(WindowButtonClose, LegacyUIMenuWindow.ButtonType.Cancel, _message.friendListMenuMessage.GetMessage(FriendListMenuMsgNo.FRIEND_LIST_MENU_MSG_TALK_BUTTON_CANCEL));
            _window.GetButton(WindowButtonClose).gameObject.SetActive(true);
            _window.SetButtonSize(WindowButtonClose, 132);
            _window.SetButtonPosition(WindowButtonClose, -147);
        }
        // ログリストの生成.
        private void CreateLogList()
        {
            // 日送り追加
            var tmpTalkHistoryList = new List<UIMessageBoardItemData>();
            for (int i = 0; i < _talkHistoryList.Count; i++)
            {
                var talkData = _talkHistoryList[i];
                if (IsAddDateItem(tmpTalkHistoryList, talkData))
                {
                    tmpTalkHistoryList.Add(CreateDateItemData(talkData.msgDate));
                }
                tmpTalkHistoryList.Add(talkData);
            }

            // ログ追加
            for (int i = 0; i < tmpTalkHistoryList.Count; i ++)
            {
                _messageBoard.AddMessage(tmpTalkHistoryList[i], _masterDatas, _saveData, _userData);
            }

            _messageBoard.CalculateList();
        }
        private UIMessageBoardItemData CreateDateItemData(DateTime msgDate)
        {
            // 日送り追加
            DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
            // Date rows get id -1, so they sort ahead of real talk ids during history sorting.
            return new UIMessageBoardItemData(-1, TextUtil.GetDateString(curTime, msgDate, _message.fieldMessage));
        }
        private UIMessageBoardItemData CraeteMessageBoardData(FriendTalkParam param, long diff)
        {
            // diff is the local minus UTC offset computed from the server time, used to shift each
            // UTC timestamp to local time.
            DateTime talkDate = TimeUtil.UtcTime2LocalTime(param.TalkTime.ticksOfUniversalTime, diff);
            UIMessageBoardItemData.SenderType type =
                param.readState == FriendTalkParam.ReadState.IsSpeaker ? UIMessageBoardItemData.SenderType.My : UIMessageBoardItemData.SenderType.Other;

            return new UIMessageBoardItemData(param.TalkId, param.Message, talkDate, type);
        }

        // boardに日付の送りデータの追加.
        private bool IsAddDateItem(List<UIMessageBoardItemData> historyList, UIMessageBoardItemData data)
        {
            // Compares with the last entry only, which is the newest because the list is kept
            // sorted.
            if (historyList.Count == 0 || TimeUtil.IsDiffDate(historyList[historyList.Count - 1].msgDate, data.msgDate))
            {
                // 表示中の会話が無い あるいは 取得してきたログが表示中の会話と日付が異なる
                return true;
            }
            return false;
        }
        // フレンド会話ログのロード中.
        private void UpdateLoadState()
        {
            CheckPopupPush();
        }
        // フレンド会話中.
        private void UpdateTalkState()
        {
            CheckPopupPush();

            // Drains every queued line for this friend each frame and clears the unread count
            // after each one.
            while (true)
            {
                var talkParam = _friendTalkParamData.PopData(_friendId);
                if (talkParam == null)
                {
                    break;
                }

                // The offset is recomputed per line so a change in server time between lines is
                // picked up.
                DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
                DateTime utcTime = ServerTime.ServerTimeToUtcTime(_fieldContext.serverDateTime);
                long diff = TimeUtil.GetUtcTimeOffset(curTime, utcTime);
                OnRecieveMsg(talkParam, diff);
                _field.UpdateFriendUnreadMsg(_friendId, 0);
            }

            if (_window.GetButton(WindowButtonClose).GetPushedFlag())
            {
                SoundManager.PlaySE(1004); // 決定音
            }
        }
        private void OnRecieveMsg(FriendTalkParam param, long diff)
        {
            // 会話データの生成
            UIMessageBoardItemData data = CraeteMessageBoardData(param, diff);

            // A date row is added both to the history and to the board so a later CreateLogList
            // keeps it.
            if (IsAddDateItem(_talkHistoryList, data))
            {
                // 過去の履歴に日送りデータを追加
                var timeData = CreateDateItemData(data.msgDate);
                AddTalkHistory(timeData);

                // 日送りデータ追加
                _messageBoard.AddMessage(timeData, _masterDatas, _saveData, _userData);
            }

            // 会話ログの記録
            AddTalkHistory(data);

            // 会話ログの追加
            _messageBoard.AddMessage(data, _masterDatas, _saveData, _userData);
            _messageBoard.CalculateList();
        }

        // 各オブジェクトの座標調整
        private void LocateObjects()
        {
            float uiBottomY = _uiCanvas.getCoords().getBottomY();
            // With the keyboard shown, the bar is raised by the keyboard height plus a 70-unit
            // margin above the canvas bottom.
            Vector2 chatInputBarPos = (_legacyUiChatInputBar.GetStatus() == UILogWindowController.ChangingChatStatus.ShowingKeyboard) ?
                new Vector2(0, 70 + _legacyUiChatInputBar.KeyboardHeight + uiBottomY) :
                new Vector2(0, uiBottomY);
            _legacyUiChatInputBar.SetAnchoredPosition(chatInputBarPos);
            _legacyUiChatInputBar.SetChatBarPosition();
        }
        private void SetState(UpdateState state)
        {
            _state = state;
        }
        private void AddTalkHistory(FriendTalkParam param, long diff)
        {
            AddTalkHistory(CraeteMessageBoardData(param, diff));
        }
        // 会話ログの記録
        private void AddTalkHistory(UIMessageBoardItemData data)
        {
            _talkHistoryList.Add(data);

            // Only one entry is removed per add, which keeps the count at the cap since each add
            // grows it by one; index 0 is taken before sorting.
            if (TalkAcquireMax < _talkHistoryList.Count)
            {
                // 数が最大数を超えていたら古い方から刈る
                _talkHistoryList.RemoveAt(0);
            }

            _talkHistoryList.Sort(LegacyUIMessageBoard.CompareByIdAsc);
        }
        // 指定した会話IDがすでに取得している会話リストの中に存在しているかどうか.
        private bool IsContainHistoryList(long searchTalkID, List<UIMessageBoardItemData> list)
        {
            for (int idx = list.Count - 1; 0 <= idx; idx--)
            {
                var data = list[idx];
                if (data.id == searchTalkID)
                {
                    return true;
                }
                if (data.id < searchTalkID)
                {
                    break;
                }
            }
            return false;
        }
        // ポップアップウィンドウ.
        private void CheckPopupPush()
        {
            if(_uiPopupWindow != null)
            {
                var popRes = _uiPopupWindow.getResult();
                // A result of -1 means the popup is still open; any other answer closes it and
                // re-enables the controls.
                if(popRes != -1)
                {
                    _uiPopupWindow.setDestroyImmediately();
                    _uiPopupWindow = null;
                    SetEnableControl(true);
                }
            }
        }
        // 未読ログ受信.
        private void OnReceiveUnReadMsgList(FriendTalkParam[] _talkParamAry)
        {
            DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
            DateTime utcTime = ServerTime.ServerTimeToUtcTime(_fieldContext.serverDateTime);
            long diff = TimeUtil.GetUtcTimeOffset(curTime, utcTime);
            // A null unread list is treated as empty.
            if (_talkParamAry != null)
            {
                for (int i = 0; i < _talkParamAry.Length; i++)
                {
                    FriendTalkParam param = _talkParamAry[i];
                    AddTalkHistory(param, diff);
                }
            }

            // Past logs are requested only to fill the room left under the cap; the oldest held
            // line's UTC time is used as the starting point, or the current time if nothing is
            // held.
            if (_talkHistoryList.Count < TalkAcquireMax)
            {
                long offset;
                if (0 < _talkHistoryList.Count)
                {
                    offset = TimeUtil.LocalTime2UtcTime(_talkHistoryList[0].msgDate.Ticks, diff);
                }
                else
                {
                    offset = utcTime.Ticks;
                }
                _fieldContext.sendBuffer.SendFriendPastLog(_friendId, offset, TalkAcquireMax - _talkHistoryList.Count);
                SetState(UpdateState.LoadPastLog);
            }
            else
            {
                // 未読ログと受信ログが十分な場合は、過去の履歴は取得しない.
                OnReceivePastLogMsgList(new FriendTalkParam[0]);
            }
        }
        /// <summary>
        /// Skips lines already held, then drains the live queue, builds the board once and enters
        /// Talk; the array must not be null.
        /// </summary>
        private void OnReceivePastLogMsgList(FriendTalkParam[] _talkParamAry)
        {
            DateTime curTime = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
            DateTime utcTime = ServerTime.ServerTimeToUtcTime(_fieldContext.serverDateTime);
            long diff = TimeUtil.GetUtcTimeOffset(curTime, utcTime);

            // 会話ログの更新
            for (int i = 0; i < _talkParamAry.Length; i++)
            {
                FriendTalkParam param = _talkParamAry[i];
                if (IsContainHistoryList(param.TalkId, _talkHistoryList))
                {
                    continue;
                }
                AddTalkHistory(param, diff);
            }

            // Lines that arrived while loading are merged here, so none are lost before Talk state
            // starts.
            while (true)
            {
                var talkParam = _friendTalkParamData.PopData(_friendId);
                if (talkParam == null)
                {
                    break;
                }
                if (IsContainHistoryList(talkParam.TalkId, _talkHistoryList))
                {
                    continue;
                }

                AddTalkHistory(talkParam, diff);
            }

            _field.UpdateFriendUnreadMsg(_friendId, 0);

            CreateLogList();

            SetEnableControl(true);

            _messageBoard.SetActive(true);
            _legacyUiChatInputBar.gameObject.SetActive(true);

            _fieldContext.connectingIcon.Hide();

            SetState(UpdateState.Talk);
        }
    }
}
