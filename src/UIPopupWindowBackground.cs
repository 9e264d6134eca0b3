/*
 * Draws a popup frame with its choice buttons: a nine-patch backing, a centred title between two
 * ornaments, an optional rule under the content area, an optional corner close button and up to
 * eight command buttons in one or more columns. The addCommand overloads queue commands into
 * parallel arrays, and createObjects turns each queued entry into a button, so commands are added
 * before the window is instantiated. locateObjects recomputes every child position. It runs after
 * moves, resizes and resume, and one update after a title change. Callers poll getCommandResult
 * and getCloseButtonPushedFlag for input.
 */
using System;
using UnityEngine;

namespace Briletro
{
	public class UIPopupWindowBackground : UIControllable
	{
		public enum BUTTON_LOCATE_TYPE
		{
			BOTTOM,
			CENTER
		}
		private const int DEFAULT_WINDOW_WIDTH = 688;
		private const int DEFAULT_WINDOE_HEIGHT = 352;
		public const int DEFAULT_BUTTON_WIDTH = 304;
		public const int DEFAULT_BUTTON_HEIGHT = 56;
		public const int DEFAULT_LINE_HEIGHT = 80;
		/// <summary>
		/// Content-area geometry in pixels: a region 624 wide that starts 48 below the window top.
		/// The getFreeArea methods return these numbers as literals.
		/// </summary>
		public const int FREE_AREA_X = 0;
		public const int FREE_AREA_Y = 48;
		public const int FREE_AREA_WIDTH = 624;
		public const int FREE_AREA_HEIGHT = 216;
		private const int TITLE_AREA_HEIGHT = 40;
		/// <summary>
		/// Capacity of the five command arrays. Adding a ninth command indexes past their end and
		/// throws IndexOutOfRangeException.
		/// </summary>
		private const int BUTTON_MAX = 8;
		private int buttonWidth;
		private int buttonHeight;
		private UIMenuBack uiMenuBack;
		private UIWrapText uiTitleText;
		private UIWrapImage[] uiImageTitleSide = new UIWrapImage[2];
		/// <summary>
		/// Number of queued commands, which is also the next free slot in the command arrays.
		/// </summary>
		private int commandMax;
		/// <summary>
		/// Configured column limit. The count actually used comes from getColumnMax.
		/// </summary>
		private int columnMax = 2;
		public UIPopupWindow.POPUPWINDOW_TYPE windowType;
		private UIMenuButton[] commandButtons = new UIMenuButton[8];
		private string[] commandStr = new string[8];
		private int[] commandTag = new int[8];
		private Color[] commandColor = new Color[8];
		private int[] commandSEId = new int[8];
		/// <summary>
		/// Starts as BOTTOM, the enum's first value. setColumnMax overwrites it.
		/// </summary>
		private UIPopupWindowBackground.BUTTON_LOCATE_TYPE buttonLocateType;
		/// <summary>
		/// Set by setTitle and cleared by updateNormal, which shows the ornaments and lays out
		/// again one update later.
		/// </summary>
		private bool needLocateObjectsForTextSideObjectsFlag;
		private UIWrapImage uiImageMessageAreaLineBottom;
		private Vector2 buttonOffsetPosition;
		private UIMenuButton uiCloseButton;
		/// <summary>
		/// When set, the last command is placed as a centred button below the others (see
		/// getButtonPosX and getButtonPosY).
		/// </summary>
		public bool bottomCancel;
		/// <summary>
		/// Children are created here but instantiated only in createObjects. The title and
		/// ornaments start suspended and resume independently, so an untitled window shows neither.
		/// Ornament 0 is flipped horizontally to mirror ornament 1. Command colors default to
		/// white, while tags and sound ids stay 0 until set.
		/// </summary>
		public UIPopupWindowBackground(UICanvas _canvasManager) : base(_canvasManager)
		{
			this.buttonWidth = 304;
			this.buttonHeight = 56;
			this.setSize(688, 352);
			this.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.FADE);
			this.uiMenuBack = new UIMenuBack(this.uiCanvas);
			this.uiMenuBack.setSize(this.width, this.height);
			this.uiMenuBack.setPosition(this.x, this.y);
			this.uiTitleText = new UIWrapText(this.uiCanvas);
			this.uiTitleText.setAnchor(UIAnchor.POSX.CENTER, UIAnchor.POSY.TOP);
			this.uiTitleText.setColor(new Color32(255, 255, 255, 255));
			this.uiTitleText.setIndependentResumeFlag(true);
			this.uiTitleText.setSuspendImmediately();
			for (int i = 0; i < this.uiImageTitleSide.Length; i++)
			{
				this.uiImageTitleSide[i] = new UIWrapImage(this.uiCanvas);
				this.uiImageTitleSide[i].setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
				this.uiImageTitleSide[i].setUVPixel(648, 720, 40, 24);
				this.uiImageTitleSide[i].setSize(40, 24);
				this.uiImageTitleSide[i].setIndependentResumeFlag(true);
				this.uiImageTitleSide[i].setSuspendImmediately();
			}
			this.uiImageTitleSide[0].setFlip(true, false);
			for (int j = 0; j < this.commandColor.Length; j++)
			{
				this.commandColor[j] = new Color(1f, 1f, 1f);
			}
		}
		/// <summary>
		/// Resizes the window and its backing together, then lays out again so the title, buttons
		/// and close button follow the new edges.
		/// </summary>
		public void setBackgroundtSize(int _width, int _height)
		{
			this.setSize(_width, _height);
			this.uiMenuBack.setSize(_width, _height);
			this.locateObjects(1f);
		}
		/// <summary>
		/// Besides setting the backing alpha, this switches the open/close animation from the
		/// constructor's FADE to NONE.
		/// </summary>
		public void setBackgroundAlpha(float alpha)
		{
			this.uiMenuBack.setAlphaColor(alpha);
			this.setOpenCloseAnimation(UIBase.OPEN_CLOSE_ANIMATION.NONE);
		}
		public void setButtonPositionType(UIPopupWindowBackground.BUTTON_LOCATE_TYPE _buttonLocateType)
		{
			this.buttonLocateType = _buttonLocateType;
		}
		/// <summary>
		/// Creates the rule only when passed true; false leaves an existing rule in place. The rule
		/// is instantiated in createObjects, so call this first.
		/// </summary>
		public void setShowBottomLine(bool lineBottomShowFlag)
		{
			if (lineBottomShowFlag)
			{
				this.uiImageMessageAreaLineBottom = new UIWrapImage(this.uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
				this.uiImageMessageAreaLineBottom.setUVPixel(560, 496, 24, 8);
				this.uiImageMessageAreaLineBottom.setNinePatchBorder(8f, 0f, 8f, 0f);
				this.uiImageMessageAreaLineBottom.setSize(624, 8);
				this.uiImageMessageAreaLineBottom.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
			}
		}
		protected override bool IsControllable()
		{
			return true;
		}
		/// <summary>
		/// Layout is deferred: the flag makes updateNormal resume the side ornaments and place them
		/// around the new text on the next update.
		/// </summary>
		public void setTitle(string _title)
		{
			this.uiTitleText.setText(_title);
			this.uiTitleText.resume();
			this.needLocateObjectsForTextSideObjectsFlag = true;
		}
		/// <summary>
		/// Resumes the title only if text was set, then lays out all children.
		/// </summary>
		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			if (this.uiTitleText.getText() != null)
			{
				this.uiTitleText.resume();
			}
			this.locateObjects(1f);
		}
		/// <summary>
		/// Passing true builds a new 32x32 image button on each call, with sound id 1001;
		/// createObjects adds it to the window. Passing false suspends the current button and drops
		/// the reference.
		/// </summary>
		public void setEnableCloseButton(bool _flag)
		{
			if (_flag)
			{
				this.uiCloseButton = new UIMenuButton(this.uiCanvas);
				this.uiCloseButton.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_ONLY);
				this.uiCloseButton.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));
				this.uiCloseButton.setUVPixel(768, 320, 32, 32);
				this.uiCloseButton.setSize(32, 32);
				this.uiCloseButton.setPushedSEId(1001);
				this.setCloseButtonPosition();
			}
			else if (this.uiCloseButton != null)
			{
				this.uiCloseButton.setSuspend();
				this.uiCloseButton = null;
			}
		}
		/// <summary>
		/// Top-right corner, inset 12 px. For a 688x352 window at (0,0) with the 32 px button, x =
		/// 344 - 16 - 12 = 316 and y = -176 + 16 + 12 = -148.
		/// </summary>
		private void setCloseButtonPosition()
		{
			this.uiCloseButton.setPosition(this.x + this.width / 2 - this.uiCloseButton.getWidth() / 2 - 12, this.y - this.height / 2 + this.uiCloseButton.getHeight() / 2 + 12);
		}
		/// <summary>
		/// Each queued command becomes one button carrying its text, tag, back color and sound id
		/// from the matching array slot.
		/// </summary>
		protected override void createObjects()
		{
			UnityEngine.Object resource = UIResource.getResource(UIPreset.GetCommonTexture());
			this.addOptionalUIAndInstantiate(this.uiMenuBack);
			this.uiMenuBack.setImage(resource);
			this.uiMenuBack.setUVPixel(512, 400, 72, 96);
			this.uiMenuBack.setNinePatchBorder(32f, 48f, 32f, 48f);
			this.addOptionalUIAndInstantiate(this.uiTitleText);
			this.addOptionalUIAndInstantiate(this.uiImageTitleSide[0]);
			this.addOptionalUIAndInstantiate(this.uiImageTitleSide[1]);
			if (this.uiImageMessageAreaLineBottom != null)
			{
				this.addOptionalUIAndInstantiate(this.uiImageMessageAreaLineBottom);
			}
			for (int i = 0; i < this.commandMax; i++)
			{
				UIMenuButton uIMenuButton = new UIMenuButton(this.uiCanvas);
				this.addOptionalUIAndInstantiate(uIMenuButton);
				uIMenuButton.setDefaultImage();
				uIMenuButton.setSize(this.buttonWidth, this.buttonHeight);
				uIMenuButton.setText(this.commandStr[i]);
				uIMenuButton.buttonTag = this.commandTag[i];
				uIMenuButton.setBackColor(this.commandColor[i]);
				uIMenuButton.setPushedSEId(this.commandSEId[i]);
				this.commandButtons[i] = uIMenuButton;
			}
			if (this.uiCloseButton != null)
			{
				this.addOptionalUIAndInstantiate(this.uiCloseButton);
			}
		}
		/// <summary>
		/// Moving the window moves every child through locateObjects.
		/// </summary>
		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			this.locateObjects(1f);
		}
		/// <summary>
		/// scale multiplies only the distances from the centre to the title row and to the bottom
		/// button row. The 80 px row pitch and 320 px column pitch are not scaled.
		/// </summary>
		public void locateObjects(float scale)
		{
			this.uiMenuBack.setPosition(this.x, this.y);
			// The title's top anchor sits 16 px inside the top edge: with height 352 and y 0 it
			// lands at -160.
			int num = this.y - (int)((this.height / 2 - 16) * scale);
			// The title and ornaments are positioned only while the title is shown.
			if (!this.uiTitleText.getSuspendedFlagWithOutClosing())
			{
				this.uiTitleText.setPosition(this.x, num);
				int textWidth = this.uiTitleText.getTextWidth();
				// Ornaments sit just outside half the text width on each side, 16 px below the
				// title's top anchor.
				this.uiImageTitleSide[0].setPosition(this.x - textWidth / 2 - this.uiImageTitleSide[0].getWidth() / 2, num + 16);
				this.uiImageTitleSide[1].setPosition(this.x + textWidth / 2 + this.uiImageTitleSide[1].getWidth() / 2, num + 16);
				num += (int)(this.uiTitleText.getHeight() * scale) * 2;
			}
			if (this.uiImageMessageAreaLineBottom != null)
			{
				// The rule's top edge sits at the bottom of the free area (top + 48 + 216).
				num = this.getTopY() + 48 + 216;
				this.uiImageMessageAreaLineBottom.setPosition(this.x, num + this.uiImageMessageAreaLineBottom.getHeight() / 2);
			}
			for (int i = 0; i < this.commandMax; i++)
			{
				// Grid position plus the caller's offset, truncated to int.
				int num2 = this.getButtonPosX(i, scale) + (int)this.buttonOffsetPosition.x;
				int num3 = this.getButtonPosY(i, scale) + (int)this.buttonOffsetPosition.y;
				this.commandButtons[i].setPosition(num2, num3);
			}
			if (this.uiCloseButton != null)
			{
				this.setCloseButtonPosition();
			}
		}
		/// <summary>
		/// Performs the layout deferred by setTitle, once after one or more setTitle calls.
		/// </summary>
		protected override void updateNormal()
		{
			if (this.needLocateObjectsForTextSideObjectsFlag)
			{
				this.needLocateObjectsForTextSideObjectsFlag = false;
				this.uiImageTitleSide[0].resume();
				this.uiImageTitleSide[1].resume();
				this.locateObjects(1f);
			}
		}
		/// <summary>
		/// Returns a centre Y that puts the window's bottom edge a fixed distance from the screen
		/// bottom; that distance differs between landscape and portrait.
		/// </summary>
		public int getDefaultY()
		{
			int num;
			if (UIGlobal.uiScreen.getLandScapeFlag())
			{
				num = -188;
			}
			else
			{
				num = -285;
			}
			return UIGlobal.uiScreen.getBottomY() + num - this.getHeight() / 2;
		}
		public bool getCloseButtonPushedFlag()
		{
			bool result = false;
			if (this.uiCloseButton != null && this.uiCloseButton.getPushedFlag())
			{
				result = true;
			}
			return result;
		}
		public int getTitleAreaHeight()
		{
			return 40;
		}
		/// <summary>
		/// Each add writes slot commandMax and then advances it. The slot's color and tag keep
		/// whatever they held, which is white and 0 on a new window.
		/// </summary>
		public void addCommandWithSE(string _str, int seId)
		{
			this.commandStr[this.commandMax] = _str;
			this.commandSEId[this.commandMax] = seId;
			this.commandMax++;
		}
		public void addCommand(string _str)
		{
			this.commandStr[this.commandMax] = _str;
			this.commandMax++;
		}
		/// <summary>
		/// The overloads below call addCommand first, so commandMax - 1 is the slot just filled.
		/// </summary>
		public void addCommand(string _str, Color color)
		{
			this.addCommand(_str);
			this.commandColor[this.commandMax - 1] = color;
		}
		public void addCommandWithSE(string _str, Color color, int seId)
		{
			this.addCommand(_str);
			this.commandColor[this.commandMax - 1] = color;
			this.commandSEId[this.commandMax - 1] = seId;
		}
		public void addCommandWithSE(string _str, Color color, int buttonTag, int seId)
		{
			this.addCommand(_str);
			this.commandColor[this.commandMax - 1] = color;
			this.commandTag[this.commandMax - 1] = buttonTag;
			this.commandSEId[this.commandMax - 1] = seId;
		}
		/// <summary>
		/// Same as the tagged, colored overload, with sound id 1004.
		/// </summary>
		public void addCommand(string _str, Color color, int buttonTag)
		{
			this.addCommandWithSE(_str, color, buttonTag, 1004);
		}
		public void addCommandWithSE(string _str, int buttonTag, int seId)
		{
			this.addCommand(_str);
			this.commandTag[this.commandMax - 1] = buttonTag;
			this.commandSEId[this.commandMax - 1] = seId;
		}
		public void addCommand(string _str, int buttonTag)
		{
			this.addCommand(_str);
			this.commandTag[this.commandMax - 1] = buttonTag;
		}
		/// <summary>
		/// Valid only after createObjects. Entries at or beyond commandMax stay null.
		/// </summary>
		public UIMenuButton getButton(int index)
		{
			return this.commandButtons[index];
		}
		public int getCommandMax()
		{
			return this.commandMax;
		}
		/// <summary>
		/// Also picks the layout type: one column centres the buttons, more columns place them in
		/// rows at the bottom. A later setButtonPositionType overrides this choice.
		/// </summary>
		public void setColumnMax(int _columnMax)
		{
			this.columnMax = _columnMax;
			if (_columnMax == 1)
			{
				this.buttonLocateType = UIPopupWindowBackground.BUTTON_LOCATE_TYPE.CENTER;
			}
			else
			{
				this.buttonLocateType = UIPopupWindowBackground.BUTTON_LOCATE_TYPE.BOTTOM;
			}
		}
		/// <summary>
		/// Two-column example: slot i goes to x - 160 + (i % 2) * 320, so slot 0 goes to x-160,
		/// slot 1 to x+160 and slot 2 to x-160. The button is centred at x in three cases: with
		/// bottomCancel it is the last button, with bottomCancel there are at most two commands, or
		/// only one column is used.
		/// </summary>
		private int getButtonPosX(int buttonNum, float scale)
		{
			int num = this.getColumnMax();
			if (this.bottomCancel && this.commandMax <= 2)
			{
				return this.x;
			}
			if (num <= 1)
			{
				return this.x;
			}
			int num2 = buttonNum % num * 320;
			num2 -= 160;
			if (this.bottomCancel && buttonNum + 1 == this.commandMax)
			{
				num2 = 0;
			}
			return this.x + num2;
		}
		/// <summary>
		/// Rows stack upward from a base row 24 px above the bottom edge, 80 px apart, and num is
		/// the row count used to lift the first row. Example: height 352, y 0 and 56 px buttons
		/// give base 176-24-28 = 124. With four commands in two columns, num = 3/2+1 = 2, so
		/// buttons 0 and 1 land at 44 and buttons 2 and 3 at 124.
		/// </summary>
		private int getButtonPosY(int buttonNum, float scale)
		{
			int num;
			if (this.buttonLocateType == UIPopupWindowBackground.BUTTON_LOCATE_TYPE.CENTER)
			{
				// CENTER with up to three commands puts one button per row.
				if (this.commandMax <= 3)
				{
					num = this.commandMax;
				}
				else
				{
					num = (this.commandMax - 1) / this.columnMax + 1;
				}
			}
			else if (!this.bottomCancel)
			{
				num = (this.commandMax - 1) / this.columnMax + 1;
			}
			else
			{
				// With bottomCancel the row count is fixed at 3, whatever commandMax is.
				num = 3;
			}
			int num2;
			num2 = this.y + (int)((this.height / 2 - 24 - this.commandButtons[buttonNum].getHeight() / 2) * scale);
			// The row index divides by getColumnMax, while num above divides by the configured
			// columnMax.
			num2 += buttonNum / this.getColumnMax() * 80;
			num2 -= (num - 1) * 80;
			// TITLE_TERM windows push buttons from index 2 onward down by one extra row.
			if (this.windowType == UIPopupWindow.POPUPWINDOW_TYPE.TITLE_TERM && buttonNum >= 2)
			{
				num2 += 80;
			}
			if (this.bottomCancel)
			{
				// The cancel button returns to the base row, since +160 and -(3-1)*80 cancel out.
				// Every other button moves up a further 40 px.
				if (buttonNum + 1 == this.commandMax)
				{
					num2 = this.y + (int)((this.height / 2 - 24 - this.commandButtons[buttonNum].getHeight() / 2) * scale);
					num2 += 160;
					num2 -= (num - 1) * 80;
				}
				else
				{
					num2 -= 40;
				}
			}
			return num2;
		}
		public void setEnableCommand(int index, bool enable)
		{
			this.commandButtons[index].setEnableControl(enable);
		}
		/// <summary>
		/// Scans in slot order and returns the first pushed index, or -1 when none is pushed.
		/// </summary>
		public int getCommandResult()
		{
			int result = -1;
			for (int i = 0; i < this.commandMax; i++)
			{
				if (this.commandButtons[i].getPushedFlag())
				{
					result = i;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Rows needed for commandMax buttons, rounded up: 5 commands in 2 columns gives 3.
		/// </summary>
		private int getLineMax()
		{
			int num = this.getColumnMax();
			int num2 = this.commandMax / num;
			int num3 = this.commandMax % num;
			if (num3 != 0)
			{
				num2++;
			}
			return num2;
		}
		/// <summary>
		/// Column count used for layout: 1 for CENTER with three or fewer commands, otherwise
		/// commandMax capped at columnMax. So one command with columnMax 2 still uses one column.
		/// </summary>
		private int getColumnMax()
		{
			if (this.buttonLocateType == UIPopupWindowBackground.BUTTON_LOCATE_TYPE.CENTER && this.commandMax <= 3)
			{
				return 1;
			}
			int num = this.commandMax;
			if (num > this.columnMax)
			{
				num = this.columnMax;
			}
			return num;
		}
		public int getFreeAreaWidth()
		{
			return 624;
		}
		/// <summary>
		/// TITLE_TERM shrinks the content area to 100 px.
		/// </summary>
		public int getFreeAreaHeight()
		{
			if (this.windowType == UIPopupWindow.POPUPWINDOW_TYPE.TITLE_TERM)
			{
				return 100;
			}
			return 216;
		}
		/// <summary>
		/// Half of the 624 px free width, measured left of centre.
		/// </summary>
		public int getFreeAreaLeftX()
		{
			return this.getX() - 312;
		}
		public int getFreeAreaCenterX()
		{
			return this.getX();
		}
		public int getFreeAreaTopY()
		{
			return this.getTopY() + 48;
		}
		/// <summary>
		/// For the default 216 px area, the centre is 48 + 108 = 156 px below the top.
		/// </summary>
		public int getFreeAreaCenterY()
		{
			return this.getFreeAreaTopY() + this.getFreeAreaHeight() / 2;
		}
		/// <summary>
		/// Takes effect at the next locateObjects call.
		/// </summary>
		public void setButtonOffsetPosition(float x, float y)
		{
			this.buttonOffsetPosition = new Vector2(x, y);
		}
	}
}
