/*
 * Shows a clamped integer in a text area and lets the user edit it through a numeric keypad that
 * exists only while open. Pressing the text area, when auto-open is on, creates a
 * UIInputNumberButtons child. Each frame updateNormal then copies the keypad's number into
 * currentNumber, clamps it to limitMin..limitMax and redraws it, and drops the keypad once its
 * Enter result arrives. Going past limitMax resets the keypad to the maximum and raises an OK
 * popup, which is kept and reused. The limits, the zero-fill width and the Auto option are read
 * only when used, so set them before the value or keypad they should affect.
 */
using UnityEngine;

namespace Briletro
{
	public class UIInputNumber : UIControllable
	{
		private const int WIDTH = 528;
		private const int HEIGHT = 56;
		private const int PLUSMINUS_BUTTON_WIDTH = 96;
		private const int PLUSMINUS_BUTTON_HEIGHT = 56;

		private const int SPACE_BUTTON_AND_INPUTAREA = 16;

		/// <summary>
		/// The over-limit popup is created once by createPopupOK and then reused. It is destroyed
		/// when this control is suspended or destroyed.
		/// </summary>
		UIPopupWindow alert;

		UIInputTextArea uiInputTextArea;

		UIInputNumberButtons uiNumberButtons;

		int numberButtonsPositionX = 0;
		int numberButtonsPositionY = 0;
		/// <summary>
		/// While false, setPosition places the keypad 64 units below this control instead of at
		/// numberButtonsPositionX/Y.
		/// </summary>
		bool	numbersButtonPositionSetFlag = false;

		UIWrapText uiTextLeft;
		UIWrapText uiTextRight;

		int currentNumber;

		int limitMin = 0;
		int limitMax = 9999;

		int fillDigit = 0;

		bool autoOpenINputNumberButtonsFlag = true;

		bool isEnableAutoInput = false;

		Message commonMessage;

		//-------------------------------------

		public UIInputNumber(UICanvas _uiCanvas, Message commonMessage) : base(_uiCanvas) 
		{
			width = WIDTH;
			height = HEIGHT;
			this.commonMessage = commonMessage;


			uiInputTextArea = new UIInputTextArea(uiCanvas);
			// Leaves room for the side labels: with WIDTH 528 the text area is 528-64-160 = 304
			// wide.
			uiInputTextArea.setSize(width-64-160,48);


			uiTextLeft =  new UIWrapText(uiCanvas);
			uiTextLeft.setColor(UIGlobal.TEXT_COLOR_POPUPWINDOW);
			uiTextRight =  new UIWrapText(uiCanvas);
			uiTextRight.setColor(UIGlobal.TEXT_COLOR_POPUPWINDOW);
	
			setDefaultNumber(0);
		}


		// 各パーツの読み込み//
		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiInputTextArea);

