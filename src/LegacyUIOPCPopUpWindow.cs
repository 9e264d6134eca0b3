/*
 * Builds a pop-up panel centred on the canvas from a nine-patch window, two top decorations, an
 * icon-only close button and two text fields, all parented to one animation object's transform.
 * Callers fill the texts, register choice buttons by id through AddButton, and then poll GetResult
 * and GetIsCloseButtonPushed. Each add and each clear re-runs the layout, which grows the window
 * by one row step per button line and alternates buttons between the left and right columns. The
 * ids the caller supplies are the only link between a pushed button and the result, so GetResult
 * reports ids, not list positions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Briletro
{
	public class LegacyUIOPCPopUpWindow
	{
		/// <summary>
		/// Sentinel id: AddButton ignores it, and GetResult returns it when no registered button
		/// reports a push.
		/// </summary>
		public const int NONE = -1;

		/// <summary>
		/// Pairs a caller-chosen id and label with the button created for it, so the list can map a
		/// pushed button back to its id.
		/// </summary>
		private class ButtonData
		{
			public ButtonData(int id, string name)
			{
				this.id = id;
				this.name = name;
			}

			public int id;
			public string name;
			public LegacyUIRawImageButton button;
		}

		/// <summary>
		/// Size of the window with no buttons; RefleshPopUpWindowLocationAndSize adds
		/// ButtonSpaceHeight to the height for every button line.
		/// </summary>
		private const float BaseWindowWidth = 688f;
		private const float BaseWindowHeight = 124f;

		private const float ButtonHeightOffset = 60f;
		private const float ButtonWidth = 304f;
		private const float ButtonHeight = 56f;
		private const float ButtonSpaceHeight = 80f;

		private LegacyUICreator _uiCreator;
		private UICanvas _uiCanvas;
		private FieldMessageResource _message;
		private LegacyUIAnimationObjectNew _animationObject;
		private LegacyUIRawImage _window;
		private LegacyUIRawImage _windowTopDecoLeft;
		private LegacyUIRawImage _windowTopDecoRight;
		private LegacyUIRawImageButton _closeButton;
		private CustomText _charaInfomation;
		private CustomText _detailInfomation;
		private List<ButtonData> _buttonDataList = new List<ButtonData>();



		public LegacyUIOPCPopUpWindow(LegacyUICreator uiCreator, UICanvas uiCanvas, FieldMessageResource message)
		{
			_uiCreator = uiCreator;
			_uiCanvas = uiCanvas;
			_message = message;

			// Root of the pop-up: every other part, including buttons made later, is parented to
			// this transform, so positioning and sizing it affects the whole window.
			_animationObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, string.Empty);
			_animationObject.SetAnchor(RectTransformAnchor.Center);
			_animationObject.SetPosition(0.0f, 0.0f);
			_animationObject.SetSize(BaseWindowWidth, BaseWindowHeight);
			RectTransform rt = _animationObject.GetTransform();

			// One shared texture atlas; each part selects its own region with SetUVPixel, and
			// CreateButton loads the same atlas again.
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

			_window = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
			_window.SetParent(rt);
			_window.SetAnchor(RectTransformAnchor.Center);
			_window.SetImage(tex);
			_window.SetUVPixel(512, 400, 72, 96);
			_window.SetNinePatchBorder(32.0f, 48.0f, 32.0f, 48.0f);
			_window.SetSize(BaseWindowWidth, BaseWindowHeight);

			_windowTopDecoLeft = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
			_windowTopDecoLeft.SetParent(rt);
			_windowTopDecoLeft.SetAnchor(RectTransformAnchor.Top);
			_windowTopDecoLeft.SetImage(tex);
			_windowTopDecoLeft.SetUVPixel(648, 720, 40, 24);
			_windowTopDecoLeft.SetSize(40.0f, 24.0f);
			// Same atlas region as the right decoration, mirrored by the -1 X scale and placed at
			// -158 so the pair is symmetric about the centre.
			_windowTopDecoLeft.SetScale(-1.0f, 1.0f);
			_windowTopDecoLeft.SetPosition(-158.0f, -32.0f);

			_windowTopDecoRight = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
			_windowTopDecoRight.SetParent(rt);
			_windowTopDecoRight.SetAnchor(RectTransformAnchor.Top);
			_windowTopDecoRight.SetImage(tex);
			_windowTopDecoRight.SetUVPixel(648, 720, 40, 24);
			_windowTopDecoRight.SetSize(40.0f, 24.0f);
			_windowTopDecoRight.SetPosition(158.0f, -32.0f);

			_closeButton = new LegacyUIRawImageButton(_uiCreator);
			_closeButton.SetParent(rt);
			_closeButton.SetAnchor(RectTransformAnchor.Middle_Right);
			_closeButton.baseImage.SetImage(tex);
			_closeButton.baseImage.SetUVPixel(768, 320, 32, 32);
			_closeButton.SetSize(32.0f, 32.0f);
			_closeButton.SetColliderSize(32.0f, 32.0f);
			_closeButton.SetPosition(-28.0f, -28.0f);
			// The close button shows only its image, so its label object is switched off.
			_closeButton.GetTextTransform().gameObject.SetActive(false);

			_charaInfomation = _uiCreator.CreateText();
			_charaInfomation.rectTransform.SetParent(rt, false);
			_charaInfomation.rectTransform.SetAnchor(RectTransformAnchor.Top);
			_charaInfomation.alignment = TextAnchor.UpperCenter;
			_charaInfomation.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
			_charaInfomation.SetPosition(0.0f, -16.0f);

			_detailInfomation = _uiCreator.CreateText();
			_detailInfomation.rectTransform.SetParent(rt, false);
			_detailInfomation.rectTransform.SetAnchor(RectTransformAnchor.Middle_Left);
			_detailInfomation.alignment = TextAnchor.UpperLeft;
			_detailInfomation.color = UIGlobal.NORMAL_TEXT_COLOR_BLACK;
			_detailInfomation.SetPosition(32.0f, -48.0f);
		}
		
		public void Destroy()
		{
			// The null check and reset make a second Destroy call do nothing.
			if (_animationObject != null)
			{
				_animationObject.Destroy();
				_animationObject = null;
			}
		}

		//キャラクター情報を登録する
		public void SetCharaInfomation(string job, string level, string name)
		{
			// Fills message 919 from the field message table with job, level and name through
			// TextUtil.Replace.
			_charaInfomation.text = TextUtil.Replace(_message.fieldMessage.GetMessage(919), job, level, name);
		}

		public void SetCharaInfomation(string name)
		{
			// Unlike the three-argument overload, this builds the text directly from a fixed label
			// and does not use the message table.
			_charaInfomation.text = "名前:" + name;
		}

		//詳細情報を登録する
		public void SetDetailInfomation(string bond, string mood)
		{
			// Fills message 920 with the bond and mood values in the same way as the character
			// line.
			_detailInfomation.text = TextUtil.Replace(_message.fieldMessage.GetMessage(920), bond, mood);
		}

		public void SetDetailInfomation(string mood)
		{
			_detailInfomation.text = "自己紹介:" + mood;
		}

		//クローズボタンを押したかをチェックする
		public bool GetIsCloseButtonPushed()
		{
			return _closeButton.GetPushedFlag();
		}

		//ボタンを登録する
		public void AddButton(int buttonId, string buttonName)
		{
			// NONE is reserved as the "no result" value, so it cannot be registered as a button
			// id.
			if (buttonId == NONE)
			{
				return;
			}

			//同一のボタンの登録は破棄する
			bool isSameButton = false;

			// If the id is already present, the new call is dropped: the first label stays, and no
			// second button is created.
			for (int i = 0; i < _buttonDataList.Count; i++)
			{
				if (_buttonDataList[i].id == buttonId)
				{
					isSameButton = true;
					break;
				}
			}

			if (isSameButton == true)
			{
				return;
			}

			ButtonData buttonData = new ButtonData(buttonId, buttonName);

			// The button is created before it is stored, and the layout runs after the add, so the
			// new button is already counted when the window is resized.
			buttonData.button = CreateButton(buttonName);

			_buttonDataList.Add(buttonData);

			//ポップアップウィンドウの座標、サイズを更新する
			RefleshPopUpWindowLocationAndSize();
		}

		//ボタンの登録情報を破棄する
		public void ClearButtonData()
		{
			int buttonCount = _buttonDataList.Count;

			// Walks backwards so that RemoveAt(i) never shifts an entry that has not been visited
			// yet; each button is destroyed before its entry is dropped.
			for (int i = buttonCount - 1; 0 <= i; i--)
			{
				_buttonDataList[i].button.Destroy();
				_buttonDataList[i].button = null;

				_buttonDataList.RemoveAt(i);
			}

			//ポップアップウィンドウの座標、サイズを更新する
			RefleshPopUpWindowLocationAndSize();
		}

		//ボタンの登録数を取得する
		public int GetButtonCount()
		{
			return _buttonDataList.Count;
		}
		
		//選択結果を取得する
		public int GetResult()
		{
			// Scans in add order and returns the id of the first button whose pushed flag is set,
			// so if two buttons report a push, the earlier-added one wins.
			int result = NONE;

			for (int i = 0; i < _buttonDataList.Count; i++)
			{
				if (_buttonDataList[i].button.GetPushedFlag() == true)
				{
					result = _buttonDataList[i].id;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// An unknown id changes nothing; SetEnableControlAndColor is called only when the state
		/// actually differs, which avoids re-applying the same colour.
		/// </summary>
		public void SetButtonControlEnable(int buttonId, bool b)
		{
			for (int i = 0; i < _buttonDataList.Count; i++)
			{
				if (_buttonDataList[i].id == buttonId)
				{
					if (_buttonDataList[i].button.GetEnableControl() != b)
					{
						_buttonDataList[i].button.SetEnableControlAndColor(b);
					}
					break;
				}
			}

			return;
		}

		//ボタン生成
		private LegacyUIRawImageButton CreateButton(string buttonName)
		{
			Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
			LegacyUIRawImageButton button = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
			button.SetParent(_animationObject.GetTransform());
			button.SetAnchor(RectTransformAnchor.Top);
			button.baseImage.SetImage(tex);
			button.baseImage.SetUVPixel(512, 352, 56, 48);
			// Borders are set only on the left and right (24 each), so stretching the button to
			// 304 wide keeps both end caps and scales only horizontally.
			button.baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
			button.SetSize(ButtonWidth, ButtonHeight);
			button.SetColliderSize(ButtonWidth, ButtonHeight);
			button.SetText(buttonName);
			button.SetTextColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);

			return button;
		}

		//ポップアップウィンドウの座標、サイズを更新する
		private void RefleshPopUpWindowLocationAndSize()
		{
			int buttonNum = _buttonDataList.Count;
			// The button-line count comes from MathHelper.Ceil on the count with 2 per line, and
			// both the root and the window become 124 + 80 × lines tall, for example 284 for two
			// lines.
			int nextButtonPositionYNum = MathHelper.Ceil(buttonNum, 2);

			_animationObject.SetSize(BaseWindowWidth, BaseWindowHeight + (ButtonSpaceHeight * nextButtonPositionYNum));
			_window.SetSize(BaseWindowWidth, BaseWindowHeight + (ButtonSpaceHeight * nextButtonPositionYNum));

			for (int i = 0; i < buttonNum; i++)
			{
				// Each button's line is derived the same way from its 1-based position; even
				// indices go to x -160 and odd indices to +160, forming two columns.
				int addLineNum = MathHelper.Ceil(i + 1, 2);

				if (i % 2 == 0)
				{
					_buttonDataList[i].button.SetPosition(-160.0f, -ButtonHeightOffset - (ButtonSpaceHeight * addLineNum));
				}
				else
				{
					_buttonDataList[i].button.SetPosition(+160.0f, -ButtonHeightOffset - (ButtonSpaceHeight * addLineNum));
				}
			}
		}
	}
}
