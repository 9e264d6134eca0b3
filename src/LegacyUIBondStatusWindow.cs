/*
 * Slide-in window holding a tabbed bond panel: a black nine-patch base, a strip of tab buttons
 * above it and a contribution button at the top right. The constructor builds these but no list;
 * each list is created the first time ChangeTab selects its tab. The status list is fed the master
 * tables and config given at construction. SetBondData must come before ChangeTab or
 * UpdateItemList, which pass _bondData on. ChangeTab must run before the first Update or
 * SetPrevScrollPosition, since those call the active tab's list directly. Update, called every
 * frame, forwards to that list and then fires the contribution callback or switches tab.
 */
using UnityEngine;

namespace Briletro {
	public class LegacyUIBondStatusWindow
		: IUIAnimationLoop
	{
		// タブのサイズ.
		private const float	TabWidth		= 256.0f;
		/// <summary>
		/// Height of the tab strip; the base image and the lists get the window height minus this,
		/// e.g. 600 - 64 = 536.
		/// </summary>
		private const float TabHeight		= 64.0f;
		public const float Width			= 512.0f;
		public const float Height			= 600.0f;

		public enum TabType
		{
			Status,
			Buff,
			/// <summary>
			/// Max counts the tab kinds and is not itself a tab.
			/// </summary>
			Max,
		}

		public delegate void OnPointerUpContributionCallBack();
		/// <summary>
		/// Invoked from Update when the contribution button reports a push; may be left null.
		/// </summary>
		public OnPointerUpContributionCallBack	pointerUpZellContributionCallBack;

		private FieldMessageResource			_message						= null;

		private MasterDatas						_masterDatas					= null;
		private GameConfigData					_gameConfigData					= null;
		private LegacyUICreator					_uiCreator						= null;

		private LegacyUIAnimationObjectNew		_animObject						= null;
		private LegacyUIRawImage				_baseImage						= null;

		/// <summary>
		/// One button per tab, indexed by TabType value; holds one or two entries depending on
		/// network version.
		/// </summary>
		private LegacyUIRawImageButton[]		_tabButtons						= null;
		// 表示するタブ.
		private TabType							_tabType						= TabType.Status;

		private LegacyUIBondStatusItemList	_uiBondStatusItemList		= null;
		private LegacyUIBondStatusBuffItemList	_uiBondStatusBuffItemList	= null;

		private LegacyUIRawImageButton		_contributionButton			= null;

		/// <summary>
		/// Set by SetBondData and handed to whichever list is refreshed.
		/// </summary>
		private BondData						_bondData						= null;

		public LegacyUIBondStatusWindow( RectTransform parent, FieldMessageResource message, MasterDatas masterDatas, GameConfigData gameConfigData, LegacyUICreator uiCreator )
		{
			_message				= message;
			_masterDatas			= masterDatas;
			_gameConfigData			= gameConfigData;
			_uiCreator				= uiCreator;
			// Root of the window; it starts hidden until SetActive(true), and this window is
			// registered as its loop object.
			_animObject				= new LegacyUIAnimationObjectNew( parent, string.Empty );
			_animObject				.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight );
			_animObject				.SetAnchor( RectTransformAnchor.MiddleRight );
			_animObject				.SetActive( false );
			_animObject				.SetLoopObject( this );

			RectTransform			baseTransform	= _animObject.GetTransform();

			Object					resource		= UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );

			_baseImage				= new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_baseImage				.SetParent( baseTransform );
			_baseImage				.SetAnchor( RectTransformAnchor.Bottom );
			_baseImage				.SetImage( resource );
			_baseImage				.SetUVPixel( 426, 290, 16, 10 );
			_baseImage				.SetNinePatchBorder( 8.0f, 0.0f, 8.0f, 8.0f );
			_baseImage				.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			_baseImage				.SetAlphaColor( 0.75f );

