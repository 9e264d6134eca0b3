/*
 * Builds and drives a modal popup window on a UI canvas. A static factory creates the window (on
 * the popup canvas by default) and sets its type, which decides which child controls are built. It
 * then adds buttons to the background object and marks the back-key button. createObjects
 * instantiates the children and setDefaultPosition/locateObjects stack them down from the top of
 * the background's free area. While instantiated or resumed, the window holds the UI manager's
 * exclusive control, and it releases it on suspend or destroy. Callers poll a result getter, which
 * returns NONE (-1) until a button or the back key fires.
 */
using UnityEngine;

namespace Briletro
{
	public class UIPopupWindow : UIControllable
	{
		public const int NONE = -1;
		public const int YES = 1;
		public const int NO = 0;
		/// <summary>
		/// OK has the same value as NO (0), so a tag result of 0 alone cannot tell the two apart.
		/// </summary>
		public const int OK = 0;
		public const int NO_RESULT = NONE;
		public const int RESULT_NONE = NONE;
		public const int RESULT_YES = YES;

		/// <summary>
		/// Mirrors the NONE/NO/YES integer constants, so a result int can be cast to this enum.
		/// </summary>
		public enum Result{
			NONE = -1,
			NO = 0,
			YES = 1,
		}

		// No/Yes windows put No at index 0 (left) and Yes at index 1 (right).
		public enum BUTTON_TYPE2{
			LEFT = 0,
			RIGHT = 1,
		}

		private const int BUTTON_INDEX_INPUT_NUMBER_MINUS = 0;
		private const int BUTTON_INDEX_INPUT_NUMBER_PLUS = 1;

		public enum POPUPWINDOW_TYPE{
			SIMPLE,
			SCROLLABLE_MESSAGE_AND_BUTTON,
			SCROLLABLE_EX,
			ONLINE_MESSAGE_AND_BUTTON,
			FULLSCREEN_AND_BUTTON,
			INPUT_TEXT,
			INPUT_NUMBER,
			TITLE_TERM,
		}

		public enum GAMEPAD_CONTROL_TYPE{
			MOVE_AND_DONE_BY_A,
			MOVE_AND_DONE_BY_A_AND_CANCEL_BY_B,
			NOMOVE_DONE_BY_A_AND_CANCEL_BY_B,
		}
		
		/// <summary>
		/// Owns the title, the buttons and the size; the window copies its width and height from it
		/// in the constructor, and most layout queries below forward to it.
		/// </summary>
		private UIPopupWindowBackground				uiPopupWindowBackground		= null;			

		private UIScrollableMessageWindowSimple		uiScrollableMessageWindow	= null;

		private UIScrollableMessageWindowEX 		uiScrollableEX 				= null;

		
		/// <summary>
		/// Created for the ONLINE, FULLSCREEN, INPUT_TEXT, INPUT_NUMBER and TITLE_TERM types;
		/// setText writes into it when it exists.
		/// </summary>
		private UIWrapText							uiTextContent 				= null;			
				
		/// <summary>
		/// Read only by createObjects; once the close button exists, setEnableCloseButton changes
		/// the button's control state instead of this flag.
		/// </summary>
		private bool								enableCloseButton			= false;
		
		private POPUPWINDOW_TYPE 					popupWindowType				= POPUPWINDOW_TYPE.SIMPLE;
		
		private UIMenuButton						uiCloseButton				= null;
		
		private UIInputTextArea 					uiInputText					= null;
		private UIInputNumber 						uiInputNumber 				= null;
		
		private bool								enableAlertBack				= false;
		private UIWrapImage							uiAlertBack					= null;

		/// <summary>
		/// Index of the button that the back key triggers; any negative value turns the back-key
		/// mapping off.
		/// </summary>
		private int									backKeyButtonIndex 			= -1;

		//--------------
		// ゲームパッドでのコントロールタイプを設定する
		// ゲームパッドを使用し無い場合はこの関数を使用しない
		[System.Diagnostics.Conditional("ENABLE_GAMEPAD")]
		public void setGamePadControlType(GAMEPAD_CONTROL_TYPE _type){
		}

		
		#region CREATE
		/// <summary>
		/// Has no access modifier, so it is private and windows are created only through the static
		/// factories. FADE is the default animation; the FULLSCREEN_AND_BUTTON type overrides it
		/// with NONE.
		/// </summary>
		UIPopupWindow(UICanvas _canvasManager)
			: base(_canvasManager)
		{
			setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE);
			
