/*
 * Builds a button from a nine-patch back, a main label, an optional right label and icon, and a
 * UIWrapButton that takes the touches, and keeps all of them laid out around the control's
 * position and size. The constructor makes the back, the label and the touch button. createObjects
 * instantiates them, adding the optional parts only if their setters have already run. Setters
 * check objectsCreatedFlag and otherwise only store a value that createObjects applies later. The
 * back colour is always rebuilt from three stored states in applyBackColor, and updateNormal plays
 * the push sound on each frame a push is reported.
 */
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// A menu button: a nine-patch back, a label, an optional right-hand label and icon, over one
	/// touch area. A push is reported by getPushedFlag for one frame and plays the button's sound.
	/// Setters may run before the button is instantiated; its parts keep them until then.
	/// </summary>
	public class UIMenuButton : UIControllable
	{
		public enum BUTTON_TYPE
		{
			IMAGE_AND_TEXT,
			IMAGE_ONLY,
		}

		public enum BUTTON_BG_TYPE
		{
			NORMAL,
			LISTBUTTON_NORMAL,
			TRADE_GET,
		}

		public enum ICON_TYPE
		{
			RECIPE,
		}

		public enum MENUCOMMAND_TEXT_ANCHOR
		{
			LEFT,
			CENTER,
			RIGHT,
		}

		/// <summary>
		/// Space between the button's edge and a left or right aligned label.
		/// </summary>
		private const int TEXT_SIDE_MARGIN = 24;

		public int buttonTag;

		private UIWrapButton uiButton;
		private UIWrapImage uiBack;
		private UIWrapText uiText;
		private UIWrapText uiRightText;
		private UIWrapImage uiIcon;

		private BUTTON_TYPE buttonType = BUTTON_TYPE.IMAGE_AND_TEXT;
		private MENUCOMMAND_TEXT_ANCHOR textAnchor = MENUCOMMAND_TEXT_ANCHOR.CENTER;
		private int textOffsetX;
		private int textOffsetY;
		/// <summary>
		/// Base colour before any tint. applyBackColor multiplies from this value every time, so
		/// the pushed and disabled tints never stack up over repeated calls.
		/// </summary>
		private Color backColor = new Color(1f, 1f, 1f);
		private bool selectedFlag;
		private bool enabledBackFlag = true;
		/// <summary>
		/// The latest state passed to totalizedEnableStatedChanged, read by applyBackColor.
		/// </summary>
		private bool controlEnabledFlag = true;
		/// <summary>
		/// Sound played on a push. A value of 0 turns the sound off (see updateNormal).
		/// </summary>
		private int pushedSEId = 1004;

		public UIMenuButton(UICanvas _uiCanvas) : this(_uiCanvas, false)
		{
		}

		public UIMenuButton(UICanvas _uiCanvas, bool draggableFlag) : base(_uiCanvas)
		{
			uiBack = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiText = new UIWrapText(uiCanvas);
			uiText.setColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
			// draggableFlag only reaches the touch button.
			uiButton = new UIWrapButton(uiCanvas, draggableFlag);
		}

		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiBack);
			addOptionalUIAndInstantiate(uiText);
			// These parts exist only if setRightText or setImageIcon ran before creation.
			// Otherwise those setters instantiate the parts themselves when first called.
			if (uiIcon != null) addOptionalUIAndInstantiate(uiIcon);
			if (uiRightText != null) addOptionalUIAndInstantiate(uiRightText);
			// The touch button is instantiated last, after every visible part.
			addOptionalUIAndInstantiate(uiButton);
			uiText.setShowFlag(buttonType == BUTTON_TYPE.IMAGE_AND_TEXT);
			uiBack.setShowFlag(enabledBackFlag);
			locateObjects();
		}

		protected override void updateNormal()
		{
			// The sound follows the same pushed flag that getPushedFlag returns, and is skipped
			// when pushedSEId is 0.
			if (pushedSEId != 0 && uiButton.getPushedFlag())
			{
				SoundManager.PlaySE(pushedSEId);
			}
		}

		public bool getPushedFlag()
		{
			return uiButton.getPushedFlag();
		}

		public void clearPushedFlag()
		{
			uiButton.clearPushedFlag();
		}

		public UIWrapButton getUIButton()
		{
			return uiButton;
		}

		public CanvasPartsButton getObjButton()
		{
			return uiButton.getMainObj();
		}

		public void setColliderPriority(UIWrapButton.COLLIDER_PRIORITY priority)
		{
			uiButton.setColliderPriority(priority);
		}

		public void setAbsolutelyEnterEffect()
		{
			uiButton.setAbsolutelyEnteringFlag();
		}

		public void setPushedSEId(int seId)
		{
			pushedSEId = seId;
		}

		public void setButtonType(BUTTON_TYPE type)
		{
			buttonType = type;
			// Before creation only the stored type changes, and createObjects applies it.
			if (objectsCreatedFlag)
			{
				uiText.setShowFlag(buttonType == BUTTON_TYPE.IMAGE_AND_TEXT);
			}
		}

		/// <summary>
		/// The common texture's plain button cell.
		/// </summary>
		public void setDefaultImage()
		{
			setBGType(BUTTON_BG_TYPE.NORMAL);
		}

		public void setBGType(BUTTON_BG_TYPE type)
		{
			// Every background type uses the common texture and differs only in its cell and
			// nine-patch border.
			uiBack.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			switch (type)
			{
				case BUTTON_BG_TYPE.LISTBUTTON_NORMAL:
					uiBack.setUVPixel(512, 400, 72, 96);
					uiBack.setNinePatchBorder(32, 48, 32, 48);
					break;
				case BUTTON_BG_TYPE.TRADE_GET:
					uiBack.setUVPixel(568, 88, 56, 56);
					uiBack.setNinePatchBorder(24, 24, 24, 24);
					break;
				// Covers NORMAL and any value not listed above.
				default:
					uiBack.setUVPixel(512, 88, 56, 56);
					uiBack.setNinePatchBorder(24, 24, 24, 24);
					break;
			}
		}

		public void setImage(Object texture)
		{
			uiBack.setImage(texture);
		}

		public void setUVPixel(int uvX, int uvY, int uvWidth, int uvHeight)
		{
			uiBack.setUVPixel(uvX, uvY, uvWidth, uvHeight);
		}

		public void setRotation(float rotateX, float rotateY, float rotateZ)
		{
			uiBack.setRotation(rotateX, rotateY, rotateZ);
		}

		public void setEnabledBack(bool flag)
		{
			enabledBackFlag = flag;
			if (objectsCreatedFlag)
			{
				uiBack.setShowFlag(flag);
			}
		}

		public void setBackColor(Color color)
		{
			backColor = color;
			applyBackColor();
		}

		/// <summary>
		/// A selected button is drawn pushed in; a disabled one greyed out.
		/// </summary>
		public void setShowSelected(bool flag)
		{
			selectedFlag = flag;
			applyBackColor();
		}

		private void applyBackColor()
		{
			Color color = backColor;
			// Colours multiply componentwise, so a button that is both selected and disabled shows
			// backColor * PUSHED_COLOR * DISABLED_COLOR.
			if (selectedFlag) color *= UIGlobal.PUSHED_COLOR;
			if (!controlEnabledFlag) color *= UIGlobal.DISABLED_COLOR;
			uiBack.setColor(color);
		}

		protected override void totalizedEnableStatedChanged(bool enable)
		{
			base.totalizedEnableStatedChanged(enable);
			controlEnabledFlag = enable;
			// The null check covers a call that arrives before the constructor has assigned
			// uiButton. controlEnabledFlag is still stored and takes effect on the next
			// applyBackColor.
			if (uiButton != null)
			{
				uiButton.setEnableControl(enable);
				applyBackColor();
			}
		}

		public void setText(string text)
		{
			uiText.setText(text);
		}

		public void setTextColor(Color color)
		{
			uiText.setColor(color);
		}

		public void setTextAnchor(MENUCOMMAND_TEXT_ANCHOR anchor)
		{
			textAnchor = anchor;
			locateObjects();
		}

		public void SetTextOffset(int offsetX, int offsetY)
		{
			textOffsetX = offsetX;
			textOffsetY = offsetY;
			locateObjects();
		}

		public UIWrapText getRightText()
		{
			return uiRightText;
		}

		/// <summary>
		/// A second label on the right-hand side, made on first use.
		/// </summary>
		public void setRightText(string text)
		{
			if (uiRightText == null)
			{
				uiRightText = new UIWrapText(uiCanvas);
				uiRightText.setColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
				uiRightText.setAnchor(UIAnchor.POSX.RIGHT, UIAnchor.POSY.CENTER);
				// If the button is already instantiated, the new label is added now; otherwise
				// createObjects adds it.
				if (objectsCreatedFlag) addOptionalUIAndInstantiate(uiRightText);
			}
			uiRightText.setText(text);
			locateObjects();
		}

		// 個数: a stackable item's count on the right (field message 1003 as WarehouseTradePopup shows it), blank otherwise.
		public void setItemStack(int stack, bool isStack, Message fieldMessage)
		{
			// When isStack is false the right label is blanked, and it is still created if it did
			// not exist yet.
			setRightText(isStack ? TextUtil.Replace(fieldMessage.GetMessage(1003), stack.ToString()) : string.Empty);
		}

		public void setImageIcon(ICON_TYPE type)
		{
			if (uiIcon == null)
			{
				uiIcon = new UIWrapImage(uiCanvas);
				if (objectsCreatedFlag) addOptionalUIAndInstantiate(uiIcon);
			}
			// The type argument is not read, so every icon uses this same cell.
			uiIcon.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			uiIcon.setUVPixel(648, 720, 40, 24);
			uiIcon.setSize(24, 24);
			locateObjects();
		}

		/// <summary>
		/// Back to a plain enabled button: not pushed, not selected, back shown and white.
		/// </summary>
		public void resetParameter()
		{
			clearPushedFlag();
			selectedFlag = false;
			backColor = new Color(1f, 1f, 1f);
			setEnableControl(true);
			setEnabledBack(true);
			// The label's colour goes back to the constructor's default. The label text, the
			// anchor and the sound id are left unchanged.
			uiText.setColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			locateObjects();
		}

		public override void setSize(int _width, int _height)
		{
			base.setSize(_width, _height);
			// The back and the touch area always take the same size; the labels are only
			// repositioned.
			uiBack.setSize(_width, _height);
			uiButton.setSize(_width, _height);
			locateObjects();
		}

		private void locateObjects()
		{
			uiBack.setPosition(x, y);
			uiButton.setPosition(x, y);

			int textX = x;
			UIAnchor.POSX anchorX = UIAnchor.POSX.CENTER;
			if (textAnchor == MENUCOMMAND_TEXT_ANCHOR.LEFT)
			{
				// If getLeftX() is 200, a left-anchored label sits at 224, plus textOffsetX.
				textX = getLeftX() + TEXT_SIDE_MARGIN;
				anchorX = UIAnchor.POSX.LEFT;
			}
			else if (textAnchor == MENUCOMMAND_TEXT_ANCHOR.RIGHT)
			{
				textX = getRightX() - TEXT_SIDE_MARGIN;
				anchorX = UIAnchor.POSX.RIGHT;
			}
			uiText.setAnchor(anchorX, UIAnchor.POSY.CENTER);
			uiText.setPosition(textX + textOffsetX, y + textOffsetY);

			// The right label and the icon ignore textAnchor and the text offsets. The icon shares
			// the left margin with a left-anchored label.
			if (uiRightText != null)
			{
				uiRightText.setPosition(getRightX() - TEXT_SIDE_MARGIN, y);
			}
			if (uiIcon != null)
			{
				uiIcon.setPosition(getLeftX() + TEXT_SIDE_MARGIN, y);
			}
		}
	}
}
