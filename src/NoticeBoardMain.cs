// Stands in for the missing notice board scene: asks the server for the board's log and shows it in a window until the
// player closes it; on a board that takes posts, the line typed in its input bar goes to the server and shows once posted
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// Start runs once before Update. The scene ends when the log window is answered, and Destroy
	/// closes every window it opened as well as the input bar.
	/// </summary>
	public class NoticeBoardMain : IScene
	{
		// 閉じたあと Web ショップを開く (FieldSceneDirector が見る)
		public bool nextWebShop;

		private UIPopupWindow _uiPopup;
		private UIPopupWindow _uiAlert;
		private UIPopupWindow _uiSignQuestion;
		/// <summary>
		/// Text held while the name question is open; Update sends it with the chosen answer.
		/// </summary>
		private string _pendingText;
		private LegacyUIChatInputBar _uiChatInputBar;
		private NoticeBoardData _data;
		private int _noticeBoardId;
		private FieldContext _fieldContext;
		/// <summary>
		/// Formatted log lines, newest first, joined into the log window's text.
		/// </summary>
		private readonly List<string> _lines = new List<string>();

		public void Start(int noticeBoardId, FieldContext fieldContext, MasterDatas masterDatas, SaveData saveData, UserData userData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_noticeBoardId = noticeBoardId;
			_fieldContext = fieldContext;
			_data = masterDatas.masterNoticeBoardData.GetById(noticeBoardId);
			// The log is requested before the window exists; the reply fills the window through
			// OnRecvNoticeBoardGetLogEvent.
			fieldContext.sendBuffer.SendNoticeBoardGetLog(noticeBoardId);
			// An unknown board id still opens the window with an empty title, but no input bar is
			// added.
			_uiPopup = UIPopupWindow.createNewPopupWindowWithOK(_data != null ? _data.Title : string.Empty, string.Empty, fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
			UIGlobal.uiManager.instantiateAndAdd(_uiPopup);
			if (_data == null || !_data.IsWrite)
			{
				return;
			}
			// 書き込み欄 (ボンド通信簿と同じ入力バー)
			var parent = new GameObject("NoticeBoardInput");
			_uiChatInputBar = parent.AddComponent<LegacyUIChatInputBar>();
			var rectTransform = parent.AddComponent<RectTransform>();
			_uiChatInputBar.SetChatMode(LegacyUIChatInputBar.ChatMode.MessageBoard);
			UICanvas canvas = UICanvasManager.getInstance().getCanvas(UIParameters.CanvasID.UIConvertID);
			_uiChatInputBar.Initialize(canvas, fieldContext.messageResource.fieldMessage, masterDatas, saveData, userData, gameConfigData, rectTransform, uiCreator);
			_uiChatInputBar.EnableChatRangeButton = false;
			_uiChatInputBar.EnaleChatEmotionButton = false;
			// Lines typed in the bar are sent to Post, which decides how the poster's name is
			// shown.
			_uiChatInputBar.OnAddTextAct = Post;
			parent.transform.SetParent(canvas.canvasTransform, false);
			_uiChatInputBar.SetChatBarPosition();
		}

		// 名前の表示: しない / 必ず / 選択 (署名するか聞く)
		private void Post(string text)
		{
			// Only the Select setting asks; otherwise the name flag is true only for ForceDisp. A
			// line typed while the question is open is dropped and does not replace the pending
			// one.
			if (_data.NameDisp != NoticeBoardData.NameDispSetting.Select)
			{
				_fieldContext.sendBuffer.SendNoticeBoardPost(_noticeBoardId, text, _data.NameDisp == NoticeBoardData.NameDispSetting.ForceDisp);
			}
			else if (_uiSignQuestion == null)
			{
				_pendingText = text;
				_uiSignQuestion = UIPopupWindow.createNewPopupWindowWithNoYes(Message(NoticeBoardMsgNo.NOTICE_BOARD_MSG_WRITE_TITLE), Message(NoticeBoardMsgNo.NOTICE_BOARD_MSG_WRITE_NAME_QUESTION),
					_fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_NO), _fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_YES));
				UIGlobal.uiManager.instantiateAndAdd(_uiSignQuestion);
			}
		}

		public void OnRecvNoticeBoardGetLogEvent(NoticeBoardGetLogEvent packet)
		{
			// A null text list means the log could not be fetched; the lines already shown stay.
			if (packet.Texts == null)
			{
				ShowAlert(NoticeBoardMsgNo.NOTICE_BOARD_MSG_GET_LOG_FAIL_TITLE, NoticeBoardMsgNo.NOTICE_BOARD_MSG_GET_LOG_FAIL_MSG);
				return;
			}
			// The log is rebuilt from scratch, and each text is inserted at the front, so the last
			// entry in packet.Texts ends up on top.
			_lines.Clear();
			foreach (NoticeBoardTextParameter text in packet.Texts)
			{
				AddLine(text);
			}
			ShowLog();
		}

		public void OnRecvNoticeBoardPostEvent(NoticeBoardPostEvent packet)
		{
			// A failed or empty post reply shows the write-failure alert and leaves the log
			// unchanged.
			if (packet.Result != NoticeBoardPostEvent.ResultEnum.Success || packet.Text == null)
			{
				ShowAlert(NoticeBoardMsgNo.NOTICE_BOARD_MSG_WRITE_FAIL_TITLE, NoticeBoardMsgNo.NOTICE_BOARD_MSG_WRITE_FAIL_MSG);
				return;
			}
			// A successful post is added locally instead of fetching the whole log again.
			AddLine(packet.Text);
			ShowLog();
		}

		// 新しい書き込みが先頭、ログの上限まで
		private void AddLine(NoticeBoardTextParameter text)
		{
			string name = string.IsNullOrEmpty(text.Name) ? string.Empty : string.Format(Message(NoticeBoardMsgNo.NOTICE_BOARD_MSG_NAME), text.Name);
			_lines.Insert(0, name + text.Text);
			// With LogMax 2 and texts A, B, C, the lines go [A], [B, A], [C, B, A], then A is
			// removed to leave [C, B]. A LogMax of zero or less keeps every line.
			if (_data != null && _data.LogMax > 0 && _lines.Count > _data.LogMax)
			{
				_lines.RemoveAt(_lines.Count - 1);
			}
		}

		private void ShowLog()
		{
			if (_uiPopup != null)
			{
				_uiPopup.setText(string.Join("\n", _lines));
			}
		}

		private void ShowAlert(int title, int message)
		{
			// Only one alert shows at a time; another failure while it is open is not shown.
			if (_uiAlert == null)
			{
				_uiAlert = UIPopupWindow.createNewPopupWindowWithOK(Message(title), Message(message), _fieldContext.messageResource.commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));
				UIGlobal.uiManager.instantiateAndAdd(_uiAlert);
			}
		}

		private string Message(int id)
		{
			return _fieldContext.messageResource.noticeBoardMessage.GetMessage(id);
		}

		public void Update()
		{
			if (_uiSignQuestion != null && _uiSignQuestion.getResult() != UIPopupWindow.NONE)
			{
				// The pending text is sent once the question is answered, signed only when the
				// answer is YES.
				_fieldContext.sendBuffer.SendNoticeBoardPost(_noticeBoardId, _pendingText, _uiSignQuestion.getResult() == UIPopupWindow.YES);
				_uiSignQuestion.setDestroyImmediately();
				_uiSignQuestion = null;
			}
			if (_uiAlert != null && _uiAlert.getResult() != UIPopupWindow.NONE)
			{
				_uiAlert.setDestroyImmediately();
				_uiAlert = null;
			}
			// Answering the log window ends the scene: Destroy clears _uiPopup, which is what
			// IsFinished checks.
			if (_uiPopup != null && _uiPopup.getResult() != UIPopupWindow.NONE)
			{
				Destroy();
			}
		}

		public bool IsFinished()
		{
			return _uiPopup == null;
		}

		public void Destroy()
		{
			if (_uiSignQuestion != null)
			{
				_uiSignQuestion.setDestroyImmediately();
				_uiSignQuestion = null;
			}
			if (_uiAlert != null)
			{
				_uiAlert.setDestroyImmediately();
				_uiAlert = null;
			}
			if (_uiChatInputBar != null)
			{
				// The bar is released first, then the GameObject created for it in Start is
				// destroyed.
				_uiChatInputBar.Release();
				Object.DestroyImmediate(_uiChatInputBar.gameObject);
				_uiChatInputBar = null;
			}
			if (_uiPopup != null)
			{
				_uiPopup.setDestroyImmediately();
				_uiPopup = null;
			}
		}
	}
}
