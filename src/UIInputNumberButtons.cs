/*
 * Provides a 4-by-4 keypad that builds a non-negative int from digit presses. The constructor
 * creates sixteen buttons whose labels and grid cells come from arrays indexed by BUTTON_INDEX.
 * setPosition turns each cell into coordinates inside a nine-patch background. updateNormal
 * appends digits, clears the value or flags Enter. The Max and Auto keys only play the sound here;
 * the owner acts on them through getPushedFlagForMax and getPushedFlagForAuto and writes the value
 * back with setCurrentNumber.
 */
using UnityEngine;

namespace Briletro
{
	public class UIInputNumberButtons : UIControllable
	{
		//widthもheightのサイズは、鍵盤の大きさ
		private const int BUTTON_WIDTH = 124;
		private const int BUTTON_HEIGHT = 56;
		private const int WIDTH = 640;
		private const int HEIGHT = 300;

		UIWrapImage	uiImageBackground;
		UIWrapButton	uiBackgroundButton;

		UIMenuButton[]	uiButton = new UIMenuButton[(int)BUTTON_INDEX.MAX];
		int[]	layoutNos = new int[(int)BUTTON_INDEX.MAX];

		/// <summary>
		/// The order matters: BUTTON_1..BUTTON_9 must stay 0..8 because updateNormal adds i+1 as
		/// the digit, and MAX is the button count, 16.
		/// </summary>
		enum BUTTON_INDEX
		{	
			BUTTON_1 = 0,
			BUTTON_2,
			BUTTON_3,
			BUTTON_4,
			BUTTON_5,
			BUTTON_6,
			BUTTON_7,
			BUTTON_8,
			BUTTON_9,
			BUTTON_ZERO,
			
			BUTTON_CLEAR,
			BUTTON_ENTER,

			BUTTON_MAX,
			BUTTON_AUTO,
			BUTTON_DUMMY2,
			BUTTON_DUMMY3,

			MAX
		};

		int	inputtedNumber;

		bool	enterButtonPushedFlag;

		//-------------------------------------

