/*
 * Shows the time left until an end time, counted against fieldContext.serverDateTime, as minutes
 * and two-digit seconds at the top centre. Update recomputes on every call without a dirty flag,
 * and clamps a past end time to zero. With the default DateTime.MinValue end time it shows 0:00
 * until SetEndTime is called. Visibility follows the same two-flag AND as the point gauge.
 */
using System;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// 大規模放出ミッションの残り時間表示(サーバー時刻で数える、終了時刻を過ぎたら 0:00)。
	/// </summary>
	public class UIGroupBattleTimer
	{
		private UICanvas _uiCanvas;
		private FieldContext _fieldContext;
		private FieldMessageResource _message;
		private CustomText _timeText;
		private bool _activeEnabled = true;
		private bool _active = true;
		private DateTime _endTime = DateTime.MinValue;

		public UIGroupBattleTimer(UICanvas uiCanvas, FieldContext fieldContext, LegacyUICreator uiCreator, FieldMessageResource message)
		{
			_uiCanvas = uiCanvas;
			_fieldContext = fieldContext;
			_message = message;
			_timeText = uiCreator.CreateText();
			_timeText.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_timeText.alignment = TextAnchor.MiddleCenter;
			_timeText.transform.SetParent(_uiCanvas.canvasTransform, false);
			_timeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_timeText.rectTransform.sizeDelta = new Vector2(160f, 32f);
			LocateObjects();
		}

		// 開催の終了時刻(サーバー時刻)
		public void SetEndTime(DateTime endTime)
		{
			_endTime = endTime;
		}

		public void SetActiveEnabled(bool b)
		{
			_activeEnabled = b;
			_timeText.gameObject.SetActive(IsActive());
		}

		public void SetActive(bool b)
		{
			_active = b;
			_timeText.gameObject.SetActive(IsActive());
		}

		public bool IsActive()
		{
			return _activeEnabled && _active;
		}

		public void Update()
		{
			TimeSpan rest = _endTime - _fieldContext.serverDateTime;
			// Once the server time passes the end time, rest would be negative; it is clamped so
			// the display stops at 0:00.
			if (rest < TimeSpan.Zero)
			{
				rest = TimeSpan.Zero;
			}
			// Minutes are not wrapped into hours: 1 h 5 min 30 s shows "65:30", and 9 seconds
			// shows "0:09".
			_timeText.text = string.Format("{0}:{1:00}", (int)rest.TotalMinutes, rest.Seconds);
		}

		public void LocateObjects()
		{
			// Anchored at the top, so this sits 96 below the top edge, on the same line as the
			// point totals.
			_timeText.rectTransform.anchoredPosition = new Vector2(0f, -96f);
		}

		public void Destroy()
		{
			UnityEngine.Object.Destroy(_timeText.gameObject);
		}
	}
}
