/*
 * Builds the chat log window: a background, four range tabs, a minimize button and a scroll view
 * created at run time, so Initialize must run before Update or any other member. Update only
 * reports tab and minimize pushes through the callbacks, so the owner must apply range and status
 * changes itself. Every text update passes the scroll view four hide flags, each the inverse of
 * the save data's chat filter bit for its range. The window height comes from BackgroundHeight,
 * and LocateParts places the tabs and the minimize button from that height, so both must be
 * recomputed together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// チャットログウィンドウ (背景、範囲タブ、最小化ボタン、ログのスクロールビュー)
	/// </summary>
	public class LegacyUIChatLog : MonoBehaviour
	{
		public delegate void OnChangeChatLogStatusDelegate(UILogWindowController.ChangingChatStatus status);
		public delegate void OnChangeChatFilterDelegate(ChatType filter);

		/// <summary>最小化ボタンで状態が変わったとき</summary>
		public OnChangeChatLogStatusDelegate OnChangeChatLogStatus;
		/// <summary>範囲タブが押されたとき</summary>
		public OnChangeChatFilterDelegate OnChangeChatRange;

		/// <summary>範囲タブの並び</summary>
		static readonly ChatType[] RangeTabs = { ChatType.Say, ChatType.Guild, ChatType.Party, ChatType.System };

		SaveData _saveData;
		ChatMessageList _logQue;
		LegacyUIRawImage _background;
		LegacyUIRawImageButton _minimumButton;
		List<LegacyUIRawImageButton> _rangeButtons = new List<LegacyUIRawImageButton>();
		LegacyUIChatLogWindowScrollView _scrollView;
		/// <summary>
		/// Shared by the background, the scroll view, LocateParts and SetChatLogPosition, all of
		/// which assume it is current.
		/// </summary>
		float _backgroundHeight;
		float _marginX;
		float _marginY;

		public void Initialize(UICanvas uiCanvas, Message message, ChatMessageList logQue, SaveData saveData, GameConfigData gameConfigData, LegacyUICreator uiCreator)
		{
			_saveData = saveData;
			_logQue = logQue;
			_backgroundHeight = BackgroundHeight(UIChatLogDefine.INITIAL_NUMBER_OF_LINES);

			_background = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_background.SetParent(transform);
			_background.SetColor(new Color(0f, 0f, 0f, UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_TRANSPARENCY));
			_background.SetSize(UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_SIZE_X, _backgroundHeight);

			for (int i = 0; i < RangeTabs.Length; i++)
			{
				LegacyUIRawImageButton button = new LegacyUIRawImageButton(uiCreator);
				button.SetParent(transform);
				// The tag stores the ChatType as an int, and Update casts it back when the tab is
				// pushed.
				button.tag = (int)RangeTabs[i];
				button.SetSizeAndColliderSize(100f, UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT);
				// The label's message id is 9004 plus the tab index, so tab order and message ids
				// must stay aligned.
				button.SetText(message.GetMessage(9004 + i));
				_rangeButtons.Add(button);
			}
			_minimumButton = new LegacyUIRawImageButton(uiCreator);
			_minimumButton.SetParent(transform);
			_minimumButton.SetSizeAndColliderSize(UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT, UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT);

			GameObject obj = new GameObject("ChatLogScrollView");
			// Adding a RectTransform before parenting gives the scroll view UI layout under the
			// window.
			obj.AddComponent<RectTransform>();
			obj.transform.SetParent(transform, false);
			_scrollView = obj.AddComponent<LegacyUIChatLogWindowScrollView>();
			_scrollView.Initialize(_backgroundHeight, this, logQue, uiCreator);
			LocateParts();
		}

		void Update()
		{
			if (_minimumButton != null && _minimumButton.GetPushedFlag())
			{
				_minimumButton.ClearPushedStatus();
				// Only reports Minimum; the window does not hide itself.
				if (OnChangeChatLogStatus != null) OnChangeChatLogStatus(UILogWindowController.ChangingChatStatus.Minimum);
			}
			for (int i = 0; i < _rangeButtons.Count; i++)
			{
				// Each pushed tab fires separately, so two tabs pushed in one frame give two range
				// callbacks.
				if (!_rangeButtons[i].GetPushedFlag()) continue;
				_rangeButtons[i].ClearPushedStatus();
				if (OnChangeChatRange != null) OnChangeChatRange((ChatType)_rangeButtons[i].tag);
			}
		}

		static float BackgroundHeight(int lines)
		{
			// ログ行 + 下段タブの高さ
			return lines * UIChatLogDefine.CHAT_LOG_LINE_SPACING + 60f;
		}

		void LocateParts()
		{
			float top = _backgroundHeight * 0.5f;
			float left = -UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_SIZE_X * 0.5f;
			for (int i = 0; i < _rangeButtons.Count; i++)
			{
				// The first 100-wide tab is centred at left + 50, so its left edge meets the
				// window's edge, and each further tab sits 100 to the right, centred half a bar
				// below the top.
				_rangeButtons[i].SetPosition(left + 50f + 100f * i, top - UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT * 0.5f);
			}
			// -left is half the window width, so the square minimize button sits flush with the
			// top-right corner.
			_minimumButton.SetPosition(-left - UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT * 0.5f, top - UIChatLogDefine.CHAT_LOG_BAR_IMAGE_HEIGHT * 0.5f);
		}

		/// <summary>表示行数に合わせてウィンドウの高さを変える</summary>
		public void ChangeChatLogWindowHeightDependsOnNumberOfLines()
		{
			// Both operands are constants, so every call gives the same height and re-applies it
			// to the background, scroll view and parts.
			_backgroundHeight = BackgroundHeight(Mathf.Max(UIChatLogDefine.MINIMUM_NUMBER_OF_LINES, UIChatLogDefine.INITIAL_NUMBER_OF_LINES));
			_background.SetSize(UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_SIZE_X, _backgroundHeight);
			_scrollView.ReSizeChatLogWindow(_backgroundHeight);
			LocateParts();
		}

		public float GetChatWindowBackgroundImageHeight()
		{
			return _backgroundHeight;
		}

		public void UpdateText(ChatMessageList logQue)
		{
			_logQue = logQue;
			// The hide flags go in the order Say, Guild, System, Party, which differs from the tab
			// order; 0 means no lines are counted as new.
			_scrollView.AddChatLogText(logQue, 0, !IsShown(ChatType.Say), !IsShown(ChatType.Guild), !IsShown(ChatType.System), !IsShown(ChatType.Party), _saveData);
		}

		public void AddLog(ChatMessageList logQue, List<LogWindowMessage> newLogList)
		{
			_logQue = logQue;
			// The count of new entries is passed, so the list itself must not be null.
			_scrollView.AddChatLogText(logQue, newLogList.Count, !IsShown(ChatType.Say), !IsShown(ChatType.Guild), !IsShown(ChatType.System), !IsShown(ChatType.Party), _saveData);
		}

		/// <summary>コンフィグの絞り込みが変わったとき</summary>
		public void UpdateChatLogText()
		{
			_scrollView.UpdateChatLogText(!IsShown(ChatType.Say), !IsShown(ChatType.Guild), !IsShown(ChatType.System), !IsShown(ChatType.Party), _saveData);
		}

		bool IsShown(ChatType type)
		{
			// ConfigData のビットは立っていれば表示
			return _saveData.configData.IsChatFilter(type);
		}

		public void SetMargin(float marginX, float marginY)
		{
			_marginX = marginX;
			_marginY = marginY;
		}

		public void SetChatLogPosition(UILogWindowController.ChangingChatStatus status)
		{
			// 親は画面左下。画面中央から X オフセット、下端から Y オフセット
			float x = -_marginX + UIChatLogDefine.CHAT_LOG_WINDOW_OFFSET_X;
			// The anchored point is the window centre, so half its height is added to rest its
			// bottom edge above the bar margin and offset.
			float y = UIChatLogDefine.CHAT_BAR_PARENT_MARGIN_BOTTOM + UIChatLogDefine.CHAT_LOG_WINDOW_OFFSET_Y + _backgroundHeight * 0.5f;
			((RectTransform)transform).anchoredPosition = new Vector2(x, y);
		}

		public void SetChangeStatus(UILogWindowController.ChangingChatStatus status, float keyboardHeight)
		{
			SetChatLogPosition(status);
			if (status == UILogWindowController.ChangingChatStatus.ShowingKeyboard)
			{
				RectTransform rt = (RectTransform)transform;
				// Raises the window by the keyboard height plus a gap so the keyboard does not
				// cover it.
				rt.anchoredPosition = rt.anchoredPosition + new Vector2(0f, keyboardHeight + UIChatLogDefine.KEYBOARD_OFFSET_Y);
			}
			if (status == UILogWindowController.ChangingChatStatus.Chat)
			{
				// Returning to Chat scrolls to the newest line.
				_scrollView.SetScrollPositionLowest();
			}
		}

		public void SetLogWindowAlphaColor(float alpha)
		{
			_background.SetAlphaColor(alpha * UIChatLogDefine.CHAT_LOG_WINDOW_BACKGROUND_IMAGE_TRANSPARENCY);
		}
	}
}