			uiPopupWindowBackground = new UIPopupWindowBackground(uiCanvas);
			setSize(uiPopupWindowBackground.getWidth(), uiPopupWindowBackground.getHeight());
		}

		public static UIPopupWindow createNewPopupWindow(POPUPWINDOW_TYPE _windowType){
			return createNewPopupWindow(getUICanvasForPopupWindow(), _windowType);
		}

		/// <summary>
		/// The type is set after construction because setPopupWindowType reads uiCanvas, width and
		/// the background's free area, which the constructor prepares.
		/// </summary>
		public static UIPopupWindow createNewPopupWindow(UICanvas _uiCanvas, POPUPWINDOW_TYPE _windowType){
			UIPopupWindow uiWindow = new UIPopupWindow(_uiCanvas);
			uiWindow.setPopupWindowType(_windowType);

			return uiWindow;
		}

		public static UICanvas getUICanvasForPopupWindow(){
			return UICanvasManager.getInstance().getCanvas(UICanvasManager.CANVAS_ID.POPUP);
		}
		#endregion

		#region SUB_CREATE
		

		/// <summary>
		/// No is added first, with tag NO (0). setBackKeyLastButton then runs while No is the only
		/// button, so getCommandMax() is 1 and the back key maps to index 0. Yes is added
		/// afterwards as index 1 with tag YES. Calling setBackKeyLastButton after adding Yes would
		/// map the back key to Yes instead.
		/// </summary>
		public static UIPopupWindow createNewPopupWindowWithForInputText(UICanvas uiCanvas, string title, string message, string noTitle, string yesTitle){
			UIPopupWindow uiWindow = new UIPopupWindow(uiCanvas);
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.INPUT_TEXT);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
			uiWindow.addCommandWithSE(noTitle, UIGlobal.BUTTON_NO_COLOR, NO, UIGlobal.SE_BUTTON_CANCEL);
			uiWindow.setBackKeyLastButton();
			uiWindow.addCommand(yesTitle, UIGlobal.BUTTON_YES_COLOR, YES);
			
