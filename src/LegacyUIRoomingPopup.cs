/*
 * Builds and shows the housing room confirmation, report and alert popups, and lets the caller
 * poll for the player's answer. Every Show method builds a title and body from the field message
 * resource and passes them to one of three private helpers. Those helpers keep one field for the
 * OK or No/Yes window and one for the text-input window, creating each window on first use and
 * resuming it afterwards. ObserveConfirm and ObserveConfirmText read the answer; once an answer
 * exists they destroy the window and clear the field, so the next Show builds a new one. Destroy
 * tears down whichever windows still exist.
 */
namespace Briletro {
	using UnityEngine;

	public class LegacyUIRoomingPopup {
		#region Object Resources
		/// <summary>
		/// Source of every title, body and button label; it is also exposed through Message, which
		/// most Show methods read.
		/// </summary>
		private readonly FieldMessageResource _message;
		#endregion

		#region Object Variables
		// private
		private UIPopupWindow _uiPopupConfirmName;
		/// <summary>
		/// Shared by the OK-only and No/Yes helpers, so both kinds of prompt use this one field,
		/// and ObserveConfirm reads only this window.
		/// </summary>
		private UIPopupWindow _uiPopupConfirm;
		/// <summary>
		/// Master data handed to the RoomingUtility lookups that turn a grade number or BGM id into
		/// a display item name.
		/// </summary>
		private MasterDatas _masterDatas;
		#endregion

		#region Object Accessors
		// public
		public LegacyUIRoomingPopup(FieldMessageResource message, MasterDatas masterDatas) {
			_message = message;
			_masterDatas = masterDatas;
		}

		public FieldMessageResource Message {
			get { return _message; }
		}
		#endregion

		#region Object Method
		// public
		public void Destroy() {
			// Destroys both windows immediately and clears the fields, so a later Show creates
			// fresh windows and a second Destroy does nothing.
			if (_uiPopupConfirm != null) {
				_uiPopupConfirm.setDestroyImmediately();
				_uiPopupConfirm = null;
			}
			if (_uiPopupConfirmName != null) {
				_uiPopupConfirmName.setDestroyImmediately();
				_uiPopupConfirmName = null;
			}
		}
		#endregion

		#region Object Internal Processing

		///////////////////////////////////////////////////////////////////
		// UIPopupConfirmの生成と切り替えメソッド
		// ※UIPopupConfirmのインスタンスは1つのみ使い回す
		///////////////////////////////////////////////////////////////////
		// NoとYesで
		private void showConfirmNoYes(string title, string msg) {
			// On first use this creates the window with Cancel and OK labels and registers it with
			// the UI manager; later calls resume the existing window and only set its title and
			// text.
			if (_uiPopupConfirm == null) {
				_uiPopupConfirm = UIPopupWindow.createNewPopupWindowWithNoYes(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupConfirm);
			} else {
				_uiPopupConfirm.resume();
				_uiPopupConfirm.setTitle(title);
				_uiPopupConfirm.setText(msg);
			}
			// Positioning runs on both paths, so a resumed window is also placed back at its
			// default spot.
			_uiPopupConfirm.setDefaultPosition();
		}
		// OKのみで
		private void showConfirmOk(string title, string msg) {
			// Follows the same create-or-resume pattern as the No/Yes helper, but a new window
			// gets only an OK label; because it also stores into _uiPopupConfirm, both prompt
			// kinds share one window.
			if (_uiPopupConfirm == null) {
				_uiPopupConfirm = UIPopupWindow.createNewPopupWindowWithOK(title, msg, _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupConfirm);
			} else {
				_uiPopupConfirm.resume();
				_uiPopupConfirm.setTitle(title);
				_uiPopupConfirm.setText(msg);
			}
			_uiPopupConfirm.setDefaultPosition();
		}

		// レイアウトをテキストのみで
		private void showConfirmText(string title, string msg, int limitLength, string initString) {
			// The edit length limit is applied on both paths; when the window is reused it is set
			// before resume.
			if (_uiPopupConfirmName == null) {
				_uiPopupConfirmName = UIPopupWindow.createNewPopupWindowWithForInputText(title, msg, 
					_message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_CANCEL), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_ENTER));
				_uiPopupConfirmName.getUIInputText()
					.setEditLength(limitLength);
				UIGlobal.uiManager.instantiateAndAdd(_uiPopupConfirmName);
			} else {
				_uiPopupConfirmName.getUIInputText().setEditLength(limitLength);
				_uiPopupConfirmName.resume();
			}
			_uiPopupConfirmName.setTitle(title);
			_uiPopupConfirmName.setText(msg);
			_uiPopupConfirmName.setDefaultPosition();

