/*
 * Keeps a first-in, first-out queue of notices for the notice bar and shows them one at a time.
 * AddServerMessage only appends a notice to the queue. Update, called each frame, ends the current
 * notice when its time is up, then takes the next one from the front in the same call. _current
 * being null means the bar is hidden. SetActive switches the whole bar separately from this
 * visibility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// The notice bar at the top of the field: shows queued notices one at a time, each for a few
	/// seconds or, when given, until its end time. A new client system notice replaces a waiting
	/// one, since those may be overwritten.
	/// </summary>
	public class UIInformationMessage : IServerMessage
	{
		private const float SHOW_TIME = 5.0f;
		private const int WIDTH = 640;
		private const int HEIGHT = 40;

		private class Notice
		{
			public string message;
			public ServerMessageType type;
			public long showEndTicks;
		}

		private UICanvas _uiCanvas;
		private LegacyUIRawImage _baseImage;
		private CustomText _text;
		private List<Notice> _notices = new List<Notice>();
		private Notice _current;
		private float _shownTime;

		public UIInformationMessage(UICanvas uiCanvas, FieldContext fieldContext, LegacyUICreator uiCreator)
		{
			_uiCanvas = uiCanvas;

			_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
			_baseImage.SetParent(uiCanvas.canvasTransform);
			_baseImage.SetAnchor(RectTransformAnchor.Top);
			_baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
			_baseImage.SetUVPixel(112, 0, 48, 48);
			_baseImage.SetNinePatchBorder(22, 0, 22, 0);
			_baseImage.SetColor(new Color32(23, 22, 16, 191));
			_baseImage.SetSize(WIDTH, HEIGHT);

			_text = uiCreator.CreateText();
			_text.rectTransform.SetAnchor(RectTransformAnchor.Center);
			_text.alignment = TextAnchor.MiddleCenter;
			_text.transform.SetParent(_baseImage.GetRectTransform(), false);
			// The text is 44 narrower than the bar, matching the two 22-pixel nine-patch borders.
			_text.rectTransform.sizeDelta = new Vector2(WIDTH - 44, HEIGHT);
			_text.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_text.SetFontSize(UIGlobal.FONTSIZE_MENU_NORMAL);

			CalledChangedScreenSize();
			_baseImage.SetVisible(false);
		}

		public void AddServerMessage(string message, ServerMessageType type, long showEndTicks)
		{
			if (type == ServerMessageType.ClientSystem)
			{
				// Only waiting client system notices are dropped; one that is already on screen
				// stays until its time is up.
				_notices.RemoveAll(notice => notice.type == ServerMessageType.ClientSystem);
			}
			Notice added = new Notice();
			added.message = message;
			added.type = type;
			added.showEndTicks = showEndTicks;
			_notices.Add(added);
		}

		public void Update()
		{
			if (_current != null)
			{
				_shownTime += Time.deltaTime;
				// A positive showEndTicks is compared with the local clock's ticks; zero or a
				// negative value falls back to SHOW_TIME, so the notice stays 5 seconds.
				bool timeUp = (_current.showEndTicks > 0) ? System.DateTime.Now.Ticks >= _current.showEndTicks : _shownTime >= SHOW_TIME;
				if (timeUp)
				{
					_current = null;
					_baseImage.SetVisible(false);
					_text.text = string.Empty;
				}
			}
			// Runs in the same call that ended the last notice, so the next one appears without a
			// blank frame.
			if (_current == null && _notices.Count > 0)
			{
				_current = _notices[0];
				_notices.RemoveAt(0);
				_shownTime = 0.0f;
				_text.text = _current.message;
				_baseImage.SetVisible(true);
			}
		}

		public void SetActive(bool b)
		{
			_baseImage.SetActive(b);
		}

		/// <summary>
		/// The bar sits just below the top of the safe area.
		/// </summary>
		public void CalledChangedScreenSize()
		{
			// Negative because y runs downward from the top anchor; the bar sits HEIGHT below the
			// top of the safe area.
			_baseImage.SetPosition(0, -(UIGlobal.uiScreen.getTopY() + HEIGHT));
		}

		public void Destroy()
		{
			if (_text != null)
			{
				Object.Destroy(_text.gameObject);
				_text = null;
			}
			if (_baseImage != null)
			{
				_baseImage.Destroy();
				_baseImage = null;
			}
		}
	}
}
