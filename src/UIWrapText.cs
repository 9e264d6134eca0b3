/*
 * Wraps a canvas text part, buffering text, colour, anchor, position, area, font size, outline and
 * wrap settings in fields while the part does not exist. Each of those setters raises
 * parameterChangedFlag when it cannot forward. createObjects replays the buffered values only if
 * that flag is set, and it skips a font size of 22 and a centre anchor. The wrapper's height
 * tracks the font size, starting at 22.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
	public sealed class UIWrapText : UIBase {
		private ICanvasPartsText objText;

		private string text;

		private bool outLineFlag;
		private Color outLineColor;
		private int fontSize = 22;
		private Color color = new Color(1, 1, 1);

		private bool parameterChangedFlag;

		private int areaWidth;
		private int areaHeight;
		private bool areaSettedFlag;

		private bool autoReturnFlag;

		private UICanvas.PARTS_TYPE partsType = UICanvas.PARTS_TYPE.TEXT;

		public UIWrapText(UICanvas _canvasPartsManager) : base(_canvasPartsManager) {
			height = fontSize;
		}
		public UIWrapText(UICanvas _canvasPartsManager, UICanvas.PARTS_TYPE partsType) : base(_canvasPartsManager) {
			height = fontSize;
			this.partsType = partsType;
		}

		protected override void createObjects() {
			objText = (ICanvasPartsText)uiCanvas.create(partsType);
			addOptionalObj(objText);

			// If no setter ran before creation, nothing is replayed and the new part keeps its own
			// defaults.
			if (parameterChangedFlag) {
				parameterChangedFlag = false;
				// 22 matches the field's initial size, so an unchanged size is not sent.
				if (fontSize != 22) {
					objText.setFontSize(fontSize);
				}
				if (anchorPosX != UIAnchor.POSX.CENTER || anchorPosY != UIAnchor.POSY.CENTER) {
					objText.setAnchor(anchorPosX, anchorPosY);
				}
				objText.setPosition(x, y);
				objText.setText(text);
				objText.setColor(color);
				objText.setOutLine(outLineFlag);
				objText.setOutLineColor(ref outLineColor);
				if (areaSettedFlag) {
					objText.setAreaSize(areaWidth, areaHeight);
				}
				if (autoReturnFlag) {
					objText.setHorizonalWrapMode(HorizontalWrapMode.Wrap);
				}
			}
		}

		/// <summary>
		/// Before creation the anchor is held only in the base fields and marked for replay.
		/// </summary>
		public override void setAnchor(UIAnchor.POSX _posX, UIAnchor.POSY _posY) {
			base.setAnchor(_posX, _posY);
			if (objText != null) {
				objText.setAnchor(anchorPosX, anchorPosY);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		public override void setPosition(int _x, int _y) {
			base.setPosition(_x, _y);
			if (objText != null) {
				objText.setPosition(x, y);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		public void setAreaSize(int _areaWidth, int _areaHeight) {
			areaWidth = _areaWidth;
			areaHeight = _areaHeight;
			areaSettedFlag = true;

			if (objText != null) {
				objText.setAreaSize(areaWidth, areaHeight);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		public override void setColor(Color _color) {
			color = _color;
			if (objText != null) {
				objText.setColor(_color);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		public void setText(string _str) {
			text = _str;
			if (objText != null) {
				objText.setText(text);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		public string getText() {
			return text;
		}

		public void setOutLine(bool _outLineFlag) {
			outLineFlag = _outLineFlag;
			if (objText != null) {
				objText.setOutLine(outLineFlag);
			}
			else {
				parameterChangedFlag = true;
			}
		}
		public void setOutLineColor(Color _color) {
			outLineColor = _color;
			if (objText != null) {
				objText.setOutLineColor(ref outLineColor);
			}
			else {
				parameterChangedFlag = true;
			}
		}
		/// <summary>
		/// Shadow, alignment, margin and name-callback settings are not buffered; they call objText
		/// directly, so they require the part to exist.
		/// </summary>
		public void setShadow(bool _shadowFlag) {
			objText.setShadow(_shadowFlag);
		}
		public void setShadowColor(Color _color) {
			objText.setShadowColor(ref _color);
		}
		public void setShadowOffset(Vector2 _offset) {
			objText.setShadowOffset(ref _offset);
		}

		public void setFontSize(int _fontSize) {
			fontSize = _fontSize;
			// Height follows the font size: setFontSize(30) makes the wrapper 30 high and leaves
			// its width unchanged.
			setSize(width, fontSize);
			if (objText != null) {
				objText.setFontSize(fontSize);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		protected override void updateNormal() {}

		/// <summary>
		/// Returns 0 before the part exists; otherwise it returns the part's measured text size
		/// truncated to an int.
		/// </summary>
		public int getTextWidth() {
			if (objText != null) {
				return (int)objText.getTextWidth();
			}
			else {
				return 0;
			}
		}
		public int getTextHeight() {
			if (objText != null) {
				return (int)objText.getTextHeight();
			}
			else {
				return 0;
			}
		}

		public void setAlignment(TextAnchor alignment) {
			objText.setAlignment(alignment);
		}

		public void setMargin(int marginX, int marginY) {
			objText.setMargin(marginX, marginY);
		}

		public void setAutoReturn(bool _autoReturnFlag) {
			autoReturnFlag = _autoReturnFlag;
			if (objText != null) {
				objText.setHorizonalWrapMode(HorizontalWrapMode.Wrap);
			}
			else {
				parameterChangedFlag = true;
			}
		}

		/// <summary>
		/// Counts lines as newlines plus one, jumping i to each newline it finds. The text "a\nb\n"
		/// finds newlines at 1 and 3 and returns 3, while null or empty text returns 1.
		/// </summary>
		public int countReturn() {
			int resultCount = 1;
			if (text != null) {
				for (int i = 0; i < text.Length; i++) {
					int returnPosi = text.IndexOf('\n', i);
					if (returnPosi != -1) {
						i = returnPosi;
						resultCount++;
					} else {
						break;
					}
				}
			}
			return resultCount;
		}

		public int GetFontSize() {
			return fontSize;
		}

		public void setNpcPcNameCallback(LegacyUIText.NpcPcNameCallback callback) {
			objText.setNpcPcNameCallback(callback);
		}
	}
}
