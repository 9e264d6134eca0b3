/*
 * Owns the housing-screen panels, creating them on two canvases, placing them from the main
 * canvas's edge coordinates, and switching their visibility by mode. The constructor creates every
 * panel before LocateObjects runs, because layout reads the sizes and positions of panels that
 * already exist. The owner then calls Update each frame and uses SetMenuType and SetEnableControl
 * to change what shows and what responds. Destroy tears the panels down and finally clears the
 * shared icon caches. The panels are exposed as public fields.
 */
using UnityEngine;

namespace Briletro
{	
	/// <summary>
	/// ハウジングで使われるメニュー群
	/// </summary>
	public class LegacyUIHousingMenu
	{
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		public LegacyUIHousingSelectMenu selectMenu;
		public LegacyUIHousingMenuButtons buttons;
		public LegacyUICurrentHousingBlockButton currentBlockButton;
		public LegacyUIHousingBlockSettingMenu blockSettingMenu;
		public LegacyUIHousingBlockListMenu blockListMenu;
		public LegacyUIHousingExteriorMenu exteriorMenu;
		public LegacyUIHousingRoomSizeChanger roomSizeMenu;
		public LegacyUIHousingHeightSlider heightSlider;
		public LegacyUIHousingDeleteMenu deleteMenu;
		/// <summary>
		/// These two are not created here; Destroy releases them only if they have been set.
		/// </summary>
		public UIPopupWindow popupWindow;
		public UIWebView webView;
		public LegacyUIHousingBlockSettingsAdjustWindow blockAdjustWindow;
		public LegacyUIHousingLocateCounter locateCounterMenu;
		public LegacyUIHousingContinuousLocateMenu continuousToggle;
		public LegacyUIHousingSelectGridPosition gridPositionView;
		public LegacyUIHousingUndoRedoButton undoRedoButton;
		public LegacyUIHousingEditBlueprintMenu blueprintMenu;
		public LegacyUIHousingTargetMenu targetMenu;

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		public enum HousingMode
		{
			Walk = 0,
			Edit = 1,
			PreviewEdit = 2,
			// Names the preview buttons and the button row use; ALL, Default and DoHide leave the panels as they are.
			Home = Walk,
			EDIT = Edit,
			ALL = 3,
			Default = 4,
			DoHide = 5,
		}

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		public enum MenuButton
		{
			AllDelete = 0,
			Exterior,
			Help,
			ChangeMode,
			Exit,
			/// <summary>
			/// Max equals the number of entries before it (5), so it can serve as a count.
			/// </summary>
			Max,
		}

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
        private FieldMessageResource _message;
        private HousingGeneralParameter _housingContext;
		private UICanvas _uiCanvas;
		private HousingMode _mode;
		/// <summary>
		/// Icon caches, built with 32 and 1, handed to the block list and the current-block button.
		/// Destroy clears both after those panels are gone.
		/// </summary>
		private UIResourceManager _iconResourceManager = new UIResourceManager( 32 );
		private UIResourceManager _currentIconResourceManager = new UIResourceManager( 1 );

		private const int ButtonWidth = 150;
		private const int ButtonHeight = 40;

		//--------------------------------------------------------------------
		public LegacyUIHousingMenu( UICanvas uiCanvas , HousingGeneralParameter housingContext , LegacyUICreator uiCreator , FieldMessageResource message )
		{
			_message = message;
			_uiCanvas = uiCanvas;
            _housingContext = housingContext;
			CreateObjects( uiCreator );
			LocateObjects();
		}
		