			// Two tabs from network version 44 with the buff tab, otherwise one; CreateTabs
			// stretches a single tab to full width.
			int						tabCount;
			// 見た目だけだけど...ネットワーク的には43までは増加経験値の概念がないので、タブを出さない.
			// そのままだと上部の余白が足りなくなってしまうので、余白になるように隠れているタブを表示しておく.
			if( gameConfigData.IsNetworkVersionLater( 44 ) )
			{
				tabCount			= 2;
			}
			else
			{
				tabCount			= 1;
			}
			CreateTabs( baseTransform, tabCount, uiCreator );
			// Tab 0 is always the status tab; tab 1 gets its text only when it exists.
			_tabButtons[ 0 ].SetText( message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_STATUS_TAB_BOND_STATUS ) );
			if( tabCount > 1 )
			{
				_tabButtons[ 1 ].SetText( message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_STATUS_TAB_BOND_BUFF ) );
			}

			_contributionButton			= new LegacyUIRawImageButton( uiCreator );
			_contributionButton		.SetParent( baseTransform );
			_contributionButton		.SetAnchor( RectTransformAnchor.TopRight );
			_contributionButton		.baseImage.SetImage( resource );
			_contributionButton		.baseImage.SetUVPixel( 268, 250, 44, 44 );
			_contributionButton		.baseImage.SetNinePatchBorder( 21.0f, 21.0f, 21.0f, 21.0f );
			_contributionButton		.baseImage.SetColor( UIGlobal.IMAGE_COLOR_ORANGE );
			_contributionButton		.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			_contributionButton		.SetSize( 120.0f, 50.0f );
			// The collider is 80 tall against a 50 tall image, so touches a little above or below
			// the drawn button still register.
			_contributionButton		.SetColliderSize( 120.0f, 80.0f );
			_contributionButton		.SetPosition( -77.0f, 37.0f );
			_contributionButton		.SetFontSize( 16 );
			_contributionButton		.SetText( message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_ZELL_CONTRIBUTION_BUTTON ) );

			// Sizes and places the base image and tabs; no list exists yet, so only those are
			// affected.
			SetSize( Width, Height );
		}

		public void Destroy()
		{
			// Either list may still be null if its tab was never opened.
			if( _uiBondStatusItemList != null )
			{
				_uiBondStatusItemList.Destroy();
				_uiBondStatusItemList	= null;
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList.Destroy();
				_uiBondStatusBuffItemList	= null;
			}

			if( _animObject != null )
			{
				_animObject.Destroy();
				_animObject				= null;
			}
		}

		public void Update()
		{
			// ステータスごとにアップデート.
			switch( _tabType )
			{
			// Only the visible list is updated each frame; the hidden one is left as it was.
			case TabType.Status:
				_uiBondStatusItemList.Update();
				break;

			case TabType.Buff:
				_uiBondStatusBuffItemList.Update();
				break;
			}

			// 貢献度ボタン押下.
			if( _contributionButton.GetPushedFlag() )
			{
				if( pointerUpZellContributionCallBack != null )
				{
					pointerUpZellContributionCallBack();
				}
			}
			else
			{
				// タブ切り替え.
				for( int i = 0; i < _tabButtons.Length; ++i )
				{
					// 現在と同じタブなら切り替えしない.
					if( _tabType == (TabType)i ) continue;
					// The break limits the window to one tab switch per frame.
					if( _tabButtons[ i ].GetPushedFlag() )
					{
						SoundManager.PlaySE( 1004 );
						ChangeTab( (TabType)i );
						break;
					}
				}
			}
		}

		/// <summary>
		/// タブ切り替え.
		/// </summary>
		public void ChangeTab( TabType tabType )
		{
			// Both buttons are read before _tabType changes; if tabType is the current tab, both
			// refer to one button, which ends up highlighted because the new-tab colors are
			// applied second.
			LegacyUIRawImageButton	prevTabButton	= _tabButtons[ (int)_tabType ];
			LegacyUIRawImageButton	nextTabButton	= _tabButtons[ (int)tabType ];
			// 前回タブ.
			prevTabButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
			prevTabButton.baseImage.SetAlphaColor( 0.75f );
			prevTabButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
			prevTabButton.SetTextOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
			// 新規タブ.
			nextTabButton.baseImage.SetColor( UIGlobal.IMAGE_COLOR_ORANGE );
			nextTabButton.baseImage.SetAlphaColor( 0.75f );
			nextTabButton.SetTextColor( new Color32( 255, 255, 204, 255 ) );
			nextTabButton.SetTextOutlineColor( new Color32( 180, 77, 6, 255 ) );

			_tabType	= tabType;

			switch( _tabType )
			{
			case TabType.Status:
				// Created on first use and sized to the base image, which already excludes the tab
				// strip.
				if( _uiBondStatusItemList == null )
				{
					_uiBondStatusItemList				= new LegacyUIBondStatusItemList( _baseImage.GetRectTransform(), _message, _uiCreator );
					_uiBondStatusItemList		.SetSize( _baseImage.GetSize().x, _baseImage.GetSize().y );
				}
				// The contents are rebuilt on every switch, so returning to a tab shows current
				// data.
				UpdateItemListForStatus();
				break;

			case TabType.Buff:
				if( _uiBondStatusBuffItemList == null )
				{
					_uiBondStatusBuffItemList			= new LegacyUIBondStatusBuffItemList( _baseImage.GetRectTransform(), _message, _uiCreator );
					_uiBondStatusBuffItemList	.SetSize( _baseImage.GetSize().x, _baseImage.GetSize().y );
				}
				UpdateItemListForBuff();
				break;
			}

			// 各リスト表示制御.
			if( _uiBondStatusItemList != null )
			{
				// Both lists are toggled so that only the one for _tabType stays visible.
				_uiBondStatusItemList		.SetActive( _tabType == TabType.Status );
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList	.SetActive( _tabType == TabType.Buff );
			}
		}

		/// <summary>
		/// 表示中のタブのアイテムリスト更新.
		/// </summary>
		public void UpdateItemList()
		{
			// Refreshes only the active tab's list; the other one is rebuilt when ChangeTab next
			// shows it.
			switch( _tabType )
			{
			case TabType.Status:
				UpdateItemListForStatus();
				break;

			case TabType.Buff:
				UpdateItemListForBuff();
				break;
			}
		}

		/// <summary>
		/// 直前に表示していたスクロール位置へ戻す.
		/// </summary>
		public void SetPrevScrollPosition()
		{
			switch( _tabType )
			{
			case TabType.Status:
				_uiBondStatusItemList.SetPrevScrollPosition();
				break;

			case TabType.Buff:
				_uiBondStatusBuffItemList.SetPrevScrollPosition();
				break;
			}
		}

		/// <summary>
		/// Only stores the reference; nothing is redrawn until ChangeTab or UpdateItemList.
		/// </summary>
		public void SetBondData( BondData bondData )
		{
			_bondData	= bondData;
		}

		public void SetActive( bool b )
		{
			_animObject.SetActive( b );
		}

		public void SetPosition( float x, float y )
		{
			_animObject.SetPosition( x, y );
		}

		public void SetSize( float width, float height )
		{
			// The root takes the full size, while the base image and any existing list take the
			// height minus the tab strip; objects are then repositioned.
			_animObject				.SetSize( width, height );
			// 上部にタブ領域を空ける.
			_baseImage				.SetSize( width, height - TabHeight );
			if( _uiBondStatusItemList != null )
			{
				_uiBondStatusItemList			.SetSize( width, height - TabHeight );
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList		.SetSize( width, height - TabHeight );
			}

			LocateObjects();
		}

		public Vector2 GetSize()
		{
			return _animObject.GetSize();
		}

		public void SetEnableControl( bool b )
		{
			// Buttons get the Reserve form of the call, while each list stores the value as its
			// own enable state.
			for( int i = 0; i < _tabButtons.Length; ++i )
			{
				_tabButtons[ i ].SetEnableControlReserve( b );
			}
			if( _uiBondStatusItemList != null )
			{
				_uiBondStatusItemList		.SetEnableControl( b );
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList	.SetEnableControl( b );
			}
			_contributionButton			.SetEnableControlReserve( b );
		}

		public void TotalizedEnableStatedChanged( bool enable )
		{
			// Passes the combined state on; each list enables itself only if its own
			// SetEnableControl value allows it.
			for( int i = 0; i < _tabButtons.Length; ++i )
			{
				_tabButtons[ i ].SetEnableControl( enable );
			}
			if( _uiBondStatusItemList != null )
			{
				_uiBondStatusItemList.TotalizedEnableStatedChanged( enable );
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList.TotalizedEnableStatedChanged( enable );
			}
			_contributionButton.SetEnableControl( enable );
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
			// Opening enables and closing disables every tab, each existing list and the
			// contribution button.
			SetEnableControl( true );
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
			SetEnableControl( false );
		}

		public bool IsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void UpdateLoopAnimation( float t )
		{
			// Either list may be null until its tab is first opened, so each is checked.
			if( _uiBondStatusItemList != null )
			{
				_uiBondStatusItemList.UpdateLoopAnimation( t );
			}
			if( _uiBondStatusBuffItemList != null )
			{
				_uiBondStatusBuffItemList.UpdateLoopAnimation( t );
			}
		}

		void CreateTabs( RectTransform parent, int tabCount, LegacyUICreator uiCreator )
		{
			Object	resource	= UIResource.getResource( UIResource.NUM.TITLE_ILLUST_ALPHA );

			// タブ作成.
			_tabButtons		= new LegacyUIRawImageButton[ tabCount ];
			for( int i = 0; i < _tabButtons.Length; ++i )
			{
				LegacyUIRawImageButton	tabButton	= new LegacyUIRawImageButton( uiCreator );
				tabButton		.SetParent( parent );
				tabButton		.SetAnchor( RectTransformAnchor.Top );
				tabButton		.baseImage.SetImage( resource );
				tabButton		.baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
				tabButton		.baseImage.SetAlphaColor( 0.75f );
				tabButton		.SetSize( TabWidth, TabHeight );
				tabButton		.SetColliderSize( TabWidth, TabHeight );
				tabButton		.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
				tabButton		.SetFontSize( 20 );
				// Tab 0 uses the rounded-corner region, the last tab uses the same region mirrored
				// 180 degrees about Y so its rounding faces the other side, and any tab between
				// uses a small square region.
				if( i == 0 )
				{
					// ウィンドウの左端なら左辺と上辺の表示は丸くしたいので、UVサイズも丸くする.
					tabButton		.baseImage.SetUVPixel( 374, 244, 23, 23 );
					tabButton		.baseImage.SetNinePatchBorder( 22, 22, 1, 1 );
				}
				else if( i == ( _tabButtons.Length - 1 ) )
				{
					// ウィンドウの右端なら下辺と右辺の表示は丸くしたいので、
					// 一度角が逆になるように回転させて、UVサイズをUV回転させて、回転角度に戻す.
					tabButton		.baseImage.SetUVPixel( 374, 244, 23, 23 );
					tabButton		.baseImage.SetNinePatchBorder( 22, 22, 1, 1 );
					tabButton		.baseImage.SetRotation( 0.0f, 180.0f, 0.0f );
				}
				else
				{
					tabButton		.baseImage.SetUVPixel( 392, 244, 6, 6 );
					tabButton		.baseImage.SetNinePatchBorder( 2, 2, 2, 2 );
				}

				_tabButtons[ i ]	= tabButton;
			}

			// A single tab spans the full 512 width instead of 256.
			if( tabCount == 1 )
			{
				LegacyUIRawImageButton	tabButton	= _tabButtons[ 0 ];
				tabButton.SetSize( Width, TabHeight );
				tabButton.SetColliderSize( Width, TabHeight );
			}
		}

		void LocateObjects()
		{
			// The base is anchored at the bottom, so centering it at half its height puts its
			// bottom edge on the window's bottom.
			_baseImage		.SetPosition( 0.0f, _baseImage.GetSize().y * 0.5f );
			if( _tabButtons.Length == 1 )
			{
				LegacyUIRawImageButton	tabButton	= _tabButtons[ 0 ];
				// A single full-width tab is centered horizontally, 32 below the top.
				tabButton		.SetPosition( 0.0f, -( tabButton.GetSize().y * 0.5f ) );
			}
			else
			{
				for( int i = 0; i < _tabButtons.Length; ++i )
				{
					LegacyUIRawImageButton	tabButton	= _tabButtons[ i ];
					// Tabs hang from the top anchor, laid left to right: with two 256 wide tabs,
					// i=0 gets x=-128 and i=1 gets x=128, both at y=-32.
					tabButton		.SetPosition( -( tabButton.GetSize().x * 0.5f ) + ( i * TabWidth ), -( tabButton.GetSize().y * 0.5f ) );
				}
			}
		}

		void UpdateItemListForStatus()
		{
			_uiBondStatusItemList		.UpdateItemList( _bondData, _masterDatas, _gameConfigData );
		}

		void UpdateItemListForBuff()
		{
			// Unlike the status list, the buff list is not given the config data.
			_uiBondStatusBuffItemList	.UpdateItemList( _bondData, _masterDatas );
		}
	}
}
