/*
 * Shows a popup message window whose layout, background and child parts depend on the MESSAGE_TYPE
 * passed to the constructor. createObjects builds a message window, an input button the same size
 * as the popup, and, depending on the type, a stamp image, a tutorial icon button or four reusable
 * choice buttons, all starting suspended. Each frame in NORMAL mode, updateNormal either follows
 * the speaking character's head or stays at a fixed screen anchor (TUTORIAL,
 * PARTNER_TALK_QUEST_MENU). It closes on a choice, a push, an auto-close timeout or a lost
 * character, then suspends and reports speakerMode, questId and speakerId to the close callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Briletro
{
	public class UIPopupMessage : UIBase
	{
		public enum MESSAGE_TYPE
		{
			DEFAULT,
			NPC_TALK,
			TUTORIAL,
			PARTNER_TALK,
			PARTNER_TALK_QUEST_MENU,
		};

		public enum SPEAKER_MODE
		{
			NONE,
			MAP_FIELD_SPEAKER,
			QUEST_FIELD_SPEAKER,
			QUEST_FIELD_NONSPEAKER,
			QUEST_BATTLE_SPEAKER,
			QUEST_BATTLE_NONSPEAKER,
		};

		public struct CloseEventArgs
		{
			public SPEAKER_MODE speakerMode;
			public int questId;
			public int speakerId;
		};

		public delegate void CloseCallback( CloseEventArgs e );

		public delegate void TalkCallback( int index );

		/// <summary>
		/// ANSOR_MAX is the number of preallocated choice slots, so setChoice accepts indices 0 to
		/// 3; ANSOR_WIDTH and ANSOR_HEIGHT are one choice button's size and also the column and row
		/// steps of the choice grid.
		/// </summary>
		private const int ANSOR_MAX = 4;
		private const int ANSOR_WIDTH = 200;
		private const int ANSOR_HEIGHT = 64;

		private UIMessageWindow uiMessageWindow;
		private UIWrapImage uiImageStamp;

		/// <summary>
		/// Auto-close only runs while this is above zero, so the default -1 (or 0) disables it.
		/// </summary>
		private float autoCloseTime = -1;
		/// <summary>
		/// Set only by setStamp; setPositionByCharacter shows the stamp image only when this is
		/// true.
		/// </summary>
		private bool drawStamp;

		private Character speakingCharacter;
		private int speakerId;
		private SPEAKER_MODE speakerMode;
		private int questId;

		private MESSAGE_TYPE messageType;

		private UIIconPushButton uiIconPushButton;

		/// <summary>
		/// Made the same size as the popup and centred on it by locateObjects, so it covers the
		/// whole window.
		/// </summary>
		public UIWrapButton uiButton;

		/// <summary>
		/// Public so other code can request a close; updateNormal consumes it, and
		/// afterInstantiateOrResume clears it so a stale request cannot close a reopened popup.
		/// </summary>
		public bool buttonPush;

		/// <summary>
		/// Number of choice slots in use, from slot 0 up; every choice loop stops here instead of
		/// at the array length.
		/// </summary>
		private int choiceNum;
		private UIMenuButton[] uiChoiceButton;

		private TalkCallback choiceCallback;

		private CloseCallback closeCallback;


		public UIPopupMessage(UICanvas _uiCanvas,MESSAGE_TYPE messageType)
			: base(_uiCanvas)
		{
			setOpeningCloseingUpdateFlag( true,false );
			this.messageType = messageType;
		}

		/// <summary>
		/// Only the fixed-anchor types are re-placed here; the character-following types are
		/// re-placed every frame in updateNormal.
		/// </summary>
		public override void CalledChangedScreenSize()
		{
			if( messageType == MESSAGE_TYPE.TUTORIAL )
			{
				setNonSpeakerPopupMessagePosition();
			}
			else if( messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU )
			{
				setPositionQuestMenu();
			}
		}

		protected override void createObjects()
		{
			UICanvas.PARTS_TYPE type;
			int fontSize;

			if( messageType == MESSAGE_TYPE.TUTORIAL )
			{
				// The height reuses the 200 choice-width constant.
				setSize( 432, ANSOR_WIDTH);
				fontSize = 29;
				type = UICanvas.PARTS_TYPE.RUBY_TEXT;
			}
			else if( messageType == MESSAGE_TYPE.NPC_TALK )
			{
				setSize( 310, 150 );
				fontSize = 22;
				type = UICanvas.PARTS_TYPE.RUBY_TEXT;
			}
			else if( messageType == MESSAGE_TYPE.DEFAULT )
			{
				setSize( 300, 130 );
				fontSize = 22;
				type = UICanvas.PARTS_TYPE.TEXT;
			}
			else
			{
				setSize( 300, 130 );
				fontSize = 22;
				type = UICanvas.PARTS_TYPE.TEXT;
			}

			uiMessageWindow = new UIMessageWindow(uiCanvas,type,UIMessageWindow.MESSAGE_TYPE.DEFAULT);
			addOptionalUIAndInstantiate(uiMessageWindow);

			uiMessageWindow.setOpenCloseAnimation( UIBase.OPEN_CLOSE_ANIMATION.FADE, UIBase.OPEN_CLOSE_ANIMATION.FADE );

			if ((messageType == MESSAGE_TYPE.DEFAULT) || (messageType == MESSAGE_TYPE.NPC_TALK) || (messageType == MESSAGE_TYPE.PARTNER_TALK))
			{
				uiMessageWindow.setBackGround( UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA) );
				uiMessageWindow.setBackGroundUV( 0, 238, 76, ANSOR_HEIGHT );
				uiMessageWindow.setBorder( 35, 35, 35, 41 );
			}
			else
			{
				uiMessageWindow.setBackGround( UIResource.getResource(UIResource.NUM.LOGO_RES_START) );
				uiMessageWindow.setBackGroundUV( 912, 760, 112, ANSOR_WIDTH );
				uiMessageWindow.setBorder( 52,0, 52,0 );
			}
			uiMessageWindow.setFontSize( fontSize );
			// Runs after the type-specific setSize above, so the window takes on the popup's final
			// width and height.
			uiMessageWindow.setSize( width, height );
			uiMessageWindow.setIndependentResumeFlag(true);
			uiMessageWindow.setSuspendImmediately();

			if( messageType == MESSAGE_TYPE.NPC_TALK )
			{
				uiMessageWindow.setTextOffsetY( 16 );
				uiMessageWindow.setTextMargin( 0, 16 );
			}
			else if( messageType == MESSAGE_TYPE.TUTORIAL )
			{
				uiIconPushButton = new UIIconPushButton(uiCanvas);
				addOptionalUIAndInstantiate(uiIconPushButton);
			}
			else if ((messageType == MESSAGE_TYPE.PARTNER_TALK) || (messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU))
			{
				// All four slots are built up front and suspended; setChoice fills them and
				// choiceNum decides how many are laid out and resumed.
				uiChoiceButton = new UIMenuButton[ANSOR_MAX];
				for( int i = 0; i<uiChoiceButton.Length; ++i )
				{
					UIMenuButton btn = new UIMenuButton( uiCanvas );
					btn.setButtonType( UIMenuButton.BUTTON_TYPE.IMAGE_AND_TEXT );
					addOptionalUIAndInstantiate( btn );
					btn.setBGType( UIMenuButton.BUTTON_BG_TYPE.NORMAL );
					btn.setSize( ANSOR_WIDTH,ANSOR_HEIGHT );
					btn.setIndependentResumeFlag(true);
					btn.setSuspendImmediately();

					uiChoiceButton[i] = btn;
				}
			}

			if (messageType == UIPopupMessage.MESSAGE_TYPE.DEFAULT)
			{
				uiImageStamp = new UIWrapImage(uiCanvas);
				addOptionalUIAndInstantiate(uiImageStamp);
				uiImageStamp.setIndependentResumeFlag(true);
				uiImageStamp.setSuspendImmediately();
			}

			uiButton = new UIWrapButton(uiCanvas);
			addOptionalUIAndInstantiate(uiButton);
			uiButton.setIndependentResumeFlag(true);
			uiButton.setSuspendImmediately();
			uiButton.setSize( width,height );
			
			if( (messageType == MESSAGE_TYPE.DEFAULT) || (messageType == MESSAGE_TYPE.NPC_TALK ) || (messageType == MESSAGE_TYPE.PARTNER_TALK) ||
				(messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU))
			{
				uiButton.setEnableControl( false );
			}

			// Only TUTORIAL places its children at creation; the other types get them placed on
			// their first setPosition call.
			if (messageType == MESSAGE_TYPE.TUTORIAL)
			{
				locateObjects();
			}


		}


		protected override void afterInstantiateOrResume( bool instantiate )
		{
			base.afterInstantiateOrResume( instantiate );
			buttonPush = false;
		}

		public override void setPosition( int _x, int _y ){
			base.setPosition( _x,_y );
			locateObjects();
		}

		private void locateObjects()
		{
			// Positions are centres: the button, window and stamp all share the popup's centre.
			uiButton.setPosition( x,y );

			uiMessageWindow.setPosition( x, y );
			if (uiImageStamp != null)
			{
				uiImageStamp.setPosition(x, y);
			}

			if( (messageType == MESSAGE_TYPE.PARTNER_TALK) ||  (messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU))
			{
				for( int i = 0; i<choiceNum; ++i )
				{
					UIMenuButton btn = uiChoiceButton[i];
					// Two-column grid below the window: i % 2 picks the column and i / 2 the row.
					// With y = 300 and height = 130, slot 0 goes to (x-100, 397), slot 1 to
					// (x+100, 397), slot 2 to (x-100, 461).
					btn.setPosition( x - 100 + i % 2 * ANSOR_WIDTH, y + height/2 + 32 + i/2*ANSOR_HEIGHT );
				}
			}

			if( uiIconPushButton != null )
			{
				// Pins the icon 72 units left of the message window's right edge and 32 above its
				// bottom.
				uiIconPushButton.setPositionLeftTop( uiMessageWindow.getRightX() - 72, uiMessageWindow.getBottomY() - 32 );
			}
		}

		protected override void updateNormal()
		{
			if( mode == MODE.NORMAL )
			{
				bool closeFlag = false;

				// Fixed-anchor types need no character. For the others, a null or destroyed
				// character closes the popup.
				if (messageType == UIPopupMessage.MESSAGE_TYPE.TUTORIAL || messageType == UIPopupMessage.MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU )
				{
					// 何もしない
				}
				else if (!Character.IsNullOrDestroy(speakingCharacter))
				{
					setPositionByCharacter();
				}
				else
				{
					closeFlag = true;
				}

				if ((messageType == MESSAGE_TYPE.PARTNER_TALK) || (messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU))
				{
					for (int i = 0; i < choiceNum; ++i)
					{
						// The first pushed slot wins, and it only counts when a choice callback is
						// set.
						if (uiChoiceButton[i].getPushedFlag() && choiceCallback != null )
						{
							choiceCallback(i);
							closeFlag = true;
							break;
						}
					}
					// For the partner types, a push of uiButton is not checked; only choices,
					// buttonPush and the timer close them.
					if (buttonPush)
					{
						buttonPush = false;
						closeFlag = true;
					}
				}
				else if (buttonPush)
				{
					buttonPush = false;
					closeFlag = true;
				}
				else if (uiButton.getPushedFlag())
				{
					closeFlag = true;
				}

				// Compares getPassedTime() against the value given to setAutoCloseTime, in the
				// same units.
				if (autoCloseTime > 0)
				{
					if (getPassedTime() >= autoCloseTime)
					{
						closeFlag = true;
					}
				}
	
				if( closeFlag )
				{
					// Suspends before calling back; the callback gets a copy of the speaker mode
					// and IDs stored through the setters.
					setSuspend();

					if (closeCallback != null)
					{
						CloseEventArgs e;
						e.speakerMode = speakerMode;
						e.questId = questId;
						e.speakerId = speakerId;
						closeCallback(e);
					}
				}
			}
		}

		public void setStartPosition()
		{
			// Both fixed-anchor types must resume their suspended children here, because only
			// setPositionByCharacter resumes children for the other types. With no live character,
			// nothing is shown yet.
			if (messageType == MESSAGE_TYPE.TUTORIAL)
			{
				uiMessageWindow.resume();
				uiButton.resume();
				setNonSpeakerPopupMessagePosition();
			}
			else if (messageType == MESSAGE_TYPE.PARTNER_TALK_QUEST_MENU)
			{
				uiMessageWindow.resume();
				uiButton.resume();
				for (int i = 0; i < choiceNum; ++i)
				{
					uiChoiceButton[i].resume();
				}
				setPositionQuestMenu();
			}
			else if (!Character.IsNullOrDestroy(speakingCharacter))
			{
				setPositionByCharacter();
			}


		}

		//--------------------------------------------------------------------
		// 頭座標の取得
		//--------------------------------------------------------------------
		private void setPositionByCharacter()
		{
			Vector3 vp;
			bool flag = CameraManager.GetHeadViewPosition(speakingCharacter, out vp); // 頭座標を取得
			// For PARTNER_TALK, a false head lookup is ignored, so that popup is never hidden
			// here.
			if (messageType == MESSAGE_TYPE.PARTNER_TALK)
			{
				flag = true;
			}

			// Hides the children but keeps the popup in NORMAL mode, so the next frame checks the
			// head again and can show them.
			if( flag == false )
			{
				uiMessageWindow.setSuspend();
				uiButton.setSuspend();
				if (uiImageStamp != null)
				{
					uiImageStamp.setSuspend();
				}
				if (messageType == MESSAGE_TYPE.PARTNER_TALK)
				{
					for (int i = 0; i < choiceNum; ++i)
					{
						uiChoiceButton[i].setSuspend();
					}
				}
			}
			else
			{
				uiMessageWindow.resume();
				uiButton.resume();
				if (drawStamp)
				{
					uiImageStamp.resume();
				}
				if (messageType == MESSAGE_TYPE.PARTNER_TALK)
				{
					for (int i = 0; i < choiceNum; ++i)
					{
						uiChoiceButton[i].resume();
					}
				}
		
				int cx = uiCanvas.getCoords().convertFromViewportX( vp.x );
				int cy = uiCanvas.getCoords().convertFromViewportY( vp.y );

				if ((messageType == MESSAGE_TYPE.DEFAULT) || (messageType == MESSAGE_TYPE.NPC_TALK) || (messageType == MESSAGE_TYPE.PARTNER_TALK) )
				{
					// Reached only for these three types. For example, a head at cx = 400 with
					// width 300 gives cx = 250.
					cx -= width / 2;
				}
				// 選択肢がある時は、少しキャラの頭から上にずらす
				if ((messageType == MESSAGE_TYPE.PARTNER_TALK))
				{
					// Lifts the popup by one choice row per grid row: three or four choices use
					// two rows (128), one or two choices use one row (64).
					if( choiceNum > 2 )
					{
						cy -= ANSOR_HEIGHT * 2;
					}
					else if( choiceNum > 0 )
					{
						cy -= ANSOR_HEIGHT;
					}
				}

				// Clamps the centre so the popup stays on screen; with left edge 0 and width 300,
				// cx = 100 becomes 150.
				if( cx - width/2 < UIGlobal.uiScreen.getLeftX() )
				{
					cx = UIGlobal.uiScreen.getLeftX() + width/2;
				}
				else if( cx + width/2 > UIGlobal.uiScreen.getRightX() )
				{
					cx = UIGlobal.uiScreen.getRightX() - width/2;
				}
				if( cy - height/2 < UIGlobal.uiScreen.getTopY() )
				{
					cy = UIGlobal.uiScreen.getTopY() + height/2;
				}
				else if( cy + height/2 > UIGlobal.uiScreen.getBottomY() )
				{
					cy = UIGlobal.uiScreen.getBottomY() - height/2;
				} 
				
				setPosition(cx,cy);
			}
		}

		private void setPositionQuestMenu()
		{
			int x = 0;
			int y = 0;
			if (UIGlobal.uiScreen.getLandScapeFlag())
			{
				// Leaves one choice column to the right and two choice rows plus 50 below. For
				// example, width 300, height 130, right 1280 and bottom 720 give (930, 477).
				x = UIGlobal.uiScreen.getRightX() - width/2-ANSOR_WIDTH;
				y = UIGlobal.uiScreen.getBottomY() - height/2-50-ANSOR_HEIGHT*2;
			}
			else
			{
				x = UIGlobal.uiScreen.getRightX() - width / 2-50;
				y = UIGlobal.uiScreen.getTopY() + height / 2 + 320;
			}
			setPosition(x,y);
		}
		public void setAutoCloseTime( float _time )
		{
			autoCloseTime = _time;
		}

		/// <summary>
		/// Wraps by byte width rather than character count.
		/// </summary>
		public void setMessage( string text )
		{
			String text2 = text;

			int s = 0;

			for(int i=0;i<text2.Length;++i ){
				s += CharCode.GetLengthByte(text2[i]);

				// On going past 24 bytes, inserts the break before the current character and keeps
				// its overflow in s. For 2-byte characters, the 13th one makes s = 26, starts a
				// new line, and leaves s = 2. The extra ++i steps over the inserted break.
				// Newlines already in the text do not reset s.
				if( s > 24 ){
					text2 = text2.Insert( i, "\n" );
					s -= 24;
					++i;
				}
			}

			uiMessageWindow.setText( text2 );
		}

		public void setStamp(UIImageData _imgData)
		{
			// A null image clears drawStamp but leaves the image itself in place.
			if( _imgData != null )
			{
				uiImageStamp.setImageFromImageData( _imgData );
				drawStamp = true;
			}
			else
			{
				drawStamp = false;
			}
		}

		public void setQuestFieldMessage( string text )
		{
			// Unlike setMessage, the text is passed on without byte-width wrapping.
			uiMessageWindow.setTextAndShowAll( text );
		}

		public void setCharacter( Character _character ){
			speakingCharacter = _character;
		}

		public Character getCharacter()
		{
			return speakingCharacter;
		}

		public void setSpeakerId(int speakerId)
		{
			this.speakerId = speakerId;
		}


		public void setSpeakerMode( SPEAKER_MODE speakerMode )
		{
			this.speakerMode = speakerMode;
		}

		/// <summary>
		/// Reapplies the background with border and frame values that differ from the ones
		/// createObjects sets, then resizes the window to the popup again.
		/// </summary>
		public void setWindowBackGround()
		{
			if (messageType == MESSAGE_TYPE.TUTORIAL)
			{
				uiMessageWindow.setBackGround(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
				uiMessageWindow.setBackGroundUV(912, 760, 112, 200);
				uiMessageWindow.setBorder(52, 0, 52, 0);
				uiMessageWindow.setFrameWidthHeight( 40, 45 );
			}
			else if( (messageType == MESSAGE_TYPE.DEFAULT) || (messageType == MESSAGE_TYPE.NPC_TALK) || (messageType == MESSAGE_TYPE.PARTNER_TALK))
			{
				uiMessageWindow.setBackGround(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
				uiMessageWindow.setBackGroundUV(0, 238, 76, 64);
				uiMessageWindow.setBorder(22, 25, 53, 38);
				if (messageType != MESSAGE_TYPE.NPC_TALK)
				{
					uiMessageWindow.setFrameWidthHeight(15, 15);
				}
				else
				{
					uiMessageWindow.setFrameWidthHeight(15, 10);
				}
			}
			else
			{
				uiMessageWindow.setBackGround(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
				uiMessageWindow.setBackGroundUV(776, 872, 56, 40);
				uiMessageWindow.setBorder(24, 24, 24, 24);
			}
			uiMessageWindow.setSize(width, height);
		}

		//ウインドウに表示させる文字の色
		public void setMessageColor()
		{
			// Sets the text colour to opaque black.
			uiMessageWindow.setTextColor(new UnityEngine.Color32( 0,0,0,255 ));
		}

		//ウインドウの表示位置
		private void setNonSpeakerPopupMessagePosition()
		{
			// Anchors from the right edge and the full bottom. With a centre position, the right
			// edge lands at posX and the top edge at posY before the half-height is added. In
			// landscape, with right 1280, bottom 720 and a 432x200 window, the centre is (864,
			// 556).
			int posX = UIGlobal.uiScreen.getRightX();
			int posY = UIGlobal.uiScreen.getBottomYFull();
			if (UIGlobal.uiScreen.getLandScapeFlag())
			{
				posX -= 200;
				posY -= 264;
			}
			else
			{
				posY -= 552;
			}
			posY += getHeight() / 2;

			setPosition(posX - getWidth() / 2, posY);
		}

		public void setQuestId(int questId)
		{
			this.questId = questId;
		}

		public void setChoiceCallBack(TalkCallback callback)
		{
			choiceCallback = callback;
		}
		public void clearChoices()
		{
			// Blanks and hides only the slots in use, then marks none as in use.
			for (int i = 0; i < choiceNum; ++i)
			{
				UIMenuButton btn = uiChoiceButton[i];
				btn.setText( string.Empty );
				btn.setSuspendImmediately();
			}
			choiceNum = 0;
		}
		public void setChoice(int index,string msg)
		{
			uiChoiceButton[index].setText(msg);
			// The highest index set decides the count, so setting only index 2 activates slots 0
			// to 2. The button is not resumed or placed here; that happens in setStartPosition,
			// setPositionByCharacter and setPosition.
			choiceNum = index+1;
		}

		public void setCloseCallBack(CloseCallback callback)
		{
			// Holds a single callback; each call replaces the previous one.
			closeCallback = callback;
		}



	}

}
