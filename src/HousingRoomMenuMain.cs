/*
 * Runs one confirmation popup for a player inside a housing room and reports what was chosen. A
 * Start method stores its inputs and the menu type, then each Update call advances a state
 * machine: Load moves to Init, Init opens the popup that matches the menu type, and a per-state
 * handler polls that popup until it returns a result. Accepting a like or a favorite sends a
 * request through the field context; favorite then waits until OnRecvFavoriteEvent is called with
 * the reply. Every path ends in Release, which destroys the popup and sets the state to None, so
 * IsFinished turns true and GetResult can be read.
 */
namespace Briletro {
    using UnityEngine;

    public class HousingRoomMenuMain : IScene {

        /// <summary>
        /// States driven by Update. None is both the idle state before any Start call and the
        /// finished state, because it is the enum default.
        /// </summary>
        private enum StateId{
            None,
            Load,
            Init,
            RoomLike,// はい、いいえ選択中
            RoomFavorite,// はい、いいえ選択中
            WaitFavoriteRes,// 好み受信待ち
            WaitCloseFavoriteConfirm,// 好みキャラ登録完了ポップアップを閉じるまで
            RoomExit,// はい、いいえ選択中
            Alert,// アラート表示中
            Release,
        };

        private StateId stateId;// 状態Id
        /// <summary>
        /// Holds the requested menu until Init reads it and is then reset to None, after which it
        /// doubles as the result: it becomes RoomExit again only when the exit popup is accepted.
        /// </summary>
        private HousingRoomMenuType menuType;
        private FieldContext fieldContext;
        /// <summary>
        /// List owned by the caller; the owner of a liked room is added to it. Only StartRoomLike
        /// sets it, and only the like path reads it.
        /// </summary>
        private LikeTargetList roomLikeList;
        private FieldMessageResource messageResource;// フィールドメッセージリソース
		/// <summary>
		/// Read only by CreatePopupError to choose the error text.
		/// </summary>
		private EnterHouseRoomResult roomEnterResult;
        /// <summary>
        /// The popup polled by the current state; null whenever no popup is shown.
        /// </summary>
        private UIPopupWindow uiPopup;// 選択ポップアップ
        
        public HousingRoomMenuMain(){
		}

        public void StartRoomLike (FieldContext inFieldContext, LikeTargetList inRoomLikeList, FieldMessageResource inMessageResource){
            menuType = HousingRoomMenuType.RoomLike;
            fieldContext = inFieldContext;
            roomLikeList = inRoomLikeList;
            messageResource = inMessageResource;
            this.TransitionState (StateId.Load);
        }
        
        public void StartRoomFavorite (FieldContext inFieldContext, FieldMessageResource inMessageResource){
            menuType = HousingRoomMenuType.RoomFavorite;
            fieldContext = inFieldContext;
            messageResource = inMessageResource;
            this.TransitionState (StateId.Load);
        }

        /// <summary>
        /// Needs only the message resource, since the exit paths never read fieldContext.
        /// </summary>
        public void StartRoomExit (FieldMessageResource inMessageResource) {
            menuType = HousingRoomMenuType.RoomExit;
            messageResource = inMessageResource;
			this.TransitionState (StateId.Load);
		}

		public void StartRoomExitForce (FieldMessageResource inMessageResource) {
			menuType = HousingRoomMenuType.RoomExitForce;
			messageResource = inMessageResource;
			this.TransitionState (StateId.Load);
		}

		public void StartRoomEnterError (FieldMessageResource inMessageResource, EnterHouseRoomResult inRoomEnterResult) {
			menuType = HousingRoomMenuType.RoomEnterError;
			messageResource = inMessageResource;
			roomEnterResult = inRoomEnterResult;
			this.TransitionState (StateId.Load);
		}

        /// <summary>
        /// Call once per frame. After a Start call, two calls pass before a popup exists: the first
        /// turns Load into Init, the second runs Init.
        /// </summary>
        public virtual void Update(){
            
            switch (this.stateId) {
            case StateId.Load :
                this.StateLoad();
                break;
            case StateId.Init :
                this.StateInit();
                break;
            case StateId.RoomLike :
                this.StateRoomLike();
                break;
            case StateId.RoomFavorite :
                this.StateRoomFavorite();
                break;
            // Nothing to poll here; only OnRecvFavoriteEvent leaves this state.
            case StateId.WaitFavoriteRes :
                break;
            case StateId.WaitCloseFavoriteConfirm :
                this.StateWaitCloseFavoriteConfirm();
                break;
            case StateId.RoomExit :
                this.StateRoomExit();
                break;
            case StateId.Alert :
                this.StateAlert();
                break;
            case StateId.Release :
                this.StateRelease();
                break;
            }
        }
        