		public	UIInputNumberButtons(UICanvas _uiCanvas, Message commonMessage) : base(_uiCanvas)
		{
			width = WIDTH;
			height = HEIGHT;

			uiImageBackground = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiImageBackground.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
			uiImageBackground.setUVPixel(760, 352, 40, 48);
			uiImageBackground.setNinePatchBorder(16.0f, 0,16.0f, 0);
			uiImageBackground.setSize(width, height);

			uiBackgroundButton = new UIWrapButton(uiCanvas);
			uiBackgroundButton.setSize(width+40, height);


			string[]	str = new string[(int)BUTTON_INDEX.MAX]{	"1",
				"2",
				"3",
				"4",
				"5",
				"6",
				"7",
				"8",
				"9",
				"0",
				
				commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_DELETE),
				commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_DECISION),
				commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_MAX),	//MAX
				string.Empty,	//Auto
				string.Empty,
				string.Empty,	
			};

			// Gives the grid cell for each button, where cell = row*4 + column and each of 0..15
			// is used once. The rows are 7 8 9 Clear, then 4 5 6 Max, then 1 2 3 Auto, then 0, two
			// disabled keys and Enter.
			layoutNos =  new int[(int)BUTTON_INDEX.MAX]{
				8,9,10,
				4,5,6,
				0,1,2,
				12,
				3,15,
				7,
				11,13,
				14};




			// 鍵盤の生成//
			for(int i=0; i<uiButton.Length; i++)
			{
				UIMenuButton	button = new UIMenuButton(uiCanvas);
				button.setBGType(UIMenuButton.BUTTON_BG_TYPE.NORMAL);
				button.setSize(BUTTON_WIDTH, BUTTON_HEIGHT);
				button.setText(str[i]);
				button.setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.HIGH);
				uiButton[i]	= button;
			}

			uiButton[(int)BUTTON_INDEX.BUTTON_CLEAR].setBackColor(UIGlobal.BUTTON_NO_COLOR);
			uiButton[(int)BUTTON_INDEX.BUTTON_ENTER].setBackColor(UIGlobal.BUTTON_YES_COLOR);

			// Auto stays disabled until setEnableControlForAuto(true); the two dummy keys are
			// never enabled.
			uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].setEnableControl(false);
			uiButton[(int)BUTTON_INDEX.BUTTON_DUMMY2].setEnableControl(false);
			uiButton[(int)BUTTON_INDEX.BUTTON_DUMMY3].setEnableControl(false);
		}


		// 各パーツの読み込み//
		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiImageBackground);
			addOptionalUIAndInstantiate(uiBackgroundButton);
			for(int i=0; i<uiButton.Length; i++)
			{
				addOptionalUIAndInstantiate(uiButton[i]);
			}
		}

		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
		}

		protected override void afterCalledSetSuspendOrSetDestroy(bool suspend)
		{
		}

		public override void setPosition(int _x, int _y)
		{

			base.setPosition(_x, _y);
			// Puts the background's centre half its height minus 32 from y; with the 300 height
			// set above that is y+118.
			uiImageBackground.setPosition(x, y+uiImageBackground.getHeight()/2-32);
			uiBackgroundButton.setPosition(uiImageBackground.getX(), uiImageBackground.getY());
			for(int i=0; i<uiButton.Length; i++)
			{
				UIMenuButton	button = uiButton[i];
				int	gridoffsetX	= uiImageBackground.getX();
				int	gridoffsetY	= uiImageBackground.getY();

				int	gridNo	= layoutNos[i];

				// Uses a column pitch of 140 and a row pitch of 64, measured from the background's
				// edge and converted back to an offset from its centre. Cell 9 (the 2 key, column
				// 1, row 2) gives x 140+46+62-320 = -72 and y 128+20+28-150 = +26.
				gridoffsetX += (gridNo%4)*140+46+button.getWidth()/2-uiImageBackground.getWidth()/2;
				gridoffsetY += (gridNo/4)*64+20+button.getHeight()/2-uiImageBackground.getHeight()/2;

				button.setPosition(gridoffsetX, gridoffsetY);
			}
		}
		// 各パーツの読み込み//終わり //

		// update//
		protected override void updateNormal()
		{
			bool	updateFlag = false;
			// Kept as a long so a digit press that would go past int.MaxValue can be caught
			// instead of wrapping.
			long	tmpNum = inputtedNumber;

			//入力系ボタン//
			for(int i=0; i<uiButton.Length; ++i)
			{
				// Several presses in one frame are applied in index order to the same tmpNum.
				if( uiButton[i].getPushedFlag() == true )
				{	
					//押された//

					//音を鳴らす//
					SoundManager.PlaySE(1003);


					switch((BUTTON_INDEX)i)
					{
					case BUTTON_INDEX.BUTTON_1:	
					case BUTTON_INDEX.BUTTON_2:	
					case BUTTON_INDEX.BUTTON_3:	
					case BUTTON_INDEX.BUTTON_4:	
					case BUTTON_INDEX.BUTTON_5:	
					case BUTTON_INDEX.BUTTON_6:	
					case BUTTON_INDEX.BUTTON_7:	
					case BUTTON_INDEX.BUTTON_8:	
					case BUTTON_INDEX.BUTTON_9:	
						tmpNum *= 10;
						// Index i is 0 for BUTTON_1, so i+1 is the digit; for example, 12 followed
						// by the 3 key becomes 123.
						tmpNum += (i+1);
						updateFlag = true;
						break;

					case BUTTON_INDEX.BUTTON_CLEAR:
						tmpNum = 0;
						updateFlag = true;
						break;

					case BUTTON_INDEX.BUTTON_ZERO:
						tmpNum *= 10;
						updateFlag = true;
						break;

					case BUTTON_INDEX.BUTTON_ENTER:
						// This flag is never cleared, so getResult keeps returning the number
						// until the owner discards the keypad.
						enterButtonPushedFlag = true;
						break;


					case BUTTON_INDEX.BUTTON_MAX:
						break;
					case BUTTON_INDEX.BUTTON_AUTO:
						break;
					case BUTTON_INDEX.BUTTON_DUMMY2:
						
						break;
					case BUTTON_INDEX.BUTTON_DUMMY3:
						
						break;
					}

				}
			}

			//最大値//
			if(updateFlag == true)
			{
				System.Int32 i32Max = 2147483647;
				// A press that overflows is dropped and the previous value kept. 214748364
				// followed by 8 gives 2147483648 and is ignored, while followed by 7 it gives
				// int.MaxValue and is accepted.
				if(tmpNum <= i32Max)
				{
					inputtedNumber = (int)tmpNum;
				}
			}
		}

		// その他のファンクション//
		public	int	getResult()
		{
			if( enterButtonPushedFlag == false )
			{
				// -1 means Enter has not been pressed yet; digit entry alone cannot produce a
				// negative value.
				return	-1;	
			}
			return	inputtedNumber;
		}

		public	int	getCurrentNumber()
		{
			return	inputtedNumber;
		}

		public void	setCurrentNumber(int _num)
		{
			inputtedNumber = _num;
		}

		public	bool	getPushedFlagForMax()
		{
			return	uiButton[(int)BUTTON_INDEX.BUTTON_MAX].getPushedFlag();
		}

		public	void	setEnableControlForAuto(bool b, Message commonMessage)
		{
			if(b == true){
				uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].setEnableControl(true);
				uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].setText(commonMessage.GetMessage(CommonMsgNo.COMMON_MSG_INPUT_NUMBER_AUTO));

			}else{
				uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].setEnableControl(false);
				uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].setText(string.Empty);
			}

		}

		public	bool	getPushedFlagForAuto()
		{
			return	uiButton[(int)BUTTON_INDEX.BUTTON_AUTO].getPushedFlag();
		}
	}
}
