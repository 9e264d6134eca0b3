/*
 * Shows a sliding blueprint selection window: a menu window with Cancel and Decide buttons laid
 * over a vertical scroll list of five reusable row buttons. The constructor builds everything
 * hidden. Rows are fed in through SetItemData, the window is shown and hidden with
 * StartOpenAnimation and StartCloseAnimation, and button presses are read by polling
 * GetPushedCancel and GetPushedDecide. Pointer releases arrive through the table-view listener,
 * which picks the tapped row and stores its item data in selectedItemData. The Decide button's
 * allowed state is kept in _enableDecideButton, so SetEnableControl never turns Decide on unless
 * it was explicitly allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
	public class LegacyUIHousingEditBlueprintSelect : IUIAnimationLoop, LegacyUITableViewListener {
		public const int Width = 612;
		public const int Height = 572;
		public const int ScrollAreaWidth = 508;
		public const int ScrollAreaHeight = 400;

		/// <summary>
		/// The values double as indices into the window's button array: Cancel is 0, Decide is 1,
		/// and Max (2) is the count passed to CreateButtons.
		/// </summary>
		private enum WindowButton {
			Cancel,
			Decide,
			Max
		}

		/// <summary>
		/// Item data of the current selection; it is null until a row is picked and becomes null
		/// again after InitSelectedFrame.
		/// </summary>
		private ItemData _itemData = null;
		private FieldMessageResource _message = null;
		private LegacyUIListBase< UIRoomBlueprintItemData, LegacyUIRoomBlueprintButton>					_scrollArea			= null;	
		private LegacyUIAnimationObjectNew					_animObject			= null;
		private LegacyUIMenuWindow							_window				= null;
		/// <summary>
		/// siblingId of the selected row's data, or -1 when nothing is selected; SelectItem also
		/// passes it to GetData as a data index, so it is treated as the data's position in the
		/// list.
		/// </summary>
		private int											_oldSelectedSiblingId = -1;
		/// <summary>
		/// Remembered so that SetEnableControl(true) keeps Decide disabled unless
		/// SetEnableDecideButtton(true) was called.
		/// </summary>
		private bool										_enableDecideButton = false;


		public ItemData selectedItemData { get { return _itemData; } }


		/// <summary>
		/// Constructor.
		/// </summary>
		public LegacyUIHousingEditBlueprintSelect( RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator ) {
			_message    = message;
			// The animation object owns the root transform. The window and scroll area are created
			// as its children, so they move with it.
			_animObject = new LegacyUIAnimationObjectNew( parent, "BlueprintSelect" );
			_animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft );
			_animObject.SetAnchor( RectTransformAnchor.MiddleCenter );
			_animObject.SetActive( false );
			_animObject.SetLoopObject( this );
						
			RectTransform rt = _animObject.GetTransform();			
			CreateWindow( rt, uiCreator );
			
			_scrollArea = new LegacyUIListBase<UIRoomBlueprintItemData, LegacyUIRoomBlueprintButton>( rt, "ScrollArea" );
			_scrollArea.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical, 512, 136, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			// Reuse plus this callback lets the five buttons be recycled: the list calls
			// UpdateItem to refill a view slot with whichever data index scrolls into it.
			_scrollArea.updateItemCallBack = UpdateItem;
			_scrollArea.SetReuse( true );
			// Five buttons are built no matter how much data there is; reuse covers any larger
			// number of rows.
			CreateMenuItems( 5, uiCreator );
			
			_window.SetTitle( _message.housingNpcuiMessage.GetMessage(12011) );
			
			SetSize( Width, Height );
			LocateObjects();
		}


		/// <summary>
		/// Creates main window.
		/// </summary>
		private void CreateWindow( RectTransform parent, LegacyUICreator uiCreator ) {
			_window = new LegacyUIMenuWindow( parent, uiCreator );
			// CreateButtons must run before InitWindowButton, because InitWindowButton addresses
			// the buttons by index.
			_window.CreateButtons( (int)WindowButton.Max );
			InitWindowButton( WindowButton.Cancel );
			InitWindowButton( WindowButton.Decide );
		}
		private void InitWindowButton( WindowButton button ) {
			string							text		= string.Empty;
			int								width		= 0;
			int								x			= 0;
			// Invalid is left only if an unhandled value such as Max is passed, and width and x
			// would then stay 0.
			LegacyUIMenuWindow.ButtonType	buttonType	= LegacyUIMenuWindow.ButtonType.Invalid;
			switch ( button ) {
				case WindowButton.Cancel :
				{
					text		= _message.housingNpcuiMessage.GetMessage(10023);
					width		= 152;
					// Cancel and Decide mirror each other: both are 152 wide, centred at -170 and
					// +170.
					x			= -170;
					buttonType	= LegacyUIMenuWindow.ButtonType.Cancel;
				}
				break;
				case WindowButton.Decide :
				{
					text		= _message.housingNpcuiMessage.GetMessage(10022);
					width		= 152;
					x			= 170;
					buttonType	= LegacyUIMenuWindow.ButtonType.Normal;
				}
				break;
			}
			int index = (int)button;
			_window.SetButton( index, buttonType, text );
			_window.SetButtonSize( index, width );
			_window.SetButtonPosition( index, x );
		}


		/// <summary>
		/// Sets size.
		/// </summary>
		public void SetSize( float width, float height ) {
			_animObject.SetSize( width, height );
			_window.SetSize( width, height );
		}
		
		/// <summary>
		/// Sets position.
		/// </summary>
		public void SetPosition( float x, float y ) {
			_animObject.SetPosition( x, y );
			LocateObjects();
		}
		
		/// <summary>
		/// Locates objects.
		/// </summary>
		private void LocateObjects() {
			// The children stay at the origin of the animation object; SetPosition moves only the
			// animation object itself.
			_window.SetPosition( 0.0f, 0.0f );
			_scrollArea.SetPosition( 0.0f, 0.0f );
		}



		/// <summary>
		/// Creates menu items.
		/// </summary>
		private void CreateMenuItems( int num, LegacyUICreator uiCreator ) {
			_scrollArea.CreateMenuItems( num );
			RectTransform contentRt = _scrollArea.GetContentRectTransform();
			
			for ( int i = 0; i < num; i ++ ) {
				LegacyUIRoomBlueprintButton item;
				// Only button 0 is built from scratch. The rest are Instantiate clones of button
				// 0's GameObject, rewrapped by Duplicate, so button 0 must be added before any
				// clone is made.
				if( i < 1 ) {
					item = new LegacyUIRoomBlueprintButton( contentRt );
					item.CreateObjects( uiCreator );
				} else {
					GameObject copyRes = GameObject.Instantiate( _scrollArea.GetItem( 0 ).gameObject );
					item = new LegacyUIRoomBlueprintButton();
					item.Duplicate( contentRt, copyRes );
				}
				_scrollArea.AddScrollItem( item );
			}
		}
		
		
		/// <summary>
		/// Destroy this instance.
		/// </summary>
		public void Destroy() {
			if ( _scrollArea != null ) {
				_scrollArea.Destroy();
				_scrollArea = null;
			}
			
			if ( _animObject != null ) {
				_animObject.Destroy();
				_animObject = null;
			}
		}

		
		//==============================================================
		// 動作関係.
		//==============================================================
		/// <summary>
		/// 現在選択中のフレームを初期化する.
		/// </summary>
		public void InitSelectedFrame() {
			// Clears isSelect in every data entry, not only in the visible buttons, and then
			// re-initialises the list; Decide's enabled state is left as it was.
			_itemData = null;
			_oldSelectedSiblingId =  -1;
			int count = _scrollArea.GetDataCount();
			for( int i = 0; i < count; i++ ) {
				_scrollArea.GetData( i ).isSelect = false;
			}
			_scrollArea.InitList();
		}
		
		public void SetItemData( UIRoomBlueprintItemData[] a_data ) {
			// Replaces all rows. The selection fields are not reset here, so InitSelectedFrame is
			// what drops a previous choice.
			_scrollArea.ClearData();
			
			for ( int i = 0; i < a_data.Length; i ++ ) {
				_scrollArea.AddData( a_data[ i ] );
			}
			_scrollArea.InitList();
		}
		
			
		/// <summary>
		/// 更新.
		/// </summary>
		public void Update(){
			_scrollArea.Update();
		}

		/// <summary>
		/// 開く動作を開始する.
		/// </summary>
		public void StartOpenAnimation() {
			_animObject.StartOpenAnimation();
			// Controls are enabled on open, but Decide still stays off unless _enableDecideButton
			// is true.
			SetEnableControl( true );
		}
		
		/// <summary>
		/// 閉じる動作を開始する.
		/// </summary>
		public void StartCloseAnimation() {
			_animObject.StartCloseAnimation();
			SetEnableControl( false );
		}
		
		/// <summary>
		/// 開閉動作中か.
		/// </summary>
		public bool IsAnimation() {
			return _animObject.IsAnimation();
		}
		
		/// <summary>
		/// 入力可能かを設定する.
		/// </summary>
		public void SetEnableControl( bool b ) {
			_scrollArea.SetEnableControl(b);
			
			_window.GetButton( 0 ).SetEnableControl(b);
			// Indices 0 and 1 are Cancel and Decide, as in WindowButton.
			_window.GetButton( 1 ).SetEnableControl(b && _enableDecideButton );
		}

		/// <summary>
		/// ループアニメーションのために呼ばれる更新処理.
		/// </summary>
		/// <param name="t">Time.</param>
		public void UpdateLoopAnimation( float t ){
			_scrollArea.UpdateLoopAnimation( t );
		}
		/// <summary>
		/// リストの更新コールバック(RingScroll).
		/// </summary>
		public void UpdateItem( int startIndex, int allIndex ) {
			// startIndex is a view slot among the reused buttons and allIndex is the data
			// position; for example, with data 7 scrolled into slot 2, button 2 is given data 7.
			LegacyUIRoomBlueprintButton button = _scrollArea.GetItem(startIndex);
			UIRoomBlueprintItemData recipeData = _scrollArea.GetData( allIndex );
			
			button.SetRecipeData(recipeData);
		}
		
		/// <summary>
		/// OnPointerDownExEntryコールバック.
		/// </summary>
		public void OnPointerDown( PointerEventData e, int viewIndex ) {
		}
		
		/// <summary>
		/// OnPointerUpExEntryコールバック.	
		/// </summary>
		public void OnPointerUp( PointerEventData e, int viewIndex ) {
			// Walks the pooled buttons and selects the first active one whose base area was
			// released on; viewIndex is not used.
			for ( int i = 0; i < _scrollArea.GetItemCount(); i ++ ) {
				LegacyUIRoomBlueprintButton button = _scrollArea.GetItem( i );
				if( !button.IsActive() ) {
					continue;
				}
				if( button.GetPushedButtonType( e ) == LegacyUIRoomBlueprintButton.PushedButtonType.Base ) {
					SelectItem( button );
					break;
				}
			}
		}

		private void SelectItem( LegacyUIRoomBlueprintButton item ) {
			// Tapping the row that is already selected does nothing, not even the sound.
			if( _oldSelectedSiblingId == item.uiData.siblingId ) {
				return;
			}
			item.uiData.isSelect = true;
			item.SetSelected( true );
			this._itemData = item.uiData.itemData;
			SoundManager.PlaySE( 1004 );
			
			// 前回選択した項目を無効にする.
			if( _oldSelectedSiblingId != -1 ) {
				UIRoomBlueprintItemData oldData = _scrollArea.GetData( _oldSelectedSiblingId );
				oldData.isSelect = false;
				for ( int i = 0; i < _scrollArea.GetItemCount(); i ++ ) {
					LegacyUIRoomBlueprintButton oldItem = _scrollArea.GetItem( i );
					if( !oldItem.IsActive() ) {
						continue;
					}
					if( oldItem.uiData == oldData ) {
						oldItem.SetSelected( false );
						break;
					}
				}
			}


			// Every new selection disables Decide, and it stays off until
			// SetEnableDecideButtton(true) is called.
			SetEnableDecideButtton( false );

			_oldSelectedSiblingId = item.uiData.siblingId;
		}

		/// <summary>
		/// 決定ボタンの制御.
		/// </summary>
		/// <param name="b">If set to <c>true</c> b.</param>
		public void SetEnableDecideButtton( bool b ) {
			LegacyUIRawImageButton decideButton = _window.GetButton( (int)WindowButton.Decide);
			decideButton.SetEnableControlAndColor( b );
			// Stored so that SetEnableControl respects it.
			_enableDecideButton = b;
		}
		
		/// <summary>
		/// Pressedの有無のチェック.
		/// </summary>
		/// <returns>The is pressed.</returns>
		public bool GetPushedCancel(){
			return _window.GetButton((int)WindowButton.Cancel).GetPushedFlag();
		}
		public bool GetPushedDecide(){
			return _window.GetButton((int)WindowButton.Decide).GetPushedFlag();
		}


	}
}