        /// <summary>
        /// Removes any open popup but leaves stateId unchanged, so IsFinished does not change.
        /// </summary>
        public virtual void Destroy(){
            this.Release();
        }

		/// <summary>
		/// 終了確認
		/// </summary>
        public virtual bool IsFinished(){
            return ( this.stateId == StateId.None );
        }

        public HousingRoomMenuType GetResult () {
            return menuType;
        }
        
		#region state module
        
        /// <summary>
        /// Only Load has an entry action here; every other state does its work in the handler that
        /// Update calls.
        /// </summary>
        private void TransitionState(StateId newState) {
            this.stateId = newState;
            switch (this.stateId) {
            case StateId.Load :
                this.Load ();
                break;
            }
        }
        
        private void Load () {
        }

        private void StateLoad () {
            this.TransitionState (StateId.Init);
        }
        
        private void StateInit () {
            this.Init();
        }
		
        private void Init () {
            Message message = messageResource.housingNpcuiMessage;
            
            switch (menuType) {
            case HousingRoomMenuType.RoomLike :
                 this.CreatePopupYesNo(message.GetMessage (20004), message.GetMessage (20005));
                
                this.TransitionState (StateId.RoomLike);
                break;
            
            case HousingRoomMenuType.RoomFavorite :
                 this.CreatePopupYesNo(message.GetMessage (22001), message.GetMessage (22008));
                
                this.TransitionState (StateId.RoomFavorite);
                break;
            
			case HousingRoomMenuType.RoomExit :
				this.CreatePopupYesNo (message.GetMessage (20006), message.GetMessage (20007));
				
				this.TransitionState (StateId.RoomExit);
				break;
			
			// A forced exit offers no choice: an OK popup with an empty title leads to Alert,
			// which closes on any answer.
			case HousingRoomMenuType.RoomExitForce :
				this.CreatePopupOK(string.Empty, message.GetMessage (21004));
				
				this.TransitionState (StateId.Alert);
				break;

			case HousingRoomMenuType.RoomEnterError :
				this.CreatePopupError ();

				//ポップアップ生成都合により対応無し条件
				if (this.uiPopup == null) {
					// The early return skips the reset at the end of Init, so GetResult still
					// returns RoomEnterError on this path.
					this.TransitionState (StateId.Release);
					return;
				}
				this.TransitionState (StateId.Alert);
				break;

            default:
                this.TransitionState (StateId.Release);
                break;
            }
            
            // Clearing the type here means GetResult returns None after a like, a favorite or a
            // declined exit, unless StateRoomExit sets it again.
            menuType = HousingRoomMenuType.None;
        }

        /*
         * 「はい」、「いいえ」ポップアップの状態を監視し、結果がでればいいねを送信する
         */
        private void StateRoomLike () {
            // getResult returns -1 while the popup is still waiting; any other value closes it,
            // and only 1 is treated as acceptance.
            int result = this.uiPopup.getResult ();
            
            if (result != -1) {
                this.DestroyPopup ();
                
                if (result == 1) {
                    HousingData housingData = fieldContext.housingManager.GetHousingData ();
                    
                    // Room id and owner are read at the moment of acceptance: accepting in room 5
                    // owned by character 12 sends a like for room 5 and adds 12 to the list.
                    int roomId = housingData.currentRoomId;
                    
                    fieldContext.sendBuffer.SendHousingLike (roomId);
                    
                    int charaId = housingData.ownerCharacterId;
                    
                    roomLikeList.AddTarget (charaId);
                }
                
                this.TransitionState (StateId.Release);
            }
        }
        
        /*
         * 「はい」、「いいえ」ポップアップの状態を監視し、結果がでれば好み登録を送信する
         */
        private void StateRoomFavorite () {
            int result = this.uiPopup.getResult ();
            
            if (result != -1) {
                this.DestroyPopup ();
                
                if (result == 1) {
                    // The connecting icon stays visible until OnRecvFavoriteEvent hides it.
                    fieldContext.connectingIcon.Show ();
                    
                    HousingData housingData = fieldContext.housingManager.GetHousingData ();
                    
                    int charaId = housingData.ownerCharacterId;
                    
                    // Only the owner's id is sent, with true; the outcome arrives later through
                    // OnRecvFavoriteEvent.
                    fieldContext.sendBuffer.SendHousingFavorite (charaId,true);
                    
                    this.TransitionState (StateId.WaitFavoriteRes);
                    return ;
                }
                
                this.TransitionState (StateId.Release);
            }
        }