		//--------------------------------------------------------------------
		private void CreateObjects( LegacyUICreator uiCreator )
		{
			// The button row, height slider, select menu, current-block button, delete menu and
			// the controls created last are parented to the main canvas transform. The block list,
			// settings, exterior, room size, adjust and blueprint menus go on a second canvas
			// fetched from UICanvasManager.
			buttons = new LegacyUIHousingMenuButtons( _uiCanvas.canvasTransform , uiCreator , _message );
			heightSlider = new LegacyUIHousingHeightSlider( _uiCanvas.canvasTransform , uiCreator , _message );

			selectMenu = new LegacyUIHousingSelectMenu( _uiCanvas.canvasTransform , uiCreator , _message );
			selectMenu.SetAnchor( RectTransformAnchor.LowerLeft );
			selectMenu.SetActive( false );

			currentBlockButton = new LegacyUICurrentHousingBlockButton( _uiCanvas.canvasTransform , uiCreator , _currentIconResourceManager , _message );
			currentBlockButton.SetAnchor( RectTransformAnchor.LowerRight );

			UICanvas uiCanvas2 = UICanvasManager.getInstance().getCanvas( 16 );
			blockListMenu = new LegacyUIHousingBlockListMenu( uiCanvas2 , uiCreator , _iconResourceManager , _message );
			blockListMenu.SetActive( false );

			blockSettingMenu = new LegacyUIHousingBlockSettingMenu( uiCanvas2 , _housingContext , uiCreator , _message );
			blockSettingMenu.SetActive( false );

			exteriorMenu = new LegacyUIHousingExteriorMenu( uiCanvas2 , _housingContext , uiCreator , _message );
			exteriorMenu.SetAnchor( RectTransformAnchor.LowerRight );
			exteriorMenu.DeactiveAll();

			roomSizeMenu = new LegacyUIHousingRoomSizeChanger( uiCanvas2 , _housingContext , uiCreator , _message );
			roomSizeMenu.SetAnchor( RectTransformAnchor.LowerRight );
			roomSizeMenu.DeactiveAll();

			blockAdjustWindow = new LegacyUIHousingBlockSettingsAdjustWindow( uiCanvas2 , uiCreator , _message );
			blockAdjustWindow.SetActive( false );

			deleteMenu = new LegacyUIHousingDeleteMenu( _uiCanvas.canvasTransform , uiCreator , _message );
			deleteMenu.SetActive( false );

			locateCounterMenu = new LegacyUIHousingLocateCounter( _uiCanvas.canvasTransform , uiCreator , _message );
			continuousToggle = new LegacyUIHousingContinuousLocateMenu( _uiCanvas.canvasTransform , uiCreator , _message );
			gridPositionView = new LegacyUIHousingSelectGridPosition( _uiCanvas.canvasTransform , uiCreator , _message );
			undoRedoButton = new LegacyUIHousingUndoRedoButton( _uiCanvas , uiCreator , _message );
			blueprintMenu = new LegacyUIHousingEditBlueprintMenu( uiCanvas2 , _message , uiCreator );
			// The target menu takes the field and its managers from the housing context, so the
			// context's fieldMain and fieldContext must already be set.
			targetMenu = new LegacyUIHousingTargetMenu( _uiCanvas , uiCreator , _housingContext.fieldMain , _housingContext.fieldContext.characterManager , _housingContext.fieldContext.actionPointManager , _message );
		}

		//--------------------------------------------------------------------
		public void Update()
		{
			// Only panels with per-frame work are ticked here, and the null checks turn this into
			// a no-op after Destroy.
			if ( currentBlockButton != null ){ currentBlockButton.Update(); }
			if ( heightSlider != null ){ heightSlider.Update(); }
			if ( exteriorMenu != null ){ exteriorMenu.Update(); }
			if ( roomSizeMenu != null ){ roomSizeMenu.Update(); }
			if ( blueprintMenu != null ){ blueprintMenu.Update(); }
		}
	
		//--------------------------------------------------------------------
		public void Destroy()
		{
			if ( targetMenu != null )
			{
				targetMenu = null;
			}

			if ( blueprintMenu != null )
			{
				blueprintMenu.Destroy();
				blueprintMenu = null;
			}

			if ( undoRedoButton != null )
			{
				undoRedoButton.Destroy();
				undoRedoButton = null;
			}

			if ( gridPositionView != null )
			{
				gridPositionView.Destroy();
				gridPositionView = null;
			}

			if ( continuousToggle != null )
			{
				continuousToggle.Destroy();
				continuousToggle = null;
			}

			if ( locateCounterMenu != null )
			{
				locateCounterMenu.Destroy();
				locateCounterMenu = null;
			}

			if ( blockAdjustWindow != null )
			{
				blockAdjustWindow.Destroy();
				blockAdjustWindow = null;
			}
			
			if ( buttons != null )
			{
				buttons.Destroy();
				buttons = null;
			}

			if ( heightSlider != null )
			{
				heightSlider.Destroy();
				heightSlider = null;
			}

			if ( selectMenu != null )
			{
				selectMenu.Destroy();
				selectMenu = null;
			}

			if ( currentBlockButton != null )
			{
				currentBlockButton.Destroy();
				currentBlockButton = null;
			}

			if ( blockListMenu != null )
			{
				blockListMenu.Destroy();
				blockListMenu = null;
			}

			if ( blockSettingMenu != null )
			{
				blockSettingMenu.Destroy();
				blockSettingMenu = null;
			}

			if ( roomSizeMenu != null )
			{
				roomSizeMenu.Destroy();
				roomSizeMenu = null;
			}

			if( exteriorMenu != null )
			{
				exteriorMenu.Destroy();
				exteriorMenu = null;
			}

			if ( deleteMenu != null )
			{
				deleteMenu.Destroy();
				deleteMenu = null;
			}

			if ( popupWindow != null )
			{
				popupWindow.setDestroyImmediately();
				popupWindow = null;
			}

			if ( webView != null )
			{
				webView.setDestroyImmediately();
				webView = null;
			}

			// The icon caches are cleared last, after the block list and current-block button that
			// draw from them have been destroyed.
			_currentIconResourceManager.deleteAll();
			_iconResourceManager.deleteAll();
		}

