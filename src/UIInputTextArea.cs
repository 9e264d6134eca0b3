/*
 * Draws a framed text field with a highlight overlay and a touch button, and can open an on-screen
 * keyboard to edit the text. When touch opening is enabled, a press creates a UIOldKeyboard child
 * seeded with the edit and display lengths and, optionally, the previous full text. updateNormal
 * then polls the keyboard until it returns a result, stores the full text, shows a possibly
 * shortened copy and destroys the keyboard. locateObjects places every part at this control's
 * position.
 */
using UnityEngine;

namespace Briletro
{
	public class UIInputTextArea : UIControllable
	{
		public const int	DEFAULT_HEIGHT = 48;

		UIWrapImage	uiImageBack;
		UIWrapImage	uiImageActive;
		//text
		UIWrapText	uiText;
		UIWrapButton	uiButton;

		/// <summary>
		/// Set only through setOpenKeyboardByTouch, which also turns pushing on the button on or
		/// off.
		/// </summary>
		bool	openKeyboardByTouch = false;//タッチするとキーボードを開く//

		int					editLength;

		//キーボード//
		int				displayLength;	//0の時は無効
		string			inputText;	//IP入力時に使用
		bool			suspendInput;	//IP入力時、キーボード表示前に入力をキレーアしたい場合にfalse
		UIOldKeyboard	uiOldKeyboard;

		//-------------------------------------

		public UIInputTextArea(UICanvas _uiCanvas) : base(_uiCanvas) 
		{
			uiImageBack = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiImageBack.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageBack.setUVPixel(760, 352, 40, DEFAULT_HEIGHT);
			uiImageBack.setNinePatchBorder(16.0f, 0,16.0f, 0);


			uiImageActive = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiImageActive.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageActive.setUVPixel(624, 352, 56, DEFAULT_HEIGHT);
			uiImageActive.setNinePatchBorder(24.0f, 0,24.0f, 0);
			// Starts at alpha 0 and suspended; once showActiveMark resumes it, the attached alpha
			// animation runs in the 0.3 to 0.6 range.
			uiImageActive.setAlphaColor(0.0f);

			UIOptFuncAlphaAnime animealpha = new UIOptFuncAlphaAnime(uiImageActive);
			animealpha.setAlphaRange(0.3f, 0.6f);
			animealpha.setAnimationSpeed(2000);
			uiImageActive.addOptionalfunction(animealpha);
			uiImageActive.setIndependentResumeFlag(true);
			uiImageActive.setSuspendImmediately();

			uiButton = new UIWrapButton(uiCanvas);

			uiText = new UIWrapText(uiCanvas);
			uiText.setText(string.Empty);

			inputText = string.Empty;
		}

		public	override	void	setSize(int _width, int _height)
		{	
			base.setSize(_width, _height);
			uiImageBack.setSize(width, height);
			uiImageActive.setSize(width, height);
			uiButton.setSize(width, height);
			locateObjects();
		}

		// 各パーツの読み込み//
		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiImageBack);
			addOptionalUIAndInstantiate(uiImageActive);
			addOptionalUIAndInstantiate(uiText);
			addOptionalUIAndInstantiate(uiButton);

			// Replaces the 16-unit border set in the constructor with 24 once the image has been
			// instantiated.
			uiImageBack.setNinePatchBorder(24.0f, 0,24.0f, 0);

			locateObjects();
	}
		

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			locateObjects();
		}

		private	void	locateObjects()
		{
			uiImageBack.setPosition(x, y);
			uiImageActive.setPosition(x, y);
			uiText.setPosition(x, y);

			uiButton.setPosition(x, y);
			if(uiOldKeyboard != null){
				uiOldKeyboard.setPosition(x, y);
			}
		}
		// 各パーツの読み込み//終わり //

		// update//
		protected override void updateNormal()
		{
			if(openKeyboardByTouch == true){
				//キーボードが無い場合の処理//
				if(uiOldKeyboard == null)
				{
					if(uiButton.getPushedFlag() == true)
					{
						SoundManager.PlaySE(1004);

						//キーボードを生成//
						uiOldKeyboard = new UIOldKeyboard(uiCanvas);
						this.addOptionalUIAndInstantiate(uiOldKeyboard);

						uiOldKeyboard.setEditLength(editLength);
						uiOldKeyboard.SetDisplayLength(displayLength);
						// Earlier input is reloaded only after SetSuspendInput(true); otherwise
						// the stored text is cleared and editing starts empty.
						if(string.IsNullOrEmpty(inputText) == false
						   && suspendInput == true){
							uiOldKeyboard.AddInputText(inputText);
						}else{
							inputText = string.Empty;
						}

						// Places the new keyboard at this field's position.
						locateObjects();
					}


					//キーボードがある場合の処理
				}else{
					string	str = uiOldKeyboard.getResultText();
					// getResultText returns null while the user is still typing.
					if(str != null) //入力終了時に値が返る//
					{
						inputText = str; //勝手に取得した文字の切り取りをしないために、そのまま入れる。

						if(displayLength > 0){
							str = CharCode.GetLeftByteString(str, displayLength);
						}

						// From here uiText may differ from inputText: getInputedText returns the
						// shortened display and getInputedText2 the full entry.
						uiText.setText(str);

						uiOldKeyboard.setDestroyImmediately();
						uiOldKeyboard = null;
					}
				}
			}//touch event



		}
		// update//終わり

		// その他のファンクション//
		public void	setText(string _str)
		{
			// Changes only the display; inputText keeps its previous value.
			uiText.setText(_str);
		}

		public void setNumber(int _number)
		{
			this.setText(TextUtil.GetNumberTextWithComma(_number));
		}

		public void setNumberZeroFill(int _number, int _degit)
		{
			this.setText(TextUtil.GetNumberTextwWithZoroFill(_number, _degit));
		}

		public string	getInputedText()
		{
			return	uiText.getText();
		}

		public string getInputedText2()
		{
			return inputText;
		}

		public void ClearInptedText2()
		{
			inputText = string.Empty;
		}

		public void SetSuspendInput(bool _enable)
		{
			suspendInput = _enable;
		}

		public void	setOpenKeyboardByTouch(bool _flag)
		{
			openKeyboardByTouch = _flag;
			uiButton.setEnablePush(_flag);
		}

		public	bool	getPushedFlag()
		{
			return	uiButton.getPushedFlag();	
		}

		public	void	showActiveMark()
		{
			uiImageActive.resume();
		}

		public	void	hideActiveMark()
		{
			uiImageActive.setSuspend();
		}

		public void setEditLength(int length)
		{
			editLength = length;
		}

		public void SetDisplayLength(int length)
		{
			displayLength = length;
		}
	}
}