			addOptionalUIAndInstantiate(uiTextLeft);
			addOptionalUIAndInstantiate(uiTextRight);
		}

		protected override void destroyObjects()
		{
			if(alert != null){
				alert.setDestroyImmediately();
				alert = null;
			}
		}

		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			// The text area creates its active mark suspended, so the mark must be resumed here
			// again whenever the keypad is still open.
			if(uiNumberButtons != null){
				uiInputTextArea.showActiveMark();
			}
		}

		protected override void afterCalledSetSuspendOrSetDestroy(bool suspend)
		{
			base.afterCalledSetSuspendOrSetDestroy(suspend);
			if( suspend == true && alert != null )
			{
				alert.setDestroyImmediately();
				alert = null;
			}
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			uiInputTextArea.setPosition(x, y);

			if(uiNumberButtons != null){
				if(numbersButtonPositionSetFlag == true){
					uiNumberButtons.setPosition(numberButtonsPositionX, numberButtonsPositionY);
				}else{
					uiNumberButtons.setPosition(x, y+64);
				}
			}

			uiTextLeft.setPosition(getLeftX()+64, y);
			uiTextRight.setPosition(getRightX()-64, y);
		}
		// 各パーツの読み込み//終わり //

		// update//
		protected override void updateNormal()
		{
			//alert//
			if(alert != null){
				// A suspended alert has already been answered. While it is visible, any result
				// other than -1 means OK was pressed, so the alert is hidden but kept for reuse.
				if( alert.getSuspendFlag() == true )
				{
				}else{
					int result = alert.getResult();
					if(result != -1){
						alert.setSuspendImmediately();
					}
				}
			}


			if(uiNumberButtons != null){
				if( uiNumberButtons.getPushedFlagForMax() == true )
				{
					uiNumberButtons.setCurrentNumber(limitMax);
				}
				if( uiNumberButtons.getPushedFlagForAuto() == true )
				{
					// Random.Range with int arguments excludes its upper bound, so limitMax+1
					// makes limitMax itself reachable.
					uiNumberButtons.setCurrentNumber(UnityEngine.Random.Range(limitMin, limitMax+1));
				}

				// While the keypad is open its number is what counts, and it is clamped and
				// redrawn every frame. With limits 10..500, typing 5, 0, 0, 0 shows 10 (the keypad
				// still holds 5), then 50, then 500. The last 0 makes 5000, which is reset to 500
				// with a popup.
				currentNumber = uiNumberButtons.getCurrentNumber();
				checkLimit();
				setNumber(currentNumber);
				if(uiNumberButtons.getResult() != -1){
					hideInputNumberButtons();
				}
			}else{
				if(autoOpenINputNumberButtonsFlag == true){
					//スペースボタン//
					if(uiInputTextArea.getPushedFlag() == true){
						showInputNumberButtons();
					}
				}
				//スペースボタン//おわり
			}
		}
		// update//終わり

		// その他のファンクション//
		public void showInputNumberButtons()
		{
			if(uiNumberButtons == null){
				// Opening the keypad always starts from 0 and discards the previous value. The
				// limit check runs on the next update.
				currentNumber = 0;
				setNumber(currentNumber);

				uiNumberButtons = new UIInputNumberButtons(uiCanvas, commonMessage);
				uiNumberButtons.setCurrentNumber(currentNumber);
				setPosition(x, y);
				// Must follow construction, because the Auto key starts disabled and only this
				// call enables and labels it.
				uiNumberButtons.setEnableControlForAuto(isEnableAutoInput, commonMessage);
				addOptionalUIAndInstantiate(uiNumberButtons);


				uiInputTextArea.showActiveMark();
			}
		}
		public void	hideInputNumberButtons()
		{
			if(uiNumberButtons != null){
				uiNumberButtons.setDestroy();
				uiNumberButtons = null;
			}
			uiInputTextArea.hideActiveMark();
		}

		public	bool	isShowingInputNumberButtons()
		{
			if( uiNumberButtons != null)
			{
				return true;
			}
			return false;
		}

		public	void	setLimitNumber(int _limitMin, int _limitMax)
		{
			limitMin	= _limitMin;
			// Does not re-clamp currentNumber, so call it before setDefaultNumber for the default
			// to be checked against the new range.
			limitMax	= _limitMax;
		}

		private	void	setNumber(int _num)
		{
			if(fillDigit > 0){
				uiInputTextArea.setNumberZeroFill(_num, fillDigit);
				return;
			}
			uiInputTextArea.setNumber(_num);
		}
		public void	setDefaultNumber(int _defaultNumber)
		{
			currentNumber = _defaultNumber;

			checkLimit();
			setNumber(currentNumber);
		}

		public void	setDefaultText(string str)
		{
		    uiInputTextArea.setText(str);
		}
		//入力された数値を返す//
		public int getResultNumber()
		{
			return	currentNumber;
		}
		private void	checkLimit()
		{
			// This branch does not write back to the keypad, so the clamp repeats each frame until
			// the typed value reaches limitMin.
			if(currentNumber < limitMin){
				currentNumber = limitMin;

			}else if(currentNumber > limitMax){
				currentNumber = limitMax;
				// The maximum is written back to the keypad, so the next digit appends to it,
				// overflows again and re-raises the popup.
				if(uiNumberButtons != null){
					uiNumberButtons.setCurrentNumber(currentNumber);
				}
				createPopupOK(string.Empty, commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_OVER));
			}
		}

		public void	setNumberButtonsPosition(int posX, int posY)
		{
			numbersButtonPositionSetFlag	= true;
			numberButtonsPositionX			= posX;
			numberButtonsPositionY			= posY;
		}

		public void setTexts(string _leftStr, string _rightStr)
		{
			uiTextLeft.setText(_leftStr);
			uiTextRight.setText(_rightStr);
		}

		public	bool	getPushedFlag()
		{
			return	uiInputTextArea.getPushedFlag();
		}

		public	void	setAutoOpenInputNumberButtons(bool _flag)
		{
			autoOpenINputNumberButtonsFlag	= _flag;
		}

		public void setFillDegit(int _degit)
		{
			fillDigit = _degit;
		}

		public void setEnableAutoButton(bool b)
		{
			isEnableAutoInput = b;
		}
		//PopUpWindow//
		private	void	createPopupOK(string title, string msg)
		{
			// A second overflow while the popup exists resumes the same window and refreshes its
			// title and text.
			if( alert == null)
			{
				alert = UIPopupWindow.createNewPopupWindowWithOK(title, msg, commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_ALERT_OK));

				this.addOptionalUIAndInstantiate(alert);
			}else{
				alert.resume();
			}
			alert.setTitle(title);
			alert.setText(msg);
			alert.setDefaultPosition();
		}
	}
}
