/*
 * Builds and owns the UI shared by the field screen: a loading screen, battle-start effect, popup
 * messages, log window, hardware info, information message, group battle gauge and timer, and four
 * lower-right system buttons. createLoading and createField build these pieces on canvases taken
 * from UICanvasManager. Some pieces are registered through addOptionalUIAndInstantiate; the rest
 * are driven by hand from updateNormal, the suspend and resume callbacks and destroyObjects.
 * locateObjects places the buttons for landscape or portrait and runs again whenever the screen
 * size changes. The full-screen callbacks hide and restore buttons and battle widgets, and a
 * single error popup is created once and reused.
 */
using UnityEngine;

namespace Briletro
{
	//フィールドで共通して使うUIをまとめて管理するためのクラスです。
	public class UICommonField : UIBase
	{
		/// <summary>
		/// Every field stays null until createLoading or createField fills it. The loading screen,
		/// popup message manager, battle effect and popup window are not released in
		/// destroyObjects, which handles only the log window and the hand-managed widgets.
		/// </summary>
		public UILoadingScreen uiLoadingScreen = null;
		public UIPopupMessageManager uiPopupMessageManager = null;
		public UIBattleStartEffect uiBattleStartEffect = null;
		public UIPopupWindow uiPopupWindow = null;
		public LegacyUIHardwareInfo uiHardwareInfo = null;
		public UIInformationMessage uiInformationMessage = null;
		public UILogWindowController uiLogWindowController = null;
		public LegacyUIRawImageButton uiVRButton = null;
		public LegacyUIIconButton screenShotButton = null;
		public LegacyUIRawImageButton finishActionButton = null;
		public LegacyUIRawImageButton uiRideStartButton = null;
		public UIGroupBattlePointGauge uiGroupBattlePointGauge = null;
		public UIGroupBattleTimer uiGroupBattleTimer = null;
		
		//コンストラクタ
		public UICommonField( UICanvas _uiCanvas ): base ( _uiCanvas )
		{
		}

		//オブジェクトの削除
		override protected void destroyObjects()
		{
			//ログウィンドウの削除
			if( uiLogWindowController != null )
			{
				// The log window goes through setDestroy, the UIBase-style teardown, while the
				// plain widgets below use Destroy. Each field is nulled so a second call, and the
				// null checks in updateNormal and locateObjects, skip it.
				uiLogWindowController.setDestroy( );
				uiLogWindowController = null;
			}
			
			//仮想現実
			if( uiVRButton != null )
			{
				uiVRButton.Destroy( );
				uiVRButton = null;
			}
			
			//スクリーンショット
			if( screenShotButton != null )
			{
				screenShotButton.Destroy( );
				screenShotButton = null;
			}
			
			if( finishActionButton != null )
			{
				finishActionButton.Destroy( );
				finishActionButton = null;
			}

			if( uiRideStartButton != null )
			{
				uiRideStartButton.Destroy( );
				uiRideStartButton = null;
			}

			if( uiInformationMessage != null )
			{
				uiInformationMessage.Destroy();
				uiInformationMessage = null;
			}

			if( uiHardwareInfo != null )
			{
				uiHardwareInfo.Destroy();
				uiHardwareInfo = null;
			}

			if( uiGroupBattlePointGauge != null )
			{
				uiGroupBattlePointGauge.Destroy();
				uiGroupBattlePointGauge = null;
			}
			if( uiGroupBattleTimer != null )
			{
				uiGroupBattleTimer.Destroy();
				uiGroupBattleTimer = null;
			}
		}