			return uiWindow;
		}

		public static UIPopupWindow createNewPopupWindowWithForInputText(string title, string message, string noTitle, string yesTitle){
			return createNewPopupWindowWithForInputText(getUICanvasForPopupWindow(), title, message, noTitle, yesTitle);
		}
		

		/// <summary>
		/// Uses the same button order and back-key setup as the input-text factory, but leaves the
		/// dimmed alert background off.
		/// </summary>
		public static UIPopupWindow createNewPopupWindowForInputNumber(UICanvas uiCanvas, string title, string message, string noTitle, string yesTitle){
			UIPopupWindow uiWindow = new UIPopupWindow(uiCanvas);
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.INPUT_NUMBER);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
			uiWindow.addCommandWithSE(noTitle, UIGlobal.BUTTON_NO_COLOR, NO, UIGlobal.SE_BUTTON_CANCEL);
			uiWindow.setBackKeyLastButton();
			uiWindow.addCommand(yesTitle, UIGlobal.BUTTON_YES_COLOR, YES);

			return uiWindow;
		}

		/// <summary>
		/// Adds no buttons, so backKeyButtonIndex stays -1 and the caller must add commands before
		/// any result can appear.
		/// </summary>
		public static UIPopupWindow createNewPopupWindowWithTitle(string title, string message){
			UIPopupWindow uiWindow = new UIPopupWindow(getUICanvasForPopupWindow());
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
		
			return uiWindow;
		}

		/// <summary>
		/// Creates a single button without a tag, so the back key maps to index 0 and getResult
		/// returns 0 when the window is dismissed.
		/// </summary>
		public static UIPopupWindow createNewPopupWindowWithOK(UICanvas uiCanvas, string title, string message, string okTitle){
			UIPopupWindow uiWindow = new UIPopupWindow(uiCanvas);
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
			uiWindow.addCommandWithSE(okTitle, UIGlobal.BUTTON_YES_COLOR, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
			uiWindow.setBackKeyLastButton();

			return uiWindow;
		}
		
		public static UIPopupWindow createNewPopupWindowWithOK(string title, string message, string okTitle){
			return createNewPopupWindowWithOK(getUICanvasForPopupWindow(), title, message, okTitle);
		}


		public static UIPopupWindow createNewPopupWindowWithCancel(UICanvas uiCanvas, string title, string message, string cancelTitle){
			UIPopupWindow uiWindow = new UIPopupWindow(uiCanvas);
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
			// This two-argument overload plays SE_BUTTON_WINDOW_CLOSE, not the cancel sound used
			// by the No buttons elsewhere.
			uiWindow.addCommand(cancelTitle, UIGlobal.BUTTON_NO_COLOR);
			uiWindow.setBackKeyLastButton();
			
			return uiWindow;
		}

		public static UIPopupWindow createNewPopupWindowWithCancel(string title, string message, string cancelTitle){
			return createNewPopupWindowWithCancel(getUICanvasForPopupWindow(), title, message, cancelTitle);
		}

		/// <summary>
		/// Adds no tags, so getResult reports button indexes: No is index 0 and Yes is index 1.
		/// These equal the NO and YES constants. The back key maps to No.
		/// </summary>
		public static UIPopupWindow createNewPopupWindowWithNoYes(UICanvas uiCanvas, string title, string message, string noTitle, string yesTitle){
			UIPopupWindow uiWindow = new UIPopupWindow(uiCanvas);
			uiWindow.setPopupWindowType(POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON);
			uiWindow.setTitle(title);
			uiWindow.setText(message);
			uiWindow.addCommandWithSE(noTitle, UIGlobal.BUTTON_NO_COLOR, UIGlobal.SE_BUTTON_CANCEL);
			uiWindow.setBackKeyLastButton();
			uiWindow.addCommandWithSE(yesTitle, UIGlobal.BUTTON_YES_COLOR, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
			
			return uiWindow;
		}
		
		public static UIPopupWindow createNewPopupWindowWithNoYes(string title, string message, string noTitle, string yesTitle){
			return createNewPopupWindowWithNoYes(getUICanvasForPopupWindow(), title, message, noTitle, yesTitle);
		}
		#endregion

		public void setBackKeyButtonIndex(int index){
			backKeyButtonIndex = index;
		}

		/// <summary>
		/// Marks the most recently added button. With no buttons added yet, getCommandMax() - 1 is
		/// -1, which turns the back key off.
		/// </summary>
		public void setBackKeyLastButton(){
			setBackKeyButtonIndex(uiPopupWindowBackground.getCommandMax() -1);
		}
		
		/// <summary>
		/// Must run before createObjects, because createObjects instantiates only the child
		/// controls that are non-null at that point. The type is stored both here and on the
		/// background.
		/// </summary>
		private void setPopupWindowType(POPUPWINDOW_TYPE windowType){
			popupWindowType = windowType;
			uiPopupWindowBackground.windowType = windowType;
			
			switch(popupWindowType){
			case POPUPWINDOW_TYPE.SIMPLE:
				break;
			case POPUPWINDOW_TYPE.SCROLLABLE_MESSAGE_AND_BUTTON:
				uiScrollableMessageWindow = new UIScrollableMessageWindowSimple(uiCanvas);
				// Each scrollable area is sized to the background's free area.
				uiScrollableMessageWindow.setSize(getFreeAreaWidth(), getFreeAreaHeight());
				uiScrollableMessageWindow.setMessageWindowType(UIScrollableMessageWindowSimple.MESSAGE_WINDOW_TYPE.ON_POPUP_WINDOW);
				showBottomLine(true);
				break;
			case POPUPWINDOW_TYPE.SCROLLABLE_EX:
				uiScrollableEX = new UIScrollableMessageWindowEX(uiCanvas);
				uiScrollableEX.setMessageWindowType(UIScrollableMessageWindowEX.MESSAGE_WINDOW_TYPE.TRANSPARENT_BACKGROUND);
				uiScrollableEX.setSize(getFreeAreaWidth(), getFreeAreaHeight());
				showBottomLine(true);
				break;
			case POPUPWINDOW_TYPE.ONLINE_MESSAGE_AND_BUTTON:
				uiTextContent = new UIWrapText(uiCanvas);
				uiTextContent.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
				uiTextContent.setColor(UIPreset.GetNormalTextColor());
				showBottomLine(false);
				break;
			case POPUPWINDOW_TYPE.FULLSCREEN_AND_BUTTON:
				setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.NONE);
				uiTextContent = new UIWrapText(uiCanvas);
				uiTextContent.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
				uiTextContent.setColor(UIPreset.GetNormalTextColor());
				showBottomLine(false);
				uiPopupWindowBackground.setBackgroundAlpha(0.5f);
				uiPopupWindowBackground.setButtonOffsetPosition(0, -100);
				// Repositions immediately, so the centred full-screen placement is applied at
				// creation time.
				setDefaultPosition();
				break;
			case POPUPWINDOW_TYPE.INPUT_TEXT:
				uiTextContent = new UIWrapText(uiCanvas);
				uiTextContent.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
				uiTextContent.setColor(UIPreset.GetNormalTextColor());
				uiInputText = new UIInputTextArea(uiCanvas);
				// Leaves a 32-unit margin on each side of the window; the input height is fixed at
				// 40.
				uiInputText.setSize(width - 64, 40);
				uiInputText.setOpenKeyboardByTouch(true);
				showBottomLine(false);
				// createObjects turns this flag into a transparent full-screen image behind the
				// window.
				setEnableAlertBack(true);
				break;
			case POPUPWINDOW_TYPE.INPUT_NUMBER:
				uiTextContent = new UIWrapText(uiCanvas);
				uiTextContent.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
				uiTextContent.setColor(UIPreset.GetNormalTextColor());
				uiInputNumber = new UIInputNumber(uiCanvas, GlobalData.messageResource.commonMessage);
				uiInputNumber.setSize(width - 64, 40);
				uiInputNumber.setAutoOpenInputNumberButtons(true);
				showBottomLine(false);
				break;
			case POPUPWINDOW_TYPE.TITLE_TERM:
				uiScrollableMessageWindow = new UIScrollableMessageWindowSimple(uiCanvas);
				uiScrollableMessageWindow.setSize(getFreeAreaWidth(), getFreeAreaHeight());
				uiScrollableMessageWindow.setMessageWindowType(UIScrollableMessageWindowSimple.MESSAGE_WINDOW_TYPE.ON_POPUP_WINDOW);
				// Moves the buttons down by 80 to make room for the second text block, which
				// locateObjects places below the scroll area.
				uiPopupWindowBackground.setButtonOffsetPosition(0, -80);
				uiTextContent = new UIWrapText(uiCanvas);
				uiTextContent.setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.TOP);
				uiTextContent.setColor(UIPreset.GetNormalTextColor());
				break;
			default:
				break;
			}
		}

		public void showBottomLine(bool lineBottomShowFlag){
			uiPopupWindowBackground.setShowBottomLine(lineBottomShowFlag);
		}

		protected override void afterInstantiateOrResume(bool instantiate){
			// Every instantiate or resume takes the manager's exclusive control;
			// afterCalledSetSuspendOrSetDestroy below releases it again.
			base.afterInstantiateOrResume(instantiate);
			//排他制御を掛ける
			UIGlobal.uiManager.setExclusiveControl(this);
		}
		
		protected override void afterCalledSetSuspendOrSetDestroy(bool suspend){
			UIGlobal.uiManager.releaseExclusiveControl(this);
		}
		
		protected override bool IsControllable(){
			return true;
		}

		public void setTitle(string _title){
			uiPopupWindowBackground.setTitle(_title);
		}

		/// <summary>
		/// When both the scroll area and the text block exist, as in TITLE_TERM, both receive the
		/// same text; the two-argument overload below splits the text between them.
		/// </summary>
		public void setText(string _text){
			if(uiScrollableMessageWindow != null){
				uiScrollableMessageWindow.setTextArray(_text);
			}
			if(uiTextContent != null){
				uiTextContent.setText(_text);
			}
		}

		/// <summary>
		/// The first string goes to the scroll area and the second to the text block.
		/// </summary>
		public void setText(string _text, string _text2){
			if(uiScrollableMessageWindow != null){
				uiScrollableMessageWindow.setTextArray(_text);
			}
			if(uiTextContent != null){
				uiTextContent.setText(_text2);
			}
		}

		public UIScrollableMessageWindowEX getScrollableMessageAreaEX(){
			return uiScrollableEX;
		}

		/// <summary>
		/// Requires a type that builds the simple scroll area (SCROLLABLE_MESSAGE_AND_BUTTON or
		/// TITLE_TERM); for other types the field is null.
		/// </summary>
		public void setBufferLineMax(int maxLine){
			uiScrollableMessageWindow.setBufferLineMax(maxLine);
		}

		
		/// <summary>
		/// Passing false after createObjects only disables the existing button; it stays on screen.
		/// </summary>
		public void setEnableCloseButton(bool _flag){
			if(uiCloseButton != null){
				uiCloseButton.setEnableControl(_flag);
			}else{
				enableCloseButton = _flag;
			}
		}

		public void setEnableAlertBack(bool _flag){
			enableAlertBack = _flag;
		}

		/// <summary>
		/// Places the button inside the corner at x + width/2, y - height/2, inset by half its own
		/// size plus 12. Example: with x 0, width 600 and a 32-wide button, the X is 300 - 16 - 12
		/// = 272.
		/// </summary>
		private void setCloseButtonPosition(){
			uiCloseButton.setPosition(x + width/2 - uiCloseButton.getWidth()/2 - 12,
			                          y - height/2 + uiCloseButton.getHeight()/2 + 12);
		}

		public void addCommandWithSE(string _str, int seId){
			uiPopupWindowBackground.addCommandWithSE(_str, seId);
		}

		/// <summary>
		/// Overloads without a seId argument pass SE_BUTTON_WINDOW_CLOSE.
		/// </summary>
		public void addCommand(string _str){
			uiPopupWindowBackground.addCommandWithSE(_str, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
		}


		public void addCommandWithSE(string _str, Color color, int seId){
			uiPopupWindowBackground.addCommandWithSE(_str, color, seId);
		}

		public void addCommand(string _str, Color color){
			uiPopupWindowBackground.addCommandWithSE(_str, color, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
		}

		/// <summary>
		/// buttonTag is the value that the tag-based result getters below return for this button.
		/// </summary>
		public void addCommandWithSE(string _str, Color color, int buttonTag, int seId){
			uiPopupWindowBackground.addCommandWithSE(_str, color, buttonTag, seId);
		}

		/// <summary>
		/// Unlike the other overloads, this one forwards to the background's addCommand without a
		/// sound id, so the background decides the sound.
		/// </summary>
		public void addCommand(string _str, Color color, int buttonTag){
			uiPopupWindowBackground.addCommand(_str, color, buttonTag);
		}


		public void addCommandWithSE(string _str, int buttonTag, int seId){
			uiPopupWindowBackground.addCommandWithSE(_str, buttonTag, seId);
		}

		public void addCommand(string _str, int buttonTag){
			uiPopupWindowBackground.addCommandWithSE(_str, buttonTag, UIGlobal.SE_BUTTON_WINDOW_CLOSE);
		}

		public UIMenuButton getButton(int index){
			return uiPopupWindowBackground.getButton(index);
		}

		/// <summary>
		/// The alert background is instantiated before the window background. It starts as fully
		/// transparent black and uses FADE_HALF animation. The close button is built only if
		/// setEnableCloseButton(true) was called before this point.
		/// </summary>
		protected override void createObjects(){
			if(enableAlertBack){
				uiAlertBack = new UIWrapImage(uiCanvas);
				uiAlertBack.setOpenCloseAnimation(OPEN_CLOSE_ANIMATION.FADE_HALF);
				addOptionalUIAndInstantiate(uiAlertBack);
				uiAlertBack.setColor(new Color(0,0,0,0));
			}
			addOptionalUIAndInstantiate(uiPopupWindowBackground);

			if(uiScrollableMessageWindow != null){
				addOptionalUIAndInstantiate(uiScrollableMessageWindow);
			}

			if(uiScrollableEX != null){
				addOptionalUIAndInstantiate(uiScrollableEX);
			}
			
			if(uiTextContent != null){
				addOptionalUIAndInstantiate(uiTextContent);
			}
			
			if(enableCloseButton){
				uiCloseButton = new UIMenuButton(uiCanvas);
				uiCloseButton.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_ONLY);
				addOptionalUIAndInstantiate(uiCloseButton);
				uiCloseButton.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
				// Takes a 32x32 region at pixel 768,320 from the start resource image.
				uiCloseButton.setUVPixel(768, 320, 32, 32);
				uiCloseButton.setSize(32, 32);
			}

			if(uiInputText != null){
				addOptionalUIAndInstantiate(uiInputText);
			}

			if(uiInputNumber != null){
				addOptionalUIAndInstantiate(uiInputNumber);
			}

			// Lays out the newly instantiated children.
			setDefaultPosition();
		}

		/// <summary>
		/// Only the background receives scale. Children are stacked down from the free-area top:
		/// posY advances by each placed child's height.
		/// </summary>
		private void locateObjects(float scale){
			uiPopupWindowBackground.setPosition(x, y);
			uiPopupWindowBackground.locateObjects(scale);

			if(popupWindowType == POPUPWINDOW_TYPE.FULLSCREEN_AND_BUTTON){
				int leftMargin = (int) uiCanvas.getCoords().getLeftX();
				int rightMargin = (int) uiCanvas.getCoords().getRightX();
				int topMargin = (int) uiCanvas.getCoords().getTopY();
				int bottomMargin = (int) uiCanvas.getCoords().getBottomY();
				// The background fills the canvas minus its margins and is shifted to the centre
				// of the remaining area. Example: canvas width 1280 with left margin 40 and right
				// margin 0 gives width 1240 and an X shift of +20.
				int diffX = uiCanvas.getCoords().getWidth() - (leftMargin + rightMargin);
				int diffY = uiCanvas.getCoords().getHeight() - (topMargin + bottomMargin);
				uiPopupWindowBackground.setBackgroundtSize(diffX, diffY);
				uiPopupWindowBackground.setPosition(x + (leftMargin - rightMargin)/2, y - (bottomMargin - topMargin)/2);
			}
			
			if(popupWindowType == POPUPWINDOW_TYPE.TITLE_TERM){
				// TITLE_TERM uses a fixed 660x560 background with a 560-wide scroll area,
				// replacing the free-area width set at creation.
				uiPopupWindowBackground.setBackgroundtSize(660, 560);
				uiScrollableMessageWindow.setSize(560, getFreeAreaHeight());
			}
			int posY = getFreeAreaTopY();
			if(popupWindowType != POPUPWINDOW_TYPE.TITLE_TERM && uiTextContent != null){
				uiTextContent.setPosition(getLeftX() + 32 , posY);
				posY += uiTextContent.getHeight();
			}

			if(uiScrollableMessageWindow != null){
				// The position is the centre, so half the height is added to put the top edge at
				// posY.
				uiScrollableMessageWindow.setPosition(x, posY + uiScrollableMessageWindow.getHeight()/2);
				posY += uiScrollableMessageWindow.getHeight();
			}

			if(uiScrollableEX != null){
				uiScrollableEX.setPosition(x, posY + uiScrollableEX.getHeight()/2);
				posY += uiScrollableEX.getHeight();
			}
			if(popupWindowType == POPUPWINDOW_TYPE.TITLE_TERM && uiTextContent != null){
				// In TITLE_TERM the text block goes below the scroll area instead of above it, 190
				// lower and indented 64.
				uiTextContent.setPosition(getLeftX() + 64 , posY + 190);
			}
			// Input fields are centred on the window itself, independent of the stacked posY.
			int inputY = this.y;
			if(uiInputText != null){
				uiInputText.setPosition(x ,inputY);
			}

			if(uiInputNumber != null){
				uiInputNumber.setPosition(x, inputY);
			}
			
			// クローズボタンの配置を行う
			if(uiCloseButton != null){
				setCloseButtonPosition();
			}

			if(uiAlertBack != null){
				// Covers the whole screen, including any area beyond the safe region, so
				// everything behind the popup is dimmed.
				uiAlertBack.setSize(UIGlobal.uiScreen.getWidthPlus(), UIGlobal.uiScreen.getHeightPlus());
				uiAlertBack.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			}
		}

		protected override void updateNormal(){
			switch(popupWindowType){
			case POPUPWINDOW_TYPE.INPUT_NUMBER:
				break;

			case POPUPWINDOW_TYPE.INPUT_TEXT:
				break;
				
			default:
				break;
			}
		}

		/// <summary>
		/// A screen size change re-runs the whole placement and layout.
		/// </summary>
		public override void CalledChangedScreenSize(){
			setDefaultPosition();
		}

		public void setDefaultPosition(){
			if(popupWindowType == POPUPWINDOW_TYPE.FULLSCREEN_AND_BUTTON){
				setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());
			}else{
				int bottomMargin;
				
				// Non-full-screen windows are horizontally centred and hang above the screen
				// bottom. Example: in landscape with a window height of 400, Y = bottomY - 188 -
				// 200.
				if (UIGlobal.uiScreen.getLandScapeFlag()){
					bottomMargin = -188;
				}else{
					bottomMargin = -285;
				}
				
				setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getBottomY() + bottomMargin - getHeight()/2);
			}

			locateObjects(1);
		}


		//事前に取得
		public bool getCloseButtonPushedFlag(){
			bool resultFlag = false;
			if(uiCloseButton.getPushedFlag()){
				resultFlag = true;
			}else if(!uiCloseButton.getSuspendFlag() && uiCloseButton.getEnableControl() && KeyConfig.ActionBackDown()){
				resultFlag = true;
			}
			return resultFlag;
		}

		/// <summary>
		/// Returns a button index, not a tag. The result is NONE during open or close animation
		/// (mode not NORMAL). The back key is checked first, then the background's clicked button.
		/// With lockFlag true, an exclusive-control lock suppresses the back key. Example: in a
		/// No/Yes window, pressing the back key yields 0.
		/// </summary>
		private int getCommandResultIndex(bool lockFlag){
			int result = NONE;

			if(mode != MODE.NORMAL){
				return result;
			}

			if(backKeyButtonIndex >= 0){
				if(lockFlag){
					lockFlag = getLockFlagByExclusiveControl();
				}
				if(!uiPopupWindowBackground.getButton(backKeyButtonIndex).getSuspendFlag() 
				   && uiPopupWindowBackground.getButton(backKeyButtonIndex).getEnableControl()
				   && !lockFlag
				   && KeyConfig.ActionBackDown()){
					result = backKeyButtonIndex;
				}
			}

			if(result == NONE){
				result = uiPopupWindowBackground.getCommandResult();
			}

			return result;
		}

		private int getCommandResultIndex(){
			return getCommandResultIndex(false);
		}

		public int getResult(){
			int result = getCommandResultIndex();
			return result;
		}

		/// <summary>
		/// Converts the index into the tag given when the button was added; NONE passes through
		/// unchanged.
		/// </summary>
		public int getFullScreenAndButtonResult(){
			int result = getCommandResultIndex();
			if(result != NONE){
				result = getButton(result).buttonTag;
			}
			return result;
		}

		/// <summary>
		/// The only getter that passes lockFlag true, so the back key is ignored while another
		/// control holds the lock.
		/// </summary>
		public int getInputTextResult(){
			int result = getCommandResultIndex(true);
			if(result != NONE){
				result = getButton(result).buttonTag;
			}
			return result;
		}

		public int getInputNumberResult(){
			int result = getCommandResultIndex();

			if(result != NONE){
				result = getButton(result).buttonTag;
			}

			return result;
		}
		
		/// <summary>
		/// Requires the INPUT_NUMBER type; otherwise uiInputNumber is null.
		/// </summary>
		public int getInputedNumber(){
			return uiInputNumber.getResultNumber();
		}
		
		public void setInputedNumber(int _inputedNumber){
			uiInputNumber.setDefaultNumber(_inputedNumber);
		}
		
		public void setInputedNumberLimit(int _min, int _max){
			uiInputNumber.setLimitNumber(_min, _max);
		}

		
		public UIInputNumber getUIInputNumber(){
			return uiInputNumber;
		}
		
		public UIInputTextArea getUIInputText(){
			return uiInputText;
		}

		public void setColumnMax(int column){
			uiPopupWindowBackground.setColumnMax(column);
		}

		public void setBottomCancel(bool bottom){
			uiPopupWindowBackground.bottomCancel = bottom;
		}
		public int getFreeAreaWidth(){
			return uiPopupWindowBackground.getFreeAreaWidth();
		}

		public int getFreeAreaHeight(){
			return uiPopupWindowBackground.getFreeAreaHeight();
		}

		public int getFreeAreaLeftX(){
			return uiPopupWindowBackground.getFreeAreaLeftX();
		}

		/// <summary>
		/// Returns the background's own X, which locateObjects sets to this window's X, or to the
		/// margin-adjusted X in full-screen mode.
		/// </summary>
		public int getFreeAreaCenterX(){
			return uiPopupWindowBackground.getX();
		}

		public int getFreeAreaTopY(){
			return uiPopupWindowBackground.getFreeAreaTopY();
		}

		public int getFreeAreaCenterY(){
			return uiPopupWindowBackground.getFreeAreaCenterY();
		}

		/// <summary>
		/// The number of buttons added so far; setBackKeyLastButton subtracts one from it.
		/// </summary>
		public int getCommandMax(){
			return uiPopupWindowBackground.getCommandMax();
		}
	}				
}