			// The input field is overwritten with initString last, so each call discards whatever
			// was typed during an earlier showing.
			_uiPopupConfirmName.getUIInputText().setText(initString);
		}

		///////////////////////////////////////////////////////////////////
		// 監視系メソッド
		///////////////////////////////////////////////////////////////////
		// 確認と結果の監視
		public int ObserveConfirm() {
			// Returns -1 while there is no window, while it is suspended, or while getResult still
			// gives -1. The first other value is returned once, then the window is destroyed and
			// the field cleared, so later calls return -1 until another Show.
			if (_uiPopupConfirm == null) {
				return -1;
			}
			if (_uiPopupConfirm.getSuspendFlag()) {
				// サスペンド状態なら更新の必要がない→古い状態を保持する
				return -1;
			}

			int result = _uiPopupConfirm.getResult();
			if (result == -1) {
				return result;
			}

			_uiPopupConfirm.setDestroyImmediately();
			_uiPopupConfirm = null;

			return result;
		}

		// 確認と結果の監視
		public int ObserveConfirmText(out string inputText) {
			// inputText starts as null and is set only for a nonzero result, so a result of 0
			// comes back with null text.
			inputText = null;

			if (_uiPopupConfirmName == null) {
				return -1;
			}
			if (_uiPopupConfirmName.getSuspendFlag()) {
				// サスペンド状態なら更新の必要がない→古い状態を保持する
				return -1;
			}

			// The text window reports its answer through getInputTextResult rather than getResult.
			int result = _uiPopupConfirmName.getInputTextResult();
			if (result == -1) {
				return result;
			}

			if (result != 0) {
				inputText = _uiPopupConfirmName.getUIInputText().getInputedText();
				// 比較対象の文字列を末尾スペースを除いて保持する
				inputText = CharCode.TrimEnd(inputText);
			}

			// The text has to be read before this point, because the input component is no longer
			// reachable once the field is cleared.
			_uiPopupConfirmName.setDestroyImmediately();
			_uiPopupConfirmName = null;

			return result;
		}
		#endregion

		#region IF Methods
		// public
		public void ShowOk(string title, string msg) {
			showConfirmOk(title, msg);
		}
		public void ShowNoYes(string title, string msg) {
			showConfirmNoYes(title, msg);
		}

		// ルーム作成系
		public void ShowRoomCreateConfirm(RoomingEditData detail) {
			
			string messageString;
			// The static BGM-selection flag picks the template. With selection enabled, the body
			// names the grade, the area taken from the BGM id, and the room name; otherwise it
			// names only the grade and the room name. A lookup that returns null contributes an
			// empty string instead of failing.
			if (!LegacyUIRoomingEditSetting._disable_bgm_selection) {
				HousingNpcuiChoiceData dataGrade = RoomingUtility.GradeNoToChoiceData((int)detail.Grade, _masterDatas);
				string itemGrade = dataGrade != null ? dataGrade.itemName : string.Empty;
				HousingNpcuiChoiceData dataArea = RoomingUtility.BgmIdToChoiceData(detail.BgmId, _masterDatas);
				string itemArea = dataArea != null ? dataArea.itemName : string.Empty;
				messageString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2121), itemGrade, itemArea, detail.Name) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2123);
			} else {
				HousingNpcuiChoiceData dataGrade = RoomingUtility.GradeNoToChoiceData((int)detail.Grade, _masterDatas);
				string itemGrade = dataGrade != null ? dataGrade.itemName : string.Empty;
				messageString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2122), itemGrade, detail.Name) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2123);
			}
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(210), messageString);
		}

		public void ShowRoomCreateReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(210), Message.housingNpcuiMessage.GetMessage(2128));
		}

		/// <summary>
		/// Cost and current coin are converted to strings and passed to TextUtil.Replace with the
		/// template, and the answer is requested as No/Yes.
		/// </summary>
		public void ShowRoomOpenReport(int roomOpenCost, int coin) {
			string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2801), roomOpenCost.ToString(), coin.ToString());
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(210), message);
		}

		public void ShowRoomOpenError() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(210), Message.housingNpcuiMessage.GetMessage(2802));
		}

		/// <summary>
		/// Uses the same template and trailing line as the non-expand branch of
		/// ShowRoomOverlimitReport, here filled with the possession limit and grid Y and X.
		/// </summary>
		public void ShowRoomCreateOver(int roomMaxPossession, int gridY, int gridX) {

			string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2701), roomMaxPossession.ToString(), gridY.ToString(), gridX.ToString());
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(210), message + "\n\n" + Message.housingNpcuiMessage.GetMessage(2127));
		}

		public void ShowRoomSizeUnlockConfirm(int unlockCost, int housingCoin) {
			// _message and Message return the same object, so the body and the title come from the
			// same resource.
			string message = TextUtil.Replace(_message.housingNpcuiMessage.GetMessage(12004), unlockCost.ToString(), housingCoin.ToString());
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(12001), message);
		}

		// ルーム設定系
		public void ShowRoomSettingConfirm(RoomingEditData detail) {
			string msg;

			// Same grade, area and name composition as ShowRoomCreateConfirm, but with the
			// room-setting templates and title.
			if (!LegacyUIRoomingEditSetting._disable_bgm_selection) {
				HousingNpcuiChoiceData dataGrade = RoomingUtility.GradeNoToChoiceData((int)detail.Grade, _masterDatas);
				string itemGrade = dataGrade != null ? dataGrade.itemName : string.Empty;
				HousingNpcuiChoiceData dataArea = RoomingUtility.BgmIdToChoiceData(detail.BgmId, _masterDatas);
				string itemArea = dataArea != null ? dataArea.itemName : string.Empty;
				msg = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2300), itemGrade, itemArea, detail.Name) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2302);
			} else {
				HousingNpcuiChoiceData dataGrade = RoomingUtility.GradeNoToChoiceData((int)detail.Grade, _masterDatas);
				string itemGrade = dataGrade != null ? dataGrade.itemName : string.Empty;
				msg = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2301), itemGrade, detail.Name) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2302);
			}

			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(240), msg);
		}

		public void ShowRoomSettingReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(240), Message.housingNpcuiMessage.GetMessage(2303));
		}

		// ルーム置換え系
		// 家具保持数超過してた
		public void ShowRoomOverlimitReport(int retainNum, int floorNum, int roomNum) {
			// The static room-expand flag decides the mode. When it is off, the text is shown as
			// an OK-only report. When it is on, a fixed question line is appended to the same
			// text, the title changes, and the answer is requested as No/Yes.
			if( !HousingRoomToolCreate.call_room_expand ){
				string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2701), retainNum.ToString(), floorNum.ToString(), roomNum.ToString()) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2127);
				showConfirmOk(Message.housingNpcuiMessage.GetMessage(210), message);
			}
			else{
				string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2701), retainNum.ToString(), floorNum.ToString(), roomNum.ToString()) + "\n\n" + Message.housingNpcuiMessage.GetMessage(2127) + "\nルームの拡張を行いますか？";
				showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(270), message);
			}

		}

		// ルーム入れ替え系
		public void ShowRoomReplaceConfirm(int srcRoomId, int dstRoomId) {
			int srcFloorNum, srcRoomNum, dstFloorNum, dstRoomNum;
			// RoomIdToAdr splits each id into a floor number and a room number. The room number is
			// reduced by one before ToAlphabet, so room 1 is passed as index 0.
			RoomingUtility.RoomIdToAdr(srcRoomId, out srcFloorNum, out srcRoomNum);
			RoomingUtility.RoomIdToAdr(dstRoomId, out dstFloorNum, out dstRoomNum);

			string srcString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(3000), srcFloorNum.ToString(), RoomingUtility.ToAlphabet(srcRoomNum - 1));
			string dstString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(3000), dstFloorNum.ToString(), RoomingUtility.ToAlphabet(dstRoomNum - 1));
			// Both addresses are formatted with the same template, then placed into the swap
			// message as source and destination.
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(220), TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2201), srcString, dstString));
		}

		public void ShowRoomReplaceReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(220), Message.housingNpcuiMessage.GetMessage(2128));
		}

		// ルーム入場系
		public void ShowRoomEntranceConfirm(int roomId) {
			int floorNum, roomNum;
			// Address formatting matches ShowRoomReplaceConfirm; the formatted address is then
			// wrapped once more by the entrance template.
			RoomingUtility.RoomIdToAdr(roomId, out floorNum, out roomNum);

			string srcString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(3000), floorNum.ToString(), RoomingUtility.ToAlphabet(roomNum - 1));
			string roomString = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2501), srcString);
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(250), roomString);
		}

		public void ShowRoomEntranceReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(250), Message.housingNpcuiMessage.GetMessage(2502));
		}

		// ルーム削除系
		public void ShowRoomRemoveConfirm() {
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(260), Message.housingNpcuiMessage.GetMessage(2601));
		}

		public void ShowRoomRemoveReject() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(260), Message.housingNpcuiMessage.GetMessage(2602));
		}

		public void ShowRoomRemoveReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(260), Message.housingNpcuiMessage.GetMessage(2603));
		}

		// ルーム拡張系
		public void ShowRoomExpandConfirm(int befRoomSum, int befFloorNum, int befRoomNum, int aftRoomSum, int aftFloorNum, int aftRoomNum, int costCoin, int ownCoin) {
			// The before and after totals and the floor and room counts fill the first template,
			// and cost and owned coin fill the second; the two are joined with a blank line.
			string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2700), befRoomSum.ToString(), befFloorNum.ToString(), befRoomNum.ToString(), aftRoomSum.ToString(), aftFloorNum.ToString(), aftRoomNum.ToString());
			string message2 = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2702), costCoin.ToString(), ownCoin.ToString());
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(270), message + "\n\n" + message2);
		}

		public void ShowRoomExpandReject(int befRoomSum, int befFloorNum, int befRoomNum) {
			string message = TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2701), befRoomSum.ToString(), befFloorNum.ToString(), befRoomNum.ToString()) + "\n\n" +
							 Message.housingNpcuiMessage.GetMessage(2703);
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(270), message);
		}

		public void ShowRoomLackReject(int costCoin, int ownCoin) {
			string message = Message.housingNpcuiMessage.GetMessage(2126);
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(270), message);
		}

		public void ShowRoomExpandReport() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(270), Message.housingNpcuiMessage.GetMessage(2704));
		}

		// NPC建物配置画面
		public void ShowSelItemUnlockConfirm(int titleId, int costCoin, string itemName) {
			// titleId is a message number chosen by the caller, so these three unlock prompts
			// share body templates but not a fixed title.
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(titleId), TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2124), costCoin.ToString(), itemName));
		}
		public void ShowSelItemUnlockReject(int titleId) {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(titleId), Message.housingNpcuiMessage.GetMessage(2126));
		}
		public void ShowSelItemUnlockReport(int titleId, string itemName) {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(titleId), TextUtil.Replace(Message.housingNpcuiMessage.GetMessage(2125), itemName));
		}

		public void ShowRoomNameInput(string initString) {
			// Room names are limited to 20 editable characters; the entered name is read back with
			// ObserveConfirmText.
			showConfirmText(Message.housingNpcuiMessage.GetMessage(2116), Message.housingNpcuiMessage.GetMessage(2120), 20, initString);
		}

		public void ShowRoomNameEmptyReject() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(2116), Message.housingNpcuiMessage.GetMessage(2130));
		}
		public void ShowRoomNameNgReject() {
			showConfirmOk(Message.housingNpcuiMessage.GetMessage(2116), _message.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NG_WORD));
		}

		// ルーム訪問系

		// 自分のルームの訪問制限解除
		public void ShowRoomVisitConfirm() {
			showConfirmNoYes(Message.housingNpcuiMessage.GetMessage(4001), Message.visitingListMenuMessage.GetMessage(11));
		}
		#endregion

		// アラート表示

		public void ShowAlert_HousingRoomsDataEvent() {

			// Alerts pass an empty title and always use the OK-only window.
			int lMessageIndex = 2129;
			showConfirmOk("", Message.housingNpcuiMessage.GetMessage(lMessageIndex));
		}

		// ルームの作成に対する応答
		public void ShowAlert_HousingCreateRoomEvent(HousingEditResult result) {

			int lMessageIndex = 2129;

			// Only MedalLackError changes the message; any other result keeps the default index.
			switch (result) {
			case HousingEditResult.MedalLackError:
				lMessageIndex = 12006;
				break;
			}
			showConfirmOk("", Message.housingNpcuiMessage.GetMessage(lMessageIndex));
		
		}
		public void ShowAlert_HousingDeleteRoomEvent(HousingEditResult result) {
			
			int lMessageIndex = 2604;
			showConfirmOk("", Message.housingNpcuiMessage.GetMessage(lMessageIndex));
	
		}

		public void ShowAlert_HousingReplaceRoomEvent(HousingEditResult result) {
		
			int lMessageIndex = 2203;

			showConfirmOk("", Message.housingNpcuiMessage.GetMessage(lMessageIndex));

		}

		public void ShowAlert_HousingFlagUnLockEvent(bool _result) {

			int lMessageIndex = 2203;

			showConfirmOk("", Message.housingNpcuiMessage.GetMessage(lMessageIndex));
			
		}

	}
}
