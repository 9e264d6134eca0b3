/*
 * Runs a bond message board: a slide-in window holding a message log, plus a chat input bar kept
 * on a separate canvas. OnRecvBondNoteMessageListEvent clears everything, loads a full message
 * array from last element to first, and switches to Viewing. From then on, each Update drains new
 * talks from the queue shared through UserData. Both paths insert a date separator whenever a
 * message's date differs from the last history entry, and both cap the history at MaxLog. Opening
 * and closing animate the container and show or hide the input bar, and input status changes move
 * the bar above the keyboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/** ボンド通信簿 */
	public class LegacyUIBondNoticeBoard : IUIAnimationLoop
	{
		/*
		** 定数
		*/

		private const int MaxLog = 100;
		/// <summary>
		/// Passed to the input bar as its editable length; the shown length is set separately to
		/// 30.
		/// </summary>
		private const int EditMaxLength = 60;


		/*
		** 型
		*/

		public enum StateId
		{
			None = 0,
			Load,
			AddItem,
			Viewing,
			Talk
		}


		/*
		** メンバ
		*/

		private UICanvas	_uiCanvas;

		// フィールドデータ
		private FieldMain _field;
		private MasterDatas _masterDatas;
		private SaveData _saveData;
		private UserData _userData;

		// プレイヤー情報
		private int _playerId;

		// 親オブジェクト
		private LegacyUIMenuWindow _window;
		//チャット入力パネル
		public LegacyUIChatInputBar _uiChatInputBar;
		// メッセージリソース
		private FieldMessageResource _message;
		// コンテキスト
		private FieldContext _fieldContext;
		// メッセージボード
		private LegacyUIMessageBoard _messageBoard;
		// ボンドメッセージデータ
		private BondTalkParamData	bondTalkParamData;

		// 発言履歴リスト
		private List<UIMessageBoardItemData>	_talkHistoryList;

		//ステート管理
		private StateId _state;

		//開く閉じる用
		private LegacyUIAnimationObjectNew _animObject;

		// コンストラクタ
		public LegacyUIBondNoticeBoard(
				UICanvas uiCanvas, FieldMessageResource message, FieldContext fieldContext,
				FieldMain field, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData,
				int playerId, LegacyUICreator uiCreator )
		{
			_uiCanvas			= uiCanvas;
			_message			= message;
			_fieldContext		= fieldContext;

			_field				= field;
			_masterDatas		= masterDatas;
			_saveData			= saveData;
			_userData			= userData;

			_playerId			= playerId;

			// メッセージボードの初期化
			_talkHistoryList	= new List<UIMessageBoardItemData>();

			// The same queue object UserData holds, so talks added there reach UpdateViewingState.
			// Init clears it, so anything queued before a full list arrives is dropped.
			bondTalkParamData	= _userData.bondTalkParamData;

			_animObject			= new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, "BondMessage");
			_animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
			_animObject.SetAnchor(RectTransformAnchor.Middle);
			_animObject.SetActive(false);
			// Registers this board with the animation object; UpdateLoopAnimation below passes the
			// time on to the message board.
			_animObject.SetLoopObject(this);

			var animTransform = _animObject.GetTransform();

			//メッセージボードの親パネルを作る
			_window = new LegacyUIMenuWindow(animTransform, uiCreator);
			//メッセージボードを作る
			_messageBoard = new LegacyUIMessageBoard(animTransform, uiCreator);
			// The board is given the same MaxLog limit as the history list.
			_messageBoard.Init(true, true, true, MaxLog);

			// The input bar gets its own GameObject instead of a parent under the animated
			// container; it is reparented below.
			var parent = new GameObject("InputBar");
			_uiChatInputBar = parent.AddComponent<LegacyUIChatInputBar>();
			var rectTransform = parent.AddComponent<RectTransform>();
			_uiChatInputBar.SetChatMode(LegacyUIChatInputBar.ChatMode.MessageBoard);
			_uiChatInputBar.Initialize(_uiCanvas, _message.fieldMessage, masterDatas, saveData, userData, gameConfigData,
										rectTransform, uiCreator);
			_uiChatInputBar.SetEditLength(EditMaxLength);
			_uiChatInputBar.SetDisplayLength(30);
			rectTransform.SetAnchor(RectTransformAnchor.BottomStretch);
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			// Every status change goes through OnChangeStatus, which stores the status and
			// repositions the bar.
			_uiChatInputBar.OnChangeStatus = OnChangeStatus;

			//メッセージボードはボンドトラストボタンとFaceボタンの入力は不要
			_uiChatInputBar.EnableChatRangeButton  = false;
			_uiChatInputBar.EnaleChatEmotionButton = false;

			// キーボード入力中に各UIが邪魔にならないようにコンバートキャンパスに入れてしまいます
			parent.transform.SetParent(UICanvasManager.getInstance().getCanvas(UIParameters.CanvasID.UIConvertID).canvasTransform, false);
			_uiChatInputBar.gameObject.SetActive(false);

			// Must follow the input bar's setup, because LocateObjects reads its status and
			// keyboard height.
			LocateObjects();
		}

		// メッセージボード画面の初期化
		public void Init()
		{
			_window.SetTitle(_message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MESSAGE));
			//　入力バーの初期化
			_uiChatInputBar.ClearText();

			_messageBoard.SetActive(false);
			_messageBoard.ClearData();
			_talkHistoryList.Clear();

			bondTalkParamData.ClearParamList();
		}

		public void Update()
		{
			switch (_state)
			{
			case StateId.None:
			case StateId.Load:
				break;

			case StateId.Viewing:
				UpdateViewingState();
				break;
			}

			// The message board is updated in every state, not only in Viewing.
			_messageBoard.Update();
		}

		// 解放処理
		public void Destroy()
		{
			if( _messageBoard != null ){
				_messageBoard.Destroy();
				_messageBoard = null;
			}

			if(_animObject != null) {
				_animObject.Destroy();
				_animObject = null;
				// The input bar is not a child of _animObject, so it is released and destroyed
				// explicitly here.
				_uiChatInputBar.Release();
				UnityEngine.Object.DestroyImmediate( _uiChatInputBar.transform.gameObject);
			}
		}

		// サイズを変更
		public void SetSize( float width, float height )
		{
			_animObject.SetSize( width, height );
			_window.SetSize( width, height );
		}
		
		// 位置を変更
		public void SetPosition( float x, float y )
		{
			_animObject.SetPosition( x, y );
			LocateObjects();
		}

		// 画面の操作の制御
		public void SetEnableControl( bool b )
		{
			_messageBoard.SetEnableControl( b );
			_window.SetEnableControl( b );
		}

		public bool IsActive()
		{
			return _animObject.IsActive();
		}

		public void SetActiveChatInputBar(bool isActive)
		{
			if(!isActive)
			{
				// ゲーム中に非表示になると入力に失敗したまま状態維持が残る(画面左端墨塗り)ことがあるため、常に初期化
				_uiChatInputBar.ClearText();
				_uiChatInputBar.CloseKeyboard();
				// Forcing the status back to Chat also repositions the bar at the canvas bottom
				// through OnChangeStatus.
				OnChangeStatus(UILogWindowController.ChangingChatStatus.Chat);
			}
			_uiChatInputBar.gameObject.SetActive(isActive);
		}

		public void SetState( StateId state )
		{
			_state = state;
		}

		// ボンド通信簿メッセージデータ受信時
		public void OnRecvBondNoteMessageListEvent( BondNoteMessageListEvent packet )
		{
			// Order matters: clear first, then load the full list, then enter Viewing so that only
			// talks queued afterward are drained.
			Init();
			//メッセージリストの受信
			OnRecieveMsgList(packet.MessageList);
			//ビューイング状態へイン
			SetState(StateId.Viewing);
		}

		// 開く、閉じるのアニメーションをセット
		public void StartOpenAnimation()
		{
			SetActiveChatInputBar(true);
				
			_animObject.StartOpenAnimation();
			SetEnableControl( true );
		}

		public void StartCloseAnimation()
		{
			SetActiveChatInputBar(false);

			_animObject.StartCloseAnimation();
			SetEnableControl( false );
		}

		public void UpdateLoopAnimation( float t )
		{
			_messageBoard.UpdateLoopAnimation( t );
		}

		// 閲覧中の状態更新処理
		private void UpdateViewingState()
		{
			//	追加イベントが来ていたら追加処理
			while(true){
				// Drains every queued talk in the same frame until PopData returns null,
				// recalculating the board after each message.
				BondTalkParam bondTalkParam = bondTalkParamData.PopData();
				if (bondTalkParam == null) break;

				DateTime	time		= ServerTime.UtcTicksToLocalTime( bondTalkParam.TalkTime.ticksOfUniversalTime );
				UIMessageBoardItemData.SenderType type;
				if (bondTalkParam.CharacterId == _playerId) {
					type = UIMessageBoardItemData.SenderType.My;
				} else {
					type = UIMessageBoardItemData.SenderType.Other;
				}

				var msgData = new UIMessageBoardItemData(bondTalkParam.CharacterName, bondTalkParam.Message, time, bondTalkParam.CharacterId, type);
				if(IsAddDateItem(msgData))
				{
					//日付データを挿入
					UIMessageBoardItemData dateMsgData = CreateDateItemData(msgData.msgDate);
					AddTalkHistory(dateMsgData);
					_messageBoard.AddMessage(dateMsgData, _masterDatas, _saveData, _userData );
				}
				AddTalkHistory(msgData);
				_messageBoard.AddMessage(msgData, _masterDatas, _saveData, _userData );
				_messageBoard.CalculateList();
			}


			//通信簿の未読登録
			_field.UpdateBondUnreadMsg(_userData.activeBondData.activeBondID, 0);
		}


		// オブジェクトを配置する
		private void LocateObjects()
		{
			float y = _uiCanvas.getCoords().getBottomY();	//	ダメーじUI出っぱりを吸収
			// y is the canvas bottom. While the keyboard is shown, the bar is raised by 70 plus
			// the keyboard height; for example, bottom 20 and keyboard 600 give 690.
			Vector2 pos = (_uiChatInputBar.GetStatus() == UILogWindowController.ChangingChatStatus.ShowingKeyboard)
				? new Vector2(0, 70 + _uiChatInputBar.KeyboardHeight + y)
				: new Vector2(0, y);
			_uiChatInputBar.SetAnchoredPosition(pos);
			_uiChatInputBar.SetChatBarPosition();
		}


		private bool IsAddDateItem(UIMessageBoardItemData data)
		{
			// 送信時刻が異なればtrue
			if (_talkHistoryList.Count == 0 || TimeUtil.IsDiffDate(_talkHistoryList[_talkHistoryList.Count - 1].msgDate, data.msgDate))
			{
				return true;
			}
			return false;
		}

		private UIMessageBoardItemData CreateDateItemData(DateTime msgDate)
		{
			DateTime now = ServerTime.ServerTimeToLocalTime(_fieldContext.serverDateTime);
			// The separator text is built relative to the server's current time and carries id -1.
			return new UIMessageBoardItemData(-1, TextUtil.GetDateString(now, msgDate, _message.fieldMessage));
		}

		//	発言履歴に発言を追加
		private void AddTalkHistory(UIMessageBoardItemData data)
		{
			_talkHistoryList.Add(data);

			// Keeps at most MaxLog entries; adding the 101st removes the oldest at index 0.
			if (MaxLog < _talkHistoryList.Count)
			{
				_talkHistoryList.RemoveAt(0);
			}
		}

		//	ボンドメッセージ表示
		private void OnRecieveMsgList( BondTalkParam[] paramAry )
		{
			int id = _playerId;
			// Walks from the last element to the first, so the array's last message is added
			// first; entries with BTalkId 0 are skipped.
			for (int i = paramAry.Length - 1; i >= 0; i--)
			{
				var param = paramAry[i];
				if (param.BTalkId == 0)
				{
					continue;
				}

				DateTime	time = ServerTime.UtcTicksToLocalTime(param.TalkTime.ticksOfUniversalTime);
				UIMessageBoardItemData.SenderType type;
				if (param.CharacterId == id)
				{
					type = UIMessageBoardItemData.SenderType.My;
				}
				else
				{
					type = UIMessageBoardItemData.SenderType.Other;
				}

				var msgData = new UIMessageBoardItemData(param.CharacterName, param.Message, time, param.CharacterId, type);
				if(IsAddDateItem(msgData))
				{
					//日付データを挿入
					UIMessageBoardItemData dateMsgData = CreateDateItemData(msgData.msgDate);
					AddTalkHistory(dateMsgData);
					_messageBoard.AddMessage(dateMsgData, _masterDatas, _saveData, _userData );
				}
				AddTalkHistory(msgData);
				_messageBoard.AddMessage(msgData, _masterDatas, _saveData, _userData );
			}
			_messageBoard.CalculateList();
			_messageBoard.SetActive(true);
			_uiChatInputBar.gameObject.SetActive(true);
		}

		/** ------------------------------------------
		 * \brief	入力欄のステータスが変更になった時の処理
		 */
		private void OnChangeStatus(UILogWindowController.ChangingChatStatus status)
		{
			_uiChatInputBar.SetStatus(status);
			LocateObjects();
		}
	}
}