        /*
         * 好み情報受信
         */
        public void OnRecvFavoriteEvent (HousingFavoriteEvent res) {
            // A failed result ends the menu with no message. On success, the confirmation text is
            // built by TextUtil.Replace from message 22009 and the character name in the reply.
            // The connecting icon is hidden in both cases.
            if (res.Result != HousingFavoriteResult.Success) {
                this.TransitionState (StateId.Release);
            } else {
                this.CreatePopupOK(string.Empty, TextUtil.Replace (messageResource.housingNpcuiMessage.GetMessage (22009) ,res.CharacterName));
                
                this.TransitionState (StateId.WaitCloseFavoriteConfirm);
            }
            fieldContext.connectingIcon.Hide ();
        }

        /*
         * 好み情報の追加ポップアップ閉じる
         */
        private void StateWaitCloseFavoriteConfirm () {
            // Any answer closes the confirmation and ends the menu.
            int result = this.uiPopup.getResult ();
            
            if (result != -1) {
                this.DestroyPopup ();
                
                this.TransitionState (StateId.Release);
            }
        }
        
        /*
         * 「はい」、「いいえ」ポップアップの状態を監視し、結果がでれば退室結果を設定する
         */
        private void StateRoomExit () {
            int result = this.uiPopup.getResult ();
            
            if (result != -1) {
                this.DestroyPopup ();
                
                // Accepting restores RoomExit as the result that Init had cleared; declining
                // leaves None.
                if(result == 1){
                    menuType = HousingRoomMenuType.RoomExit;
                }
                
                this.TransitionState (StateId.Release);
            }
        }

        /// <summary>
        /// Shared by the forced exit and entry error popups, both of which have a single OK button,
        /// so any result ends the menu.
        /// </summary>
        private void StateAlert () {
            int result = this.uiPopup.getResult ();
            
            if (result != -1) {
                this.DestroyPopup ();
                
                this.TransitionState (StateId.Release);
            }
        }

        
		private void StateRelease(){
			this.Release();
			// IsFinished checks for None, so Release runs first and no popup is left open once the
			// menu reports finished.
			this.TransitionState(StateId.None);
		}

		private void Release(){
			DestroyPopup();
		}

		#endregion

        #region processing popup

        /// <summary>
        /// The two button labels come from common messages 103 and 102, passed in the order the
        /// factory takes them.
        /// </summary>
        private void CreatePopupYesNo (string title, string message){
            this.uiPopup = UIPopupWindow.createNewPopupWindowWithNoYes(title,
                                                                      message,
                                                                      messageResource.commonMessage.GetMessage (103),
                                                                      messageResource.commonMessage.GetMessage (102));
            
            UIGlobal.uiManager.instantiateAndAdd (uiPopup);
        }
        
        private void CreatePopupOK (string title, string message){
            this.uiPopup = UIPopupWindow.createNewPopupWindowWithOK(title,
                                                                       message,
                                                                       messageResource.commonMessage.GetMessage (101));
            
            UIGlobal.uiManager.instantiateAndAdd (uiPopup);
        }

		/// <summary>
		/// Builds a single OK popup from the housing message chosen by the entry result.
		/// </summary>
		private void CreatePopupError (){
			//Failure：21001、NotCreateRoom:21002、Max_Member:21003

			int id = 0;
			switch (roomEnterResult) {
			case EnterHouseRoomResult.Failure:
				id = 21001;
				break;
			case EnterHouseRoomResult.NotCreateRoom:
				id = 21002;
				break;
			case EnterHouseRoomResult.Max_Member:
				id = 21003;
				break;
			// Returning here leaves uiPopup unassigned, and Init then goes straight to Release
			// without a popup.
			default:
				//uiPopup生成できていない状態で終了させる
				return;
			}

			this.uiPopup = UIPopupWindow.createNewPopupWindowWithOK (string.Empty,
												 			          messageResource.housingNpcuiMessage.GetMessage (id),
												 			          messageResource.commonMessage.GetMessage (101));

			UIGlobal.uiManager.instantiateAndAdd (uiPopup);
		}

        /// <summary>
        /// The null check lets both Release and the state handlers call this. Clearing the field
        /// keeps later calls from acting on a popup that was already destroyed.
        /// </summary>
        private void DestroyPopup () {
            if (this.uiPopup != null) {
                this.uiPopup.setDestroyImmediately ();
                this.uiPopup = null;
            }
        }
        
        #endregion
    }
}