		//ローディング画面の作成
		public void createLoading( Message commonMessage, MasterDatas masterDatas, SaveData saveData, LegacyUICreator uiCreator )
		{
			// Only the first call builds the loading screen, so later calls leave the existing one
			// as it is.
			if( this.uiLoadingScreen == null )
			{
				this.uiLoadingScreen = new UILoadingScreen( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.FULL_SCREEN_FRONT ), commonMessage, masterDatas, saveData, uiCreator );
				
				// Marked to resume on its own and suspended at once, so the screen exists but
				// stays hidden until something resumes it.
				this.uiLoadingScreen.setIndependentResumeFlag( true );
				this.uiLoadingScreen.setSuspendImmediately();
				
				this.addOptionalUIAndInstantiate( this.uiLoadingScreen );
			}
		}
		
		
		//フィールド画面の作成 
		public void createField( FieldContext fieldContext, FieldMessageResource message,
		                         ChatMessageList logQue, MasterDatas masterDatas,
		                         SaveData saveData, UserData userData, GameConfigData gameConfigData,
		                         LegacyUICreator uiCreator )
		{
			UICanvas uiCanvasMessage = UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.MESSAGE_WINDOW );
				
			//共通部分のテクスチャをロードしておく。
			UnityEngine.Object mainObject = UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );

			// The information message and hardware info are not registered as optional UI, so this
			// class updates, shows and hides them itself.
			uiInformationMessage = new UIInformationMessage( UICanvasManager.getInstance().getCanvas((int)UICanvasManager.CANVAS.CENTER_ON_FIELD), fieldContext,uiCreator);
			uiHardwareInfo = new LegacyUIHardwareInfo( uiCanvasMessage.canvasTransform, uiCreator );
			
			//戦闘開始演出
			this.uiBattleStartEffect = new UIBattleStartEffect( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.BATTLE_EFFECT ) );
			// Unlike the loading screen, the effect is registered first and only then flagged and
			// suspended, so it also starts hidden.
			this.addOptionalUIAndInstantiate( this.uiBattleStartEffect ); 
			this.uiBattleStartEffect.setIndependentResumeFlag( true );
			this.uiBattleStartEffect.setSuspendImmediately( );

			//ポップアップメッセージ
			this.uiPopupMessageManager = new UIPopupMessageManager( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.FOREST_SHADOW ) );
			this.addOptionalUIAndInstantiate( this.uiPopupMessageManager ); 
			
			//ログ表示ウィンドウ
			this.uiLogWindowController = new UILogWindowController( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.LOG_WINDOW ),
                                                                    message, logQue,
                                                                         masterDatas, saveData, userData, gameConfigData, uiCreator );
			this.addOptionalUIAndInstantiate( this.uiLogWindowController );
			// The log window starts suspended right after being instantiated.
			this.uiLogWindowController.setSuspendImmediately();
			
			//仮想現実
			this.uiVRButton = new LegacyUIRawImageButton( uiCreator );			
			this.uiVRButton.SetParent( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.SYSTEM_BUTTON ).canvasTransform );			
			this.uiVRButton.SetAnchor( RectTransformAnchor.LowerRight );
			
			this.uiVRButton.baseImage.SetImage( mainObject );
			// All three text buttons cut the same 56x56 region from the shared texture, and each
			// 28-pixel nine-patch border is half of that cut.
			this.uiVRButton.baseImage.SetUVPixel( 0, 0, 56, 56 );
			this.uiVRButton.baseImage.SetNinePatchBorder( 28, 28, 28, 28 );
			this.uiVRButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			this.uiVRButton.baseImage.SetAlphaColor( 0.75f );
			this.uiVRButton.SetSize( 88, 56 );
			// The collider is larger than the drawn button: 100x80 against 88x56 adds 6 pixels on
			// each side horizontally and 12 vertically.
			this.uiVRButton.SetColliderSize( 100, 80 );
			
			this.uiVRButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			this.uiVRButton.SetFontSize( 22 );
			this.uiVRButton.SetTextAlignment( TextAnchor.MiddleCenter );

			this.uiVRButton.SetEnableControl( true );
			this.uiVRButton.SetEnableControlReserve( true );

			// Every system button starts inactive. stopFullScreen is the only shown place that
			// turns one on again, and only the VR button.
			this.uiVRButton.SetActive( false );


			//スクリーンショット
			this.screenShotButton = new LegacyUIIconButton( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.SYSTEM_BUTTON ).canvasTransform, uiCreator );
			
			this.screenShotButton.button.SetAnchor( RectTransformAnchor.LowerRight );
			
			this.screenShotButton.button.baseImage.SetImage( mainObject );
			this.screenShotButton.button.baseImage.SetUVPixel( 0, 0, 56, 56 );
			this.screenShotButton.button.baseImage.SetNinePatchBorder( 28, 28, 28, 28 );
			this.screenShotButton.button.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			this.screenShotButton.button.baseImage.SetAlphaColor( 0.75f );
			this.screenShotButton.button.SetSize( 120, 56 );
			this.screenShotButton.button.SetColliderSize( 130, 60 );
			
			this.screenShotButton.button.SetActive( false );
			
			//画像部分
			this.screenShotButton.iconImage.SetImage( mainObject) ;
			// The icon uses a separate 44x44 region of the same texture and is drawn at its native
			// size.
			this.screenShotButton.iconImage.SetUVPixel( 98, 104, 44, 44 );
			this.screenShotButton.iconImage.SetSize( 44, 44 );
			this.screenShotButton.iconImage.SetColor( UIGlobal.IMAGE_COLOR_WHITE );
						
			//閉じるボタン
			this.finishActionButton = new LegacyUIRawImageButton( uiCreator );			
			this.finishActionButton.SetParent( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.SYSTEM_BUTTON ).canvasTransform );			
			this.finishActionButton.SetAnchor( RectTransformAnchor.LowerRight );
			
			this.finishActionButton.baseImage.SetImage( mainObject );
			this.finishActionButton.baseImage.SetUVPixel( 0, 0, 56, 56 );
			this.finishActionButton.baseImage.SetNinePatchBorder( 28, 28, 28, 28 );
			this.finishActionButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			this.finishActionButton.baseImage.SetAlphaColor( 0.75f );
			this.finishActionButton.SetSize( 88, 56 );
			this.finishActionButton.SetColliderSize( 100, 80 );
			
			this.finishActionButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			this.finishActionButton.SetFontSize( 22 );
			this.finishActionButton.SetTextAlignment( TextAnchor.MiddleCenter );
			
			// Only this button gets its text here, taken from field message 110. The VR and ride
			// buttons are left without text.
			this.finishActionButton.SetText( message.fieldMessage.GetMessage(110) );
			
			this.finishActionButton.SetActive( false );


			//騎乗開始ボタン
			this.uiRideStartButton = new LegacyUIRawImageButton( uiCreator );
			this.uiRideStartButton.SetParent( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.SYSTEM_BUTTON ).canvasTransform );			
			this.uiRideStartButton.SetAnchor( RectTransformAnchor.LowerRight );
			
			this.uiRideStartButton.baseImage.SetImage( mainObject );
			this.uiRideStartButton.baseImage.SetUVPixel( 0, 0, 56, 56 );
			this.uiRideStartButton.baseImage.SetNinePatchBorder( 28, 28, 28, 28 );
			this.uiRideStartButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			this.uiRideStartButton.baseImage.SetAlphaColor( 0.75f );
			this.uiRideStartButton.SetSize( 88, 56 );
			this.uiRideStartButton.SetColliderSize( 100, 80 );
			
			this.uiRideStartButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			this.uiRideStartButton.SetFontSize( 22 );
			this.uiRideStartButton.SetTextAlignment( TextAnchor.MiddleCenter );
			
			this.uiRideStartButton.SetActive( false );


			//グループバトルポイントゲージ
			this.uiGroupBattlePointGauge = new UIGroupBattlePointGauge( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.MESSAGE_UI_FRONT ), uiCreator, message );
			// The gauge and timer start disabled. updateNormal updates them only while IsActive
			// reports true.
			this.uiGroupBattlePointGauge.SetActiveEnabled( false );
			
			//グループバトルタイマー
			this.uiGroupBattleTimer = new UIGroupBattleTimer( UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.MESSAGE_UI_FRONT ), fieldContext, uiCreator, message );
			this.uiGroupBattleTimer.SetActiveEnabled( false );


			// locateObjects overwrites the sizes set above with the values for the current
			// orientation, so it must run after every button exists.
			this.locateObjects();
		}


		//復帰の後で呼ばれるコールバック
		protected override void afterInstantiateOrResume( bool _instantiate )
		{
			// Whenever the UI is resumed rather than first instantiated, the four hand-managed
			// widgets are turned back on. This assumes createField has already run, because the
			// fields are used without null checks.
			base.afterInstantiateOrResume( _instantiate );

			if( !_instantiate )
			{
				uiHardwareInfo.SetActive( true );
				uiInformationMessage.SetActive( true );
				uiGroupBattlePointGauge.SetActive( true );
				uiGroupBattleTimer.SetActive( true );
			}
		}

		//SUSPEND/DESTROYされる時に呼ばれるコールバック
		protected override void afterCalledSetSuspendOrSetDestroy( bool _suspend )
		{
			base.afterCalledSetSuspendOrSetDestroy( _suspend );

			// Only a suspend hides the widgets. A destroy leaves them to destroyObjects.
			if( _suspend )
			{
				uiHardwareInfo.SetActive( false );
				uiInformationMessage.SetActive( false );
				uiGroupBattlePointGauge.SetActive( false );
				uiGroupBattleTimer.SetActive( false );
			}
		}

		//更新処理
		protected override void updateNormal()
		{ 
			// Hardware info and the information message update every frame. The gauge and timer
			// update only while they are active.
			if( uiHardwareInfo != null )
			{
				uiHardwareInfo.Update( );
			}
			if( uiInformationMessage != null )
			{
				uiInformationMessage.Update();
			}
			if( uiGroupBattlePointGauge != null && uiGroupBattlePointGauge.IsActive() )
			{
				uiGroupBattlePointGauge.Update();
			}
			if( uiGroupBattleTimer != null && uiGroupBattleTimer.IsActive()){
				uiGroupBattleTimer.Update();
			}
		}

		//画面表示領域が変化した時に呼ばれるコールバック
		public override void CalledChangedScreenSize()
		{
			this.locateObjects( );
		}
		
		
		
		private void locateObjects()
		{
			// Both bases come from the canvas coordinates, with the right edge negated. Every
			// button offset below is measured from these two values.
			int x = (int)( -uiCanvas.getCoords().getRightX() );
			int y = (int)uiCanvas.getCoords().getBottomY();
			
			//横
			if( Hardware.IsLandscape() )
			{
				if( finishActionButton != null )
				{
					finishActionButton.SetSize( 88, 56 );
					finishActionButton.SetColliderSize( 100, 80 );
					// In landscape the buttons sit in one row at y plus 45. Their x offsets are
					// 280 for the screenshot button, then 400, 504 and 608, so the three 88-wide
					// buttons are 104 apart.
					finishActionButton.SetPosition( x - 400, y + 45 );
				}

				if( uiVRButton != null )
				{
					uiVRButton.SetSize( 88, 56 );
					uiVRButton.SetColliderSize( 100, 80 );
					uiVRButton.SetPosition( x - 504, y + 45 );
				}

				if( uiRideStartButton != null )
				{
					uiRideStartButton.SetSize( 88, 56 );
					uiRideStartButton.SetColliderSize( 100, 80 );
					uiRideStartButton.SetPosition( x - 608, y + 45 );
				}

				if( screenShotButton != null )
				{
					screenShotButton.button.SetSize( 120, 56 );
					screenShotButton.button.SetColliderSize( 130, 60 );
					screenShotButton.button.SetPosition( x - 280, y + 45 );
				}
			}
			else
			{
				if( finishActionButton != null )
				{
					finishActionButton.SetSize( 90, 64 );
					finishActionButton.SetColliderSize( 90, 96 );
					// In portrait the buttons form one column at x minus 24. Their y offsets are
					// 482, 578, 674 and 770, each 96 apart, which equals the 96-pixel collider
					// height, so the tap areas meet without overlapping.
					finishActionButton.SetPosition( x - 24, y + 578 );
				}

				if( uiVRButton != null )
				{
					uiVRButton.SetSize( 90, 64 );
					uiVRButton.SetColliderSize( 90, 96 );
					uiVRButton.SetPosition( x - 24, y + 674 );
				}

				if( uiRideStartButton != null )
				{
					uiRideStartButton.SetSize( 90, 64 );
					uiRideStartButton.SetColliderSize( 90, 96 );
					uiRideStartButton.SetPosition( x - 24, y + 770 );
				}

				if( screenShotButton != null )
				{
					screenShotButton.button.SetSize( 90, 64 );
					screenShotButton.button.SetColliderSize( 90, 96 );
					screenShotButton.button.SetPosition( x - 24, y + 482 );
				}
			}

			if( uiHardwareInfo != null )
			{
				// The top edge is negated as well, and hardware info sits 100 pixels inside the
				// right base and 30 pixels below that value.
				int yUp = (int)( -uiCanvas.getCoords().getTopY() );
				uiHardwareInfo.SetPosition( x - 100, yUp - 30 );
			}
			if(uiInformationMessage != null)
			{
				// The remaining widgets position themselves.
				uiInformationMessage.CalledChangedScreenSize();
			}
			if(uiGroupBattlePointGauge != null)
			{
				uiGroupBattlePointGauge.LocateObjects();
			}
			if(uiGroupBattleTimer != null)
			{
				uiGroupBattleTimer.LocateObjects();
			}
		}


		//エラー表示
		public void showErrorAlert( string message, string okTitle )
		{
			// The popup is created only on the first error. Later calls resume the same window
			// instead of stacking new ones.
			if( uiPopupWindow  == null )
			{
				uiPopupWindow = UIPopupWindow.createNewPopupWindowWithOK (
					UICanvasManager.getInstance().getCanvas( (int)UICanvasManager.CANVAS.FULL_SCREEN_FRONT ),
					string.Empty,
					message,
					okTitle );

				uiPopupWindow.setEnableAlertBack( true );
				addOptionalUIAndInstantiate( uiPopupWindow );
			}
			else
			{
				uiPopupWindow.resume( );
			}
			// The text is set again on both paths, so a reused window shows the newest message,
			// and its position is reset each time.
			uiPopupWindow.setText( message );
			uiPopupWindow.setDefaultPosition();
		}
		
		//エラー隠す
		public void hideErrorAlert( )
		{
			// Assumes showErrorAlert ran at least once. The window is only suspended, so the next
			// error can resume it.
			uiPopupWindow.setSuspendImmediately( );
		}
	

		//フルスクリーンになったときに呼ばれるコールバック
		public void startFullScreen( )
		{
			// Nothing changes while this UI is suspended. The screenshot and finish buttons are
			// not touched on entering or leaving full screen.
			if( getSuspendFlag( ) )	return;

			//仮想現実ボタンを非表示
			uiVRButton.SetActive( false );

			//騎乗開始ボタンを非表示
			uiRideStartButton.SetActive( false );

			//グループバトルポイント表示
			uiGroupBattlePointGauge.SetActive( false );

			//グループバトルタイマー
			uiGroupBattleTimer.SetActive( false );
		}
		
		//フルスクリーンが解除されたときに呼ばれるコールバック
		public void stopFullScreen( )
		{
			if( getSuspendFlag( ) )	return;

			// The ride start button is not restored here, although startFullScreen hid it.
			uiLogWindowController.Show( true );
			if(uiLogWindowController.getState() == UILogWindowController.CHATAREA_STATE.MINIMUM)
			{
				if(uiLogWindowController.getChatStatus() != UILogWindowController.ChangingChatStatus.ShowingKeyboard)
				{
					// The VR button comes back only if three things hold: the log window is
					// minimized, it is not showing the keyboard, and the saved VR button type is
					// not the enum's default value.
					if(GlobalData.saveData.vrButtonType != default( VRType ))
					{
						uiVRButton.SetActive( true );
					}
				}
			}

			//グループバトルポイント表示
			uiGroupBattlePointGauge.SetActive( true );

			//グループバトルタイマー
			uiGroupBattleTimer.SetActive( true );
		}
	}
}
