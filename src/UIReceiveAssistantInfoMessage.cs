/*
 * Shows a small fixed-position message window whose text is recomputed every frame. Before
 * startCountDown runs, or after startMatching, it shows a fixed message. After startCountDown it
 * shows a countdown built from the stored name and the remaining whole seconds. When that count
 * drops below zero, it calls the field's MapChangeForAssistant once.
 */
using System;
using UnityEngine;
using Briletro;

namespace Briletro
{
	/// <summary>
	/// 救助要請中のメッセージ
	/// </summary>
	public class UIReceiveAssistantInfoMessage : UIBase
	{
		private const int WINDOW_WIDTH = 300;
		private const int WINDOW_HEIGHT = 110;

		UIMessageWindow uiMessageWindow;


		string Name = string.Empty;

		float countDownChangedTime;
		int countDownMax;
		Message message;

		FieldMain _field;

		private bool moveWait;
		private bool matchingComplete;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UIReceiveAssistantInfoMessage(UICanvas _uiCanvas,Message message,FieldMain field) : base(_uiCanvas)
		{
			this.message = message;

			width = WINDOW_WIDTH;
			_field = field;
			height = WINDOW_HEIGHT;
			moveWait = false;
			setOpenCloseAnimation( OPEN_CLOSE_ANIMATION.FADE );
		}
		

		/// <summary>
		/// UIの生成
		/// </summary>
		override protected void createObjects()
		{
			uiMessageWindow = new UIMessageWindow( uiCanvas, UIMessageWindow.MESSAGE_TYPE.DEFAULT );
			addOptionalUIAndInstantiate( uiMessageWindow );
			uiMessageWindow.setBackGround( UIResource.getResource( UIResource.NUM.LOGO_RES_START ) );
			uiMessageWindow.setBackGroundUV( 776 , 872 , 56 , 40 );
			uiMessageWindow.setSize( width , height );
			uiMessageWindow.setBorder( 24 , 24 , 24 , 24 );
			uiMessageWindow.setTextColor( new Color32(0,0,0,255) );
			uiMessageWindow.setAutoReturn(true);
			locateObjects();

		}
		
		private void locateObjects()
		{
			// Anchored to the screen's left and top edges. The centre sits half the width in from
			// the left and 128 plus half the height from the top, for example 128 + 55 = 183 for
			// this 110-high window.
			x =  UIGlobal.uiScreen.getLeftX() + (width / 2);
			y =   UIGlobal.uiScreen.getTopY() + 128  + (height/2);
			uiMessageWindow.setPosition(x,y);
		}
		
		/// <summary>
		/// スクリーンサイズの変化に連動して呼ばれる
		/// </summary>
		public override void CalledChangedScreenSize()
		{
			locateObjects();
		}
		
		
		protected override void updateNormal()
		{
			changedText();
		}


		public void setMatchingInfo( string name )
		{
			Name = name;
			changedText();
		}

		public void startCountDown(int _time)
		{
			countDownChangedTime = Time.time;
			countDownMax = _time;
			moveWait = true;
			matchingComplete = true;
		}
		public void startMatching()
		{
			matchingComplete = false;
			changedText ();
		}


		private void changedText()
		{
			if ( matchingComplete )
			{
				// Remaining time is countDownMax minus the elapsed seconds truncated to an int.
				// With a max of 5, at 5.7 s it gives 0; at 6.2 s it gives -1, which is clamped to
				// 0 and triggers the map change. moveWait limits that to once per startCountDown.
				float time = Time.time - countDownChangedTime;
				int changedTextTime = (countDownMax - (int)time);
				if (changedTextTime < 0)
				{
					changedTextTime = 0;
					if( moveWait )
					{
						_field.MapChangeForAssistant();
						moveWait = false;
					}
				}
				
				string msg=message.GetMessage(6117);
				msg = TextUtil.Replace (msg, Name, changedTextTime.ToString());
				uiMessageWindow.setTextAndShowAll (msg);
			}
			else
			{
				string msg=message.GetMessage(6126);
				uiMessageWindow.setTextAndShowAll (msg);
			}
		}

	}
}