		//--------------------------------------------------------------------
		public void LocateObjects()
		{
			// The positions below are built from these canvas edges plus fixed pixel offsets.
			float right = _uiCanvas.getCoords().getRightX();
			float bottom = _uiCanvas.getCoords().getBottomY();
			float left = _uiCanvas.getCoords().getLeftX();
			float top = _uiCanvas.getCoords().getTopY();

			// The counter is placed first because the button row reads its position back; with top
			// 0, its y is -108.
			locateCounterMenu.SetPosition( 
				-right ,
				-108.0f - top );

			// Centres the row under the counter. With the counter at -108, its height 86 and a row
			// 40 tall, y = -108 - 43 - 20 = -171. x moves left from the right edge by half the
			// row's width.
			buttons.SetPosition( 
				-buttons.GetSize().x*0.5f-right ,
				locateCounterMenu.GetPosition().y - locateCounterMenu.GetHeight()*0.5f - buttons.GetSize().y*0.5f );

			heightSlider.SetPosition( 
				left + ( 50 ) , // 50は画面端からの固定値
				0 );
			currentBlockButton.SetPosition(
				-60 - right ,
				+65 + bottom );
			continuousToggle.SetPosition(
				-210 - right ,
				+65 + bottom );
			gridPositionView.SetPosition(
				-20 - right ,
				+160 + bottom );

			// Offset inward by half the panel's own size from the right and bottom edges, so a
			// larger panel moves further in; room size and the adjust window below follow the same
			// rule.
			exteriorMenu.SetPosition( 
				-exteriorMenu.GetSize().x * 0.5f - right , 
				exteriorMenu.GetSize().y * 0.5f + bottom );

			roomSizeMenu.SetPosition( 
				-roomSizeMenu.GetSize().x * 0.5f - right , 
				roomSizeMenu.GetSize().y * 0.5f + bottom );

			float posX = blockAdjustWindow.GetSize().x * ( -0.5f);
			float posY = blockAdjustWindow.GetSize().y * 0.5f;

			blockAdjustWindow.SetPosition(
				posX - right ,
				posY + bottom );

			// The undo/redo and blueprint panels run their own layout instead of being given a
			// position here.
			undoRedoButton.LocateObjects();
			blueprintMenu.Locate();
		}

		//--------------------------------------------------------------------
		//--------------------------------------------------------------------
		// set / get
		//--------------------------------------------------------------------
		//--------------------------------------------------------------------

		//--------------------------------------------------------------------
		public void SetMenuType( HousingMode mode )
		{
			_mode = mode;
			// Every mode is passed on to the button row, including ALL, Default and DoHide, which
			// change no panel in the switch below.
			buttons.SetMenuType( _mode );

			switch( _mode ){
			case HousingMode.Edit:
				{
					// Edit shows the editing tools and leaves selectMenu in whatever state it had.
					heightSlider.SetActive( true );
					currentBlockButton.SetActive( true );
					continuousToggle.SetActive( true );
					gridPositionView.SetActive( true );
					undoRedoButton.SetActive( true );
					locateCounterMenu.SetActive( true );
				}break;

			case HousingMode.Walk:
				{
					// Walk hides the editing tools but keeps the placement counter visible;
					// PreviewEdit below hides the counter as well.
					heightSlider.SetActive( false );
					selectMenu.SetActive( false );
					currentBlockButton.SetActive( false );
					continuousToggle.SetActive( false );
					gridPositionView.SetActive( false );
					undoRedoButton.SetActive( false );
					locateCounterMenu.SetActive( true );
				}break;

			case HousingMode.PreviewEdit:
				{
					heightSlider.SetActive( false );
					selectMenu.SetActive( false );
					currentBlockButton.SetActive( false );
					continuousToggle.SetActive( false );
					gridPositionView.SetActive( false );
					undoRedoButton.SetActive( false );
					locateCounterMenu.SetActive( false );
				}break;

			default:
				break;
			}
		}

		//--------------------------------------------------------------------
		public void SetEnableControl(bool b)
		{
			// Forwards the flag to seven panels. The exterior, room size, block list, block
			// setting and adjust menus are not switched here, and neither are the counter, grid
			// view, delete and target menus.
			buttons.SetEnableControl( b );
			currentBlockButton.SetEnableControl( b );
			selectMenu.SetEnableControl( b );
			heightSlider.SetEnableControl( b );
			continuousToggle.SetEnableControl( b );
			undoRedoButton.SetEnableControl( b );
			blueprintMenu.SetEnableControl( b );
		}
	}
}
