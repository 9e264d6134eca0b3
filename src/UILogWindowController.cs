/*
 * Drives a chat area made of a log view and an input bar, which createObjects builds and wires so
 * both report status changes back through onChangeStatus. Outgoing text is trimmed, cut to the
 * edit limit, checked for emotion and stamp commands and for NG words, then sent through the
 * network buffer for its range. Incoming text is split into rows and queued in newlogList, and
 * each updateNormal merges the queue into the shared ChatMessageList, trims it and passes the new
 * rows to the log view. field and sendBuffer are assigned only through SetField and SetSendBuffer,
 * which must run before any text is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
	public class UILogWindowController : UIBase
	{
		/** 1行の文字数 */
		private const int MessageTextLineMax = 40;
		private const int WIDTH = 568;
		private const int HEIGHT = 400;
		/// <summary>
		/// Used both as the input bar's edit length and as the cut-off in GetCharCount for outgoing
		/// text.
		/// </summary>
		private const int EditMaxLength = 80;
		
		/**
		 * チャットエリアの状態
		 */
		public enum CHATAREA_STATE {
			/** 最小化 */
			MINIMUM,
			/** 入力エリア */
			SHOWING_INPUTAREA,
			/** キーボード */
			SHOWING_KEYBOARD,
			/** スタンプにスクロール */
			SHOWING_STAMPSELECT,
		}
		
		/// <summary>
		/// The status passed between this controller, the input bar and the log view. Emotion and
		/// ShowingKeyboard have no case in onChangeStatus, so only the two views react to them.
		/// </summary>
		public enum ChangingChatStatus {
			Minimum,
			ShowingKeyboard,
			Chat,
			Stamp,
			Emotion,
		}
		
		/** 現在の状態 */
		CHATAREA_STATE state;
		/// <summary>
		/// The status last applied by onChangeStatus. Show and locateObjects read it to restore and
		/// place the views.
		/// </summary>
		ChangingChatStatus chatStatus;
		
		/// <summary>
		/// Rows waiting to be merged into logQue on the next update.
		/// </summary>
		List<LogWindowMessage> newlogList;
		
		UIWrapImage chatRoot;
		LegacyUIChatInputBar legacyUiChatInputBar;
		LegacyUIChatLog uiChatLog;
		
		FieldMessageResource message;
		FieldMain field;
		NetworkCommandBuffer sendBuffer;
		
		/// <summary>
		/// Shared with the log view. CheckAddNewMsg appends to it and trims it in place.
		/// </summary>
		ChatMessageList logQue;
		MasterDatas masterDatas;
		SaveData saveData;
		UserData userData;
		GameConfigData gameConfigData;
		LegacyUICreator uiCreator;
		
		public UILogWindowController(UICanvas _uiCanvas,FieldMessageResource _message, ChatMessageList logQue, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
			: base(_uiCanvas)
		{
			// Stored here and applied through setSize when createObjects runs.
			width = WIDTH;
			height = HEIGHT;
			
			this.message = _message;
			this.logQue = logQue;
			this.masterDatas = masterDatas;
			this.saveData = saveData;
			this.userData = userData;
			this.gameConfigData = gameConfigData;
			this.uiCreator = uiCreator;
			
			newlogList = new List<LogWindowMessage>();
			state = CHATAREA_STATE.MINIMUM;
		}
		
		/// <summary>
		/// Valid only after createObjects has built the input bar.
		/// </summary>
		public LegacyUIInputView inputView {
			get { return this.legacyUiChatInputBar.InputView; }
		}
		
		protected override void createObjects ()
		{
			chatRoot = new UIWrapImage(uiCanvas);
			addOptionalUIAndInstantiate( chatRoot );
			chatRoot.getMainObj().rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
			chatRoot.getMainObj().rectTransform.sizeDelta = Vector2.zero;
			chatRoot.getMainObj().rectTransform.anchoredPosition = Vector2.zero;
			GameObject obj = new GameObject("ChatLog");
			obj.AddComponent<RectTransform>();
			// The log view is parented under chatRoot, while the input bar is later parented
			// straight to the canvas, so the two are positioned separately.
			uiChatLog = obj.AddComponent<LegacyUIChatLog>();
			uiChatLog.Initialize(this.uiCanvas,this.message.fieldMessage,this.logQue, this.saveData, gameConfigData, uiCreator);
			uiChatLog.transform.SetParent(chatRoot.getMainObj().rectTransform, false);
			
			GameObject obj2 = new GameObject("InputBar");
			this.legacyUiChatInputBar = obj2.AddComponent<LegacyUIChatInputBar>();
			RectTransform rectTransform = obj2.AddComponent<RectTransform>();
			this.legacyUiChatInputBar.Initialize(this.uiCanvas, this.message.fieldMessage, this.masterDatas, this.saveData, this.userData, this.gameConfigData, rectTransform, uiCreator);
			this.legacyUiChatInputBar.SetEditLength(EditMaxLength);
			this.legacyUiChatInputBar.SetDisplayLength(30);
			rectTransform.SetAnchor(RectTransformAnchor.BottomLeft);
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.anchoredPosition = Vector2.zero;
			// The input bar sends typed text, chosen emotions and status changes back into this
			// controller.
			this.legacyUiChatInputBar.OnAddTextAct = new Action<string>(this.AddText);
			this.legacyUiChatInputBar.OnAddEmotionAct = new Action<int>(this.OnUseEmotion);
			this.legacyUiChatInputBar.OnChangeStatus = new LegacyUIChatInputBar.OnChangeStatusDelegate(this.onChangeStatus);
			this.legacyUiChatInputBar.EnableChatRangeButton = false;
			this.legacyUiChatInputBar.EnaleChatEmotionButton = true;
			this.legacyUiChatInputBar.OnChangeLogWindowSize = null;
			this.legacyUiChatInputBar.transform.SetParent(this.uiCanvas.canvasTransform, false);
			uiChatLog.OnChangeChatLogStatus = new LegacyUIChatLog.OnChangeChatLogStatusDelegate(this.onChangeStatus);
			uiChatLog.OnChangeChatRange = new LegacyUIChatLog.OnChangeChatFilterDelegate(OnChangeRange);
			
			setSize(width, height);
			// The log height is recomputed after the size is set, because it depends on that size.
			uiChatLog.ChangeChatLogWindowHeightDependsOnNumberOfLines();
			legacyUiChatInputBar.ChatRange = saveData.configData.GetChatSpeakType();
			
			SetLogWindowAlphaColorByConfig(saveData.configData.GetChatLogWindowAlphaColor());

			// The saved startup flag decides whether the log starts open. onChangeStatus then
			// applies the choice before the whole area is hidden by Show(false).
			if (saveData.configData.IsChatLogWindowVisibleStartup()) {
				this.chatStatus = ChangingChatStatus.Chat;
			}
			else {
				this.chatStatus = ChangingChatStatus.Minimum;
			}
			this.onChangeStatus(this.chatStatus);
			this.uiChatLog.UpdateText(this.logQue);
			Show(false);
		}
		
		public CHATAREA_STATE getState()
		{
			return state;
		}
		
		/// <summary>
		/// Ctrl+Cキーで無効または有効にするためのチャット欄のステータスを返す
		/// </summary>
		public ChangingChatStatus getChatStatus()
		{
			return chatStatus;
		}
		
		public override void setSize (int _width, int _height)
		{
			base.setSize( _width, _height );
		}
		
		public override void CalledChangedScreenSize ()
		{
			locateObjects();
		}
		
		private void locateObjects()
		{
			// The margins come from the canvas coordinates, with the right edge negated so it can
			// be used as a margin.
			float marginX = -this.uiCanvas.getCoords().getRightX();
			float marginY =  this.uiCanvas.getCoords().getBottomY();
			// While the keyboard is shown, the bar is lifted by the keyboard height plus 70 above
			// the bottom margin.
			var position = chatStatus == ChangingChatStatus.ShowingKeyboard
					? new Vector2(0f, 70f + this.legacyUiChatInputBar.KeyboardHeight + marginY)
					: new Vector2(0f, marginY);
			this.legacyUiChatInputBar.SetAnchoredPosition(position);
			this.uiChatLog.SetMargin(marginX, marginY);
			this.uiChatLog.SetChatLogPosition(this.chatStatus);
			this.legacyUiChatInputBar.SetChatBarPosition();
		}
		
		protected override void updateNormal(){
			
			// 追加チェック
			CheckAddNewMsg();
		}
		
		private void CheckAddNewMsg()
		{
			// All queued rows are appended first, and the combined list is trimmed afterwards.
			if (newlogList.Count > 0) {
				for (int i = 0, iMax = newlogList.Count; i < iMax; i++) {
					LogWindowMessage message = this.newlogList[i];
					this.logQue.records.Add(message);
				}
				
				int systemCount = 0;
				int chatCount = 0;
				// Walks from newest to oldest, keeping the newest 100 system or announce rows and
				// the newest 100 other rows, and packs the kept rows toward the end, with d as the
				// next free slot from the end. For example, 150 chat rows followed by 100 system
				// rows keep every system row and the last 100 chat rows, leaving d at 49.
				int d = this.logQue.records.Count - 1;
				for (int k = d; k >= 0; k--) {
					LogWindowMessage message = this.logQue.records[k];
					bool move = false;
					if (message.speakType == ChatType.System || message.speakType == ChatType.Announce) {
						if (systemCount >= 100) {
							move = true;
						}
						systemCount++;
					}
					else {
						if (chatCount >= 100) {
							move = true;
						}
						chatCount++;
					}
					
					if (move) continue;
					
					if (k < d) {
						// A kept row older than a dropped one moves down into slot d, so the kept
						// rows stay in their original order.
						this.logQue.records[d--] = message;
					}
					else {
						d--;
					}
				}
				// Slots 0 to d hold only dropped rows or rows already copied upward, so they are
				// removed. In the example above that is 50 rows.
				if (d >= 0) {
					this.logQue.records.RemoveRange(0, d + 1);
				}
				// The log view receives both the whole list and the rows just added. The queue is
				// cleared afterwards so those rows are not added again.
				uiChatLog.AddLog(this.logQue,this.newlogList);
				newlogList.Clear();
			}
		}

		private void AddMessageInternal(int characterId, string _text, ChatType _speakType, ChatCategory _speakCategory, bool isGm, long msgId, float talkTime)
		{
			var message = new LogWindowMessage(characterId, _text, _speakType, _speakCategory, isGm, msgId, talkTime);
			newlogList.Add( message );
		}
		
		/// <summary>
		/// Splits the text at CR or LF and before the row width would pass 40. For example, 45
		/// characters of width 1 queue a 40-character row and then a 5-character row. Consecutive
		/// breaks such as CRLF queue no empty rows in between, and text ending in a break queues an
		/// empty final row.
		/// </summary>
		public void AddMessage(int characterId, string _text, ChatType _speakType, ChatCategory _speakCategory, bool isGm, long msgId, float talkTime)
		{
			int rowLengthByte = 0; // 現行の行の長さ
			int textLength = _text.Length; // メッセージの文字数
			int rowBeginLength = 0; // 現行の行開始位置
			
			for( int idx = 0; idx < textLength; idx ++ )
			{
				// 1文字づつ読んでいく
				char chara = _text[idx];
				
				// 改行チェック
				if( chara == 13 || chara == 10 )
				{
					if( rowLengthByte > 0 )
					{
						// ここまでの
						AddMessageInternal(characterId, _text.Substring(rowBeginLength, idx - rowBeginLength), _speakType, _speakCategory, isGm, msgId, talkTime);
						rowLengthByte = 0;
					}
					
					rowBeginLength  = idx + 1;
				}
				else
				{
					// 追加したらはみ出てしまうか？
					int addRowLength = CharCode.GetLengthByte(chara);
					// The character that would overflow the row starts the next row instead of
					// being dropped.
					if( rowLengthByte + addRowLength > MessageTextLineMax )
					{
						// ここまでの
						AddMessageInternal(characterId, _text.Substring(rowBeginLength, idx - rowBeginLength), _speakType, _speakCategory, isGm, msgId, talkTime);
						rowBeginLength = idx;
						rowLengthByte = 0;
					}
					rowLengthByte += addRowLength;
				}
			}
			// If no split happened, the whole text is queued as a single row. This includes an
			// empty string.
			if (rowBeginLength > 0) {
				AddMessageInternal(characterId, _text.Substring(rowBeginLength), _speakType, _speakCategory, isGm, msgId, talkTime);
			} else {
				AddMessageInternal(characterId, _text, _speakType, _speakCategory, isGm, msgId, talkTime);
			}
		}
		
		/** メッセージ追加 */
		public void AddSystemLogMessage( string _text)
		{
			AddMessage (0, _text, ChatType.System, ChatCategory.None, false, 0, 0.0f);
		}
		
		/**
		 * カテゴリ指定で追加
		 */
		public void AddSystemLogMessage(ChatCategory _speakCategory, string _text)
		{
			AddMessage (0, _text, ChatType.System, _speakCategory, false, 0, 0.0f);
		}

		/**
		 * エモーション送信
		 */
		public string AddEmotion(EmotionData _emotionData)
		{
			string text = _emotionData.command;
			return SendChat(text, ChatType.Say);
		}
		
		/**
		 * テキスト追加
		 */
		public void AddText(string _text)
		{
			// The length is taken after the trim, so input made only of trailing characters that
			// the trim removes is rejected by the check below.
			_text = CharCode.TrimEnd(_text);
			int length = _text.Length;
			
			int charLength = 0;
			charLength = GetCharCount(_text);
			
			if (charLength != length)
			{
				// Cuts the text to the number of UTF-16 chars that fit within EditMaxLength.
				_text = _text.Substring(0, charLength);
			}
			
			if (length < 1) {
				return;
			}
			
			ChatType speakRange = legacyUiChatInputBar.ChatRange;
			// Command analysis may switch the range to Say. A false result means the text is not
			// sent.
			if(TextCommandAnalysis(_text, out _text, ref speakRange) == false)
			{
				return;
			}
			
			string chatText = SendChat(_text, speakRange);
			if(!string.IsNullOrEmpty(chatText))
			{
				Character leader = field.GetLeaderCharacter();
				if(!Character.IsNullOrDestroy(leader))
				{
					// On a successful send, the text is also passed to the field as the leader's
					// own chat, stamped with unscaled time.
					field.AddChatData(leader.NetworkId, leader.GetDisplayName(), chatText, speakRange, leader.isGm, 0, Time.unscaledTime);
				}
			}
		}
		
		/// <summary>
		/// サロゲートペアを1文字としてStringの文字数をカウントする(1文字でいくつサロゲートペアであっても2でカウントする)
		/// </summary>
		private int GetCharCount(string _text)
		{
			// Counts how many UTF-16 chars fit before the summed width passes 80. For example, 81
			// characters of width 1 give 80. A valid surrogate pair adds 2, so the Substring in
			// AddText never splits a pair, while a lone high surrogate is counted as one char.
			int result = 0;
			int textlen = _text.Length;
			
			int charLength = 0;
			
			for( int idx = 0; idx < textlen; idx ++ )
			{
				int charCode = _text[idx];
				
				// 上位と下位の関係にあるサロゲートペアをcharで表現できる17bitのUCSに変換。対象でなければそのまま
				//添字チェック
				
				int surmode = 0;
				
				if(CharCode.IsHighSurrogate(charCode))
				{
				 	if(idx+1 < textlen && CharCode.IsLowSurrogate(_text[idx+1]))
					{
						//対象文字
						charCode = CharCode.GetSurrogatePair(_text, idx);
						surmode = 1;
						idx++;//もう1文字読んでるから2文字進める
					}
				}
				
				charLength += CharCode.GetLengthByte(charCode);
				if(charLength > EditMaxLength)
				{
					break;
				}
				
				result += 1 + surmode;
			}
			return result;
		}
		
		private string SendChat(string msg, ChatType _speakRange)
		{
			// NGチェック
			if( !NgWord.CheckNgWord(msg) )
			{
				// An NG word queues two system rows, the alert and the text with its NG words
				// removed, and nothing is sent.
				this.AddSystemLogMessage( message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NG_WORD) );	// 使用できない文字が含まれています。
				this.AddSystemLogMessage( NgWord.DeleteNGWord(msg) );
				return null;
			}
			// Progress is counted before the range checks, so a rejected Guild or Party message
			// still counts toward it.
			field.fieldContext.missionManager.CountProgress(MissionAchievementMissionCategory.Chat, 1);
			// Range values without a case here send nothing, yet they still return the message as
			// if it had been sent.
			switch( _speakRange )
			{
			case ChatType.Say:
				sendBuffer.SendChat( _speakRange, msg, 0 );
				break;
			case ChatType.Guild:
				if (userData.activeBondData.IsActiveBond()) {
					sendBuffer.SendBondChat(userData.activeBondData.activeBondID, msg);
				} else {
					//ボンドに未加入
					AddSystemLogMessage ( message.fieldMessage.GetMessage(3056) );	// ボンドに加入していません
					return null;
				}
				break;
			case ChatType.Party:
				if( userData.currentPartyId != 0 )
				{
					sendBuffer.SendChatAddParty(_speakRange, 0, msg);
				}
				else
				{
					AddSystemLogMessage ( message.fieldMessage.GetMessage(3057) );	// パーティに加入していません
					return null;
				}
				break;
			}
			return msg;
		}
		
		public void Show(bool _isShow)
		{
			if( _isShow )
			{
				this.resume();
				this.chatRoot.resume();
				legacyUiChatInputBar.gameObject.SetActive(true);
				this.legacyUiChatInputBar.ForceVisibleUi();
				this.onChangeStatus(chatStatus);
			}
			else
			{
				// Hiding while the keyboard is open closes it and falls back to Chat, so the next
				// Show(true) restores the log rather than the keyboard.
				if (this.chatStatus == ChangingChatStatus.ShowingKeyboard) {
					this.legacyUiChatInputBar.CloseKeyboard();
					this.chatStatus = ChangingChatStatus.Chat;
					this.onChangeStatus(chatStatus);
				}
				legacyUiChatInputBar.gameObject.SetActive(false);
				this.legacyUiChatInputBar.ForceInVisibleUi();
				this.chatRoot.setSuspendImmediately();
			}
			this.locateObjects();
		}

		public void SetEnableEmotion(bool enable) {
			this.legacyUiChatInputBar.EnaleChatEmotionButton = enable;
			// Only the stored status changes here. The views are updated the next time
			// onChangeStatus runs.
			if (!enable && this.chatStatus == ChangingChatStatus.Emotion) {
				this.chatStatus = ChangingChatStatus.Chat;
			}
		}
		
		/**
		 * 「ステータスウィンドウのみ表示」
		 */
		public void Close()
		{
			this.onChangeStatus(ChangingChatStatus.Minimum);
		}
		
		private void onChangeStatus(ChangingChatStatus status)
		{
			// Minimum and Chat also save the startup visibility, so the next createObjects opens
			// the log in the same state. Stamp hides the log without saving, and the other
			// statuses leave the log's active state unchanged.
			this.chatStatus = status;
			switch(this.chatStatus)
			{
			case ChangingChatStatus.Minimum:
				uiChatLog.gameObject.SetActive(false);
				if (saveData.configData.IsChatLogWindowVisibleStartup()) {
					saveData.configData.SetChatLogWindowVisibleStartup(false);
				}
				break;
			case ChangingChatStatus.Chat:
				uiChatLog.gameObject.SetActive(true);
				if (!saveData.configData.IsChatLogWindowVisibleStartup()) {
					saveData.configData.SetChatLogWindowVisibleStartup(true);
				}
				break;
			case ChangingChatStatus.Stamp:
				uiChatLog.gameObject.SetActive(false);
				break;
			}
			this.legacyUiChatInputBar.SetStatus(this.chatStatus);
			uiChatLog.SetChangeStatus(this.chatStatus, this.legacyUiChatInputBar.KeyboardHeight);
			this.locateObjects();
		}
		
		public void SetFilterEnabled(ChatType _chatType, bool _enabled)
		{
		}
	
		public void OnChangeLogWindowSize()
		{
			this.locateObjects();
		}
		
		public void OnUseEmotion(int _emotionID)
		{
			EmotionData emotionData = masterDatas.masterEmotionData.GetById(_emotionID);
			if(emotionData != null)
			{
				string text = this.AddEmotion(emotionData);
				if(!string.IsNullOrEmpty(text)) {
					Character leader = field.GetLeaderCharacter();
					if(!Character.IsNullOrDestroy(leader))
					{
						field.emotionController.StartEmotion(leader, emotionData, masterDatas.masterEmotionScriptData);
					}
					field.partnerAction.Action(PartnerActionTrigger.Emotion, emotionData.id);
				}
			}
		}
		
		protected override void destroyObjects()
		{
			if( this.legacyUiChatInputBar != null )
			{
				this.legacyUiChatInputBar.Release();
				GameObject.DestroyImmediate( this.legacyUiChatInputBar.gameObject );
				this.legacyUiChatInputBar = null;
			}
			base.destroyObjects();
		}
		
		private void OnChangeRange(ChatType filter)
		{
			// Picking the System filter does not change the speaking range.
			if (filter == ChatType.System) return;
			// If the bar's minimum mode is on, it is turned off and the current status is applied
			// again before the new range is saved.
			if (this.legacyUiChatInputBar.EnableChatMinimum) {
				this.legacyUiChatInputBar.EnableChatMinimum = false;
				this.onChangeStatus(this.chatStatus);
			}
			
			saveData.configData.SetChatSpeakType(filter);
			legacyUiChatInputBar.ChatRange = filter;
		}
		
		/// <summary>
		/// result is always set to the original text. An emotion command returns true only if it is
		/// unlocked and a leader exists, in which case the emotion plays and the range becomes Say.
		/// A stamp command returns true only if it is unlocked, and any other text returns true.
		/// </summary>
		private bool TextCommandAnalysis(string text, out string result, ref ChatType _speakRange)
		{
			result = text;
			EmotionData emotionData = TextUtil.TextCommandAnalysisForEmotion(text, masterDatas.masterEmotionData);//エモーション
			if(emotionData != null)
			{
				if(userData.usableEmotionData.IsEmotionUnlock(emotionData, saveData))
				{
					Character leader = field.GetLeaderCharacter();
					if(!Character.IsNullOrDestroy(leader))
					{
						field.emotionController.StartEmotion(leader, emotionData, masterDatas.masterEmotionScriptData);
						_speakRange = ChatType.Say;
						return true;
					}
				}
				return false;
			}
			StampData stampData = TextUtil.TextCommandAnalysisForStamp(text, masterDatas.masterStampData);
			if( stampData != null )
			{
				if(userData.usableStampData.IsStampUnlock(stampData))
				{
					return true;
				}
				return false;
			}
			return true;
		}
		
		public void SetField(FieldMain field)
		{
			this.field = field;
		}
		
		public void SetSendBuffer(NetworkCommandBuffer sendBuffer)
		{
			this.sendBuffer = sendBuffer;
		}

		public void UpdateChatLogText()
		{
			uiChatLog.UpdateChatLogText();
		}
		
		//透明度の更新
		public void SetLogWindowAlphaColorByConfig(int value) {
			// The config value is a percentage. For example, 50 gives an alpha of 0.5 for both the
			// log and the bar.
			float alpha = value / 100f;
			this.uiChatLog.SetLogWindowAlphaColor(alpha);
			this.legacyUiChatInputBar.SetLogWindowAlphaColor(alpha);
		}
	}
}
