/*
 * Drives a list of rooms to visit and its yes/no prompts as a frame-by-frame state machine. The
 * constructor hooks a per-frame animation callback and a UI observer, builds the list hidden and
 * parks in Standby. Start picks the list type; the next Update asks the owner for the room list,
 * and OnRecvSearchRoomListEvent fills the character data and opens the list. Tapping an entry or
 * its extra button records that entry and raises a popup, whose Yes either has the owner enter the
 * room or sends a favorite removal answered through OnRecvFavorite. Close leads to None for
 * IsFinished, while Destroy frees the registered callback and UI objects.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Briletro
{
    public class VisitingListMain : UIControllableObserverListner, IScene
    {
        /// <summary>
        /// Forwards the game's post-update tick to UpdateAnimation, so the list animates every
        /// frame whatever phase Update is in; it is added in the constructor and removed in
        /// ProcessRelease.
        /// </summary>
        public class AnimationPostUpdateable : IPostUpdateable
        {
            private VisitingListMain _menuMain;

            public AnimationPostUpdateable(VisitingListMain menuMain)
            {
                _menuMain = menuMain;
            }

            public void PostUpdate()
            {
                _menuMain.UpdateAnimation();
            }
        }
        /// <summary>
        /// Standby, WaitReply and WaitFavoriteRemoveResponse do nothing in Update; only Start,
        /// OnRecvSearchRoomListEvent or OnRecvFavorite move the machine out of them.
        /// </summary>
        private enum StateId
        {
            None = 0,
            Init,                       // 初期化
            Standby,                    // 待機中
            Request,                    // パケット送信リクエスト
            WaitReply,                  // 返答待ち
            Start,                      // 開始
            UpdateVisitList,            // 入室リスト更新
            Confirm,                    // それでいいですか？
            WaitConfirm,                // それでいいですか？回答待ち
            ConfirmFavoriteRemove,      // それでいいですか？
            WaitConfirmFavoriteRemove,  // それでいいですか？回答待ち
            WaitFavoriteRemoveResponse, // ゲストお気に入り削除サーバへリクエスト待機
            Release,                    // 破棄
        }

        private readonly HousingMenuMain _owner = null;
        private UIControllableObserver _uiObserver = null;
        private AnimationPostUpdateable _animation = null;
        private UICanvas _uiCanvas = null;                  // 親キャンバス（借り物）
        private readonly FieldMessageResource _message;
        private readonly LegacyUICreator _uiCreator;
        /// <summary>
        /// Read each frame by Update through Value and changed through Shift, both by Update itself
        /// and by the public callbacks, so a callback's shift takes effect on the next Update.
        /// </summary>
        private RoomingUtility.PhaseValue<StateId> _phase;
        private VisitingListType _menuType;
        private readonly List<CharacterSimpleParameter> _characterData;

        private LegacyUIVisitingList _uiVisitList = null;        // 訪問先リスト表示
        private UIPopupWindow _uiPopup = null;                   // 確認ダイアログ
        /// <summary>
        /// Holds the popup answer, or -1 while none has arrived; compared against
        /// PopupWindowWithNoYes.StateId.Yes.
        /// </summary>
        private int _resultPopup;                                // 確認ダイアログ結果

        /// <summary>
        /// The entry picked by the last pointer callback; its CharacterName fills the popup text
        /// and its CharacterID goes to the owner and is matched in OnRecvFavorite.
        /// </summary>
        private UIVisitListingData _visitData;

        /// <summary>
        /// 生成
        /// </summary>
        public VisitingListMain( HousingMenuMain owner , UICanvas uiCanvas ,FieldContext fieldContext , LegacyUICreator uiCreator )
        {
            _owner = owner;
            _message = fieldContext.messageResource;
            _uiCreator = uiCreator;
            _characterData = new List<CharacterSimpleParameter>();

            // 毎フレームコールバックをセットする
            _animation = new AnimationPostUpdateable( this );
            GameMain.Instance.AddPostUpdatable( _animation );

            _uiCanvas = uiCanvas;
            _uiObserver = new UIControllableObserver( _uiCanvas, this );
            UIGlobal.uiManager.instantiateAndAdd( _uiObserver );

            _uiVisitList = new LegacyUIVisitingList( _uiCanvas , _message , 200.0f , uiCreator );

            _uiVisitList.pointerUpCallBack = OnPointerUpVisitList;

            _uiVisitList.onPushExtendButton = OnPointerUpExtendButton;

            _uiVisitList.SetActive( false );


            // UIのサイズ調整
            LocateObjects();

            // Parking in Standby means nothing is requested until Start is called.
            _phase.Shift( StateId.Standby );
        }

        public VisitingListType MenuType { get { return _menuType; } }

        public List<CharacterSimpleParameter> CharacterData { get { return _characterData; } }

        public bool IsFinished() { return _phase.Value == StateId.None; }

        public void Start( VisitingListType menuType )
        {
            _uiObserver.setEnableControl( true );
            _menuType = menuType;
            // The next Update sends the search and moves to WaitReply, the only phase in which a
            // reply is accepted.
            _phase.Shift( StateId.Request );
        }

        public void Close()
        {
            _uiObserver.setEnableControl( false );
            _uiVisitList.StartCloseAnimation();
            // The following Update turns Release into None, making IsFinished true; the UI objects
            // stay alive until Destroy.
            _phase.Shift( StateId.Release );
        }

        public void Destroy()
        {
            // ProcessRelease nulls each UI field after freeing it, so a repeated call skips those
            // objects.
            ProcessRelease();
        }

        public void Update()
        {
            switch( _phase.Value )
            {
                case StateId.Init:
                    ProcessInit();
                    _phase.Shift( StateId.Standby );
                    break;

                case StateId.Standby:
                    ProcessStandby();
                    break;

                // ルーム一覧取得リクエスト
                case StateId.Request:
                    ProcessRequest();
                    // The shift follows the send in the same frame, so a reply handled before this
                    // Update runs is still refused by the WaitReply check.
                    _phase.Shift( StateId.WaitReply );
                    break;

                // ルーム一覧取得返信待ち
                case StateId.WaitReply:
                    ProcessWaitingReply();
                    break;

                // 開始
                case StateId.Start:
                    _phase.Shift( StateId.UpdateVisitList );
                    break;

                case StateId.UpdateVisitList:
                    ProcessUpdate();
                    break;

                case StateId.Confirm:
                    ProcessConfirm();
                    _phase.Shift( StateId.WaitConfirm );
                    break;

                case StateId.WaitConfirm:
                    if( ProcessWaitConfirm() )
                    {
                        // On Yes the phase stays WaitConfirm; observeConfirm has already destroyed
                        // the popup, so later frames get -1 and no branch runs again.
                        if( _resultPopup == (int)PopupWindowWithNoYes.StateId.Yes )
                        {
                            _owner.EnterRoomForVisit( _visitData.CharacterID );
                        }
                        else
                        {
                            _phase.Shift( StateId.UpdateVisitList );
                        }
                    }
                    break;
                case StateId.ConfirmFavoriteRemove:
                    ProcessConfirmFavoriteRemove();
                    _phase.Shift( StateId.WaitConfirmFavoriteRemove );
                    break;

                case StateId.WaitConfirmFavoriteRemove:
                    if( ProcessWaitConfirmFavoriteRemove() )
                    {
                        if( _resultPopup == (int)PopupWindowWithNoYes.StateId.Yes )
                        {
                            // The phase then waits until OnRecvFavorite reports the server's
                            // answer.
                            _owner.SendFavorite( _visitData.CharacterID );
                            _phase.Shift( StateId.WaitFavoriteRemoveResponse );
                        }
                        else
                        {
                            _phase.Shift( StateId.UpdateVisitList );
                        }
                    }
                    break;

                case StateId.WaitFavoriteRemoveResponse:
                    break;

                // 破棄
                case StateId.Release:
                    _phase.Shift( StateId.None );
                    break;
            }
        }

        // アニメーション更新
        public void UpdateAnimation()
        {
            _uiVisitList.UpdateAnimation();
        }

        // 初期化
        private void ProcessInit()
        {
        }

        // 待機中
        private void ProcessStandby()
        {
        }

        // リクエスト
        private void ProcessRequest()
        {
            // The list type is cast straight to the search category, so the two enums must share
            // numeric values.
            RequestSearchRoomList( (SearchRoomListCategory)_menuType );
        }

        // 返信待ち
        private void ProcessWaitingReply()
        {
        }
        private void ProcessUpdate()
        {
            _uiVisitList.Update();
        }

        // 決定するか問い合わせ
        void ProcessConfirm()
        {
            // Cleared before the popup is created so an answer left from an earlier popup is not
            // read as this one's.
            _resultPopup = -1;
            showMoveConfirm();
        }

        // 決定するか回答待ち
        bool ProcessWaitConfirm()
        {
            // observeConfirm gives -1 while there is no popup, it is suspended, or no button has
            // been chosen yet.
            _resultPopup = observeConfirm();
            return _resultPopup != -1;
        }

        void ProcessConfirmFavoriteRemove()
        {
            _resultPopup = -1;

            ShowFavoriteRemoveConfirm();
        }

        bool ProcessWaitConfirmFavoriteRemove()
        {
            _resultPopup = observeConfirm();
            return _resultPopup != -1;
        }

        public void OnRecvFavorite( HousingFavoriteEvent res )
        {

            // On any non-success result the list is left as it was and the list view resumes.
            if( res.Result != HousingFavoriteResult.Success )
            {
                _phase.Shift( StateId.UpdateVisitList );
                // 処理リセット
                return;
            }
            //リストから除外
            for( int i = 0; i < _characterData.Count; ++i )
            {
                // Only the first entry with the chosen ID is removed, then the list is rebuilt
                // from the shortened data.
                if( _characterData[i].CharacterId == _visitData.CharacterID )
                {
                    _characterData.RemoveAt( i );
                    break;
                }
            }
            UpdateVisitList( _menuType );
            _phase.Shift( StateId.UpdateVisitList );
        }

        // 破棄
        private void ProcessRelease()
        {
            GameMain.Instance.RemovePostUpdatable( _animation );
            // Each object is freed only if still present and then nulled; RemovePostUpdatable runs
            // on every call.
            if( _uiObserver != null ) { _uiObserver.setDestroyImmediately(); _uiObserver = null; }
            if( _uiVisitList != null ) { _uiVisitList.Destroy(); _uiVisitList = null; }
            if( _uiPopup != null ) { _uiPopup.setDestroyImmediately(); _uiPopup = null; }
        }

        // 情報更新通知用callBack
        public void TotalizedEnableStatedChanged( bool enable )
        {
            _uiVisitList.SetEnabled( enable );
        }

        // スクリーンサイズが変わったとき
        public void CalledChangedScreenSize()
        {
            // UIのサイズ調整
            LocateObjects();
        }


        // オブジェクトをノードに従って配置する
        private void LocateObjects()
        {
            float _leftDownX = _uiCanvas.getCoords().getLeftX();
            // The top Y is negated here, while the bottom Y is used as returned.
            float _leftUpY = -_uiCanvas.getCoords().getTopY();
            float _leftDownY = _uiCanvas.getCoords().getBottomY();

            // Both layouts place the list 388 units right of the canvas left edge; landscape
            // offsets 404 from the bottom value, portrait 404 below the negated top value.
            if( Hardware.IsLandscape() )
            {
                _uiVisitList.SetPosition( _leftDownX + 388, -404 + _leftDownY );
            }
            else
            {
                _uiVisitList.SetPosition( _leftDownX + 388, _leftUpY - 404 );
            }
        }


        /// <summary>
        /// Pushes the current character data into the list and shows it; the public overload below
        /// only refreshes rows already stored and does nothing once the list is destroyed.
        /// </summary>
        private void UpdateVisitList( VisitingListType listType )
        {
            _uiVisitList.StoreList( listType, _characterData );

            _uiVisitList.SetActive( true );
        }

        public void UpdateVisitList()
        {
            if( _uiVisitList != null )
            {
                _uiVisitList.UpdateVisitListParam();
            }
        }
        // 決定
        void OnPointerUpVisitList( UIVisitListingData visitData )
        {
            // The sound plays before the phase change, so every tap is heard even while another
            // prompt is pending.
            SoundManager.PlaySE( (uint)ENUM_SE_NO.SE_OK );

            _visitData = visitData;
            _phase.Shift( StateId.Confirm );
        }

        void OnPointerUpExtendButton( UIVisitListingData visitData )
        {
            SoundManager.PlaySE( (uint)ENUM_SE_NO.SE_OK );

            // Only the move and remove button types change state; any other type just plays the
            // sound.
            if( LegacyUIVisitingButton.ExtendButtonType.MoveRoom == visitData.buttonType )
            {
                _visitData = visitData;
                _phase.Shift( StateId.Confirm );
            }
            else if( LegacyUIVisitingButton.ExtendButtonType.Remove == visitData.buttonType )
            {
                _visitData = visitData;
                _phase.Shift( StateId.ConfirmFavoriteRemove );
            }
        }

        // 訪問先リスト検索リクエスト
        public void RequestSearchRoomList( SearchRoomListCategory category )
        {
            _owner.SearchRoomList( category );
        }


        // 訪問先リスト結果
        public bool OnRecvSearchRoomListEvent( SearchRoomListEvent packet )
        {
            // Returning false tells the caller the packet was not consumed, for example a reply
            // that arrives after Close or before the request was sent.
            if( _phase.Value != StateId.WaitReply )
            {
                return false;
            }
            // The same list object is refilled rather than replaced, so holders of CharacterData
            // see the new contents.
            this.CharacterData.Clear();
            this.CharacterData.AddRange( packet.CharacterDatas );

            UpdateVisitList( _menuType );
            _uiVisitList.StartOpenAnimation();
            _phase.Shift( StateId.UpdateVisitList );

            return true;
        }


        void showMoveConfirm()
        {
            // 確認メッセージを出す。
            string title = VisitListMenuMsgNo.GetTitleMessage( _message, _menuType );
            // TextUtil.Replace puts the chosen character's name into the move-confirmation text.
            string message = TextUtil.Replace( _message.visitingListMenuMessage.GetMessage(VisitListMenuMsgNo.MoveConfirm), _visitData.CharacterName );
            string yes = _message.commonMessage.GetMessage(CommonMsgNo.Yes);
            string no = _message.commonMessage.GetMessage(CommonMsgNo.No);

            // Labels are passed with No first, then Yes.
            _uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(
                title , message , no , yes
            );

            // 追加
            UIGlobal.uiManager.instantiateAndAdd( _uiPopup );
        }

        void ShowFavoriteRemoveConfirm()
        {
            // 確認メッセージを出す。
            string title = _message.housingNpcuiMessage.GetMessage( (int)HousingMessageNo.RemoveFavoriteTitle );
            string message = TextUtil.Replace( _message.housingNpcuiMessage.GetMessage( (int)HousingMessageNo.RemoveFavoriteMessage ), _visitData.CharacterName );
            string yes = _message.commonMessage.GetMessage(CommonMsgNo.Yes);
            string no = _message.commonMessage.GetMessage(CommonMsgNo.No);

            _uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(
                title , message , no , yes
            );

            // 追加
            UIGlobal.uiManager.instantiateAndAdd( _uiPopup );
        }


        // もどるか？
        public int observeConfirm()
        {
            if( ( _uiPopup == null ) || _uiPopup.getSuspendFlag() )
            {
                return -1;
            }

            // A result of -1 means no button chosen yet; the popup is kept and polled again next
            // frame.
            int result = _uiPopup.getResult();
            if( result == -1 ) { return result; }

            // The popup is destroyed as soon as an answer is read, so each answer is returned once
            // only.
            _uiPopup.setDestroyImmediately();
            _uiPopup = null;

            return result;
        }

    }
}
