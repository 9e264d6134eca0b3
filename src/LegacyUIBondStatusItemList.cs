/*
 * Builds a vertical scrolling list of bond status rows. The constructor creates a top-anchored
 * container, a scroll area and eight row views. UpdateItemList clears the rows and derives each
 * value from BondData and the master tables: name, level, member counts, zell and, from network
 * version 44, bond points. It then calls InitList. The scroll area calls back into UpdateItem to
 * bind a data row to a row view, so the eight views are shared across all rows. Enable state is
 * kept in _enableControl, so a later TotalizedEnableStatedChanged(true) cannot re-enable a list
 * its owner disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro {
	public class LegacyUIBondStatusItemList
		: IUIAnimationLoop
		, LegacyUITableViewListener {
		/// <summary>
		/// Width given to the scroll area at creation and again on every SetSize; SetSize changes
		/// only the height.
		/// </summary>
		const int ScrollAreaWidth = 490;
		const int ScrollAreaHeight = 470;
		/// <summary>
		/// Space reserved above the scroll area inside the container; SetSize subtracts it,
		/// together with FooterSize, from the given height.
		/// </summary>
		const float HeaderSize = 5.0f;
		const float FooterSize = 75.0f;
		private FieldMessageResource			_message;

		private GameObject						_gameObject					= null;
		private RectTransform					_rectTransform				= null;
		private LegacyUIListBase<UIBondStatusItemData, LegacyUIBondStatusItem>	_scrollArea					= null;

		/// <summary>
		/// Last value passed to SetEnableControl; TotalizedEnableStatedChanged falls back to it
		/// when asked to enable.
		/// </summary>
		private bool							_enableControl				= true;

		public LegacyUIBondStatusItemList( RectTransform parent, FieldMessageResource message, LegacyUICreator uiCreator )
		{
			_message = message;
			_gameObject				= new GameObject( string.Empty );
			_rectTransform			= _gameObject.AddComponent< RectTransform >();
			_rectTransform		.SetParent( parent, false );
			_rectTransform		.SetAnchor( RectTransformAnchor.Top );
			_scrollArea									= new LegacyUIListBase<UIBondStatusItemData, LegacyUIBondStatusItem>( _rectTransform, string.Empty );
			// The area stays 490 by 470 until SetSize replaces its height; passing this makes the
			// list its own listener, so row touches reach OnPointerDown and OnPointerUp.
			_scrollArea		.CreateScrollAreaObject( LegacyUIScrollbar.ScrollDirection.Vertical, 480, 60, ScrollAreaWidth, ScrollAreaHeight, this, uiCreator );
			// Must be set before InitList runs, because the scroll area fills its views through
			// UpdateItem.
			_scrollArea.updateItemCallBack	= UpdateItem;
            _scrollArea.SetReuse( true );

			// Eight row views are created up front and shared by every data row through
			// UpdateItem.
			CreateMenuItems( 8, uiCreator );
		}

		public void Destroy()
		{
			if( _scrollArea != null )
			{
				_scrollArea.Destroy();
				_scrollArea		= null;
			}
			// Runs after the scroll area is released; both fields are nulled so a second Destroy
			// call does nothing.
			if( _gameObject != null )
			{
				Object.DestroyImmediate( _gameObject );
				_gameObject			= null;
			}
		}

		public void Update()
		{
			_scrollArea.Update();
		}

		public void UpdateItemList( BondData bondData, MasterDatas masterDatas, GameConfigData gameConfigData )
		{
			// Rows are rebuilt on each call, and the order of the AddData calls below is the
			// display order.
			_scrollArea.ClearData();

			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NAME ), bondData.name ) );

			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_LEVEL ), bondData.bondLevel, bondData.maxBondLevel ) );

			// The max-member row passes memberMax as both shown value and gauge value, with 0 as
			// gauge maximum.
			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_MAX_MEMBER ), bondData.memberMax, 0 ) );
			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_MEMBER ), bondData.memberCount, bondData.memberMax ) );

			// 全レベルを上げ終わった時に必要なゼル.
			int	endNeedZell	= 0;
			// Sums needZell over every level-up record, giving the zell needed to finish all
			// levels; records of 100, 200 and 300 give 600, shown against totalContribution.
			for( int i = 0; i < masterDatas.masterBondLevelupData.records.Length; ++i ) {
				endNeedZell	+= masterDatas.masterBondLevelupData.records[ i ].needZell;
			}

			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_ZELL_CONTRIBUTION ), bondData.totalContribution, endNeedZell ) );

			// The record for the current level gives the zell needed for the next one; when no
			// record is found, both figures are 0.
			BondLevelupData levelupData	= masterDatas.masterBondLevelupData.GetById( bondData.bondLevel );
			int		maxLevelupZell;
			long	nextLevelupZell;
			if( levelupData != null )
			{
				maxLevelupZell		= levelupData.needZell;
				// Progress is the amount needed minus the amount still remaining: 500 needed and
				// 120 remaining puts 380 on the gauge, while the number shows 120.
				nextLevelupZell		= maxLevelupZell - bondData.needNextZell;
			}
			else
			{
				maxLevelupZell		= 0;
				nextLevelupZell		= 0;
			}

			_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NEXT_ZELL_CONTRIBUTION ), bondData.needNextZell, nextLevelupZell, maxLevelupZell ) );

			// Bond point rows are added only from network version 44; older versions get the first
			// six rows only.
			if( gameConfigData.IsNetworkVersionLater( 44 ) )
			{
				int	endNeedPoint	= 0;
				for( int i = 0; i < masterDatas.masterBondPointData.records.Length; ++i )
				{
					endNeedPoint	+= masterDatas.masterBondPointData.records[i].needPoint;
				}

				_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_BOND_POINT ), bondData.totalPoint, endNeedPoint ) );

				int		checkTotalPoint	= 0;
				int		maxLevelupPoint	= 0;
				long	nextLevelupPoint	= 0;
				// Accumulates point thresholds until the first one above totalPoint, whose record
				// is the current point level. With needs of 100 and 200 and totalPoint 150, 100 is
				// not above 150 but 300 is, so maxLevelupPoint is 200. If totalPoint reaches the
				// full sum, maxLevelupPoint comes from the last record and nextLevelupPoint stays
				// 0.
				for( int i = 0; i < masterDatas.masterBondPointData.records.Length; ++i )
				{
					BondPointData	bondPointData	= masterDatas.masterBondPointData.records[ i ];
					maxLevelupPoint	= bondPointData.needPoint;
					checkTotalPoint	+= maxLevelupPoint;
					// 累計経験値から現在のポイントレベルまでの必要経験値を算出して次のレベルまでと残りポイントを算出する.
					if( bondData.totalPoint < checkTotalPoint )
					{
						nextLevelupPoint	= maxLevelupPoint - bondData.needNextPoint;
						break;
					}
				}

				_scrollArea.AddData( CreateData( _message.bondMenuMessage.GetMessage( BondMenuMsgNo.BOND_CONTRIBUTION_MENU_MSG_BOND_STATUS_NEXT_BOND_POINT ), bondData.needNextPoint, nextLevelupPoint, maxLevelupPoint ) );
			}

			// Comes last so that the views bind to the complete row set.
			CreateList();
		}

		public void SetPrevScrollPosition()
		{
			_scrollArea.SetPrevScrollPosition();
		}

		public void SetActive( bool b )
		{
			_gameObject.SetActive( b );
		}

		public void SetSize( float width, float height )
		{
			_rectTransform.sizeDelta		= new Vector2( width, height );
			// Only the height follows the container: a height of 536 gives a 456 tall scroll area
			// (536 - 5 - 75).
			_scrollArea.SetScrollAreaAndScrollbarSize( ScrollAreaWidth, height - HeaderSize - FooterSize );
			// Puts the area's center half its height below the header, so its top edge meets the
			// header; with 456 the y is -5 - 228 = -233.
			_scrollArea.SetPosition( 0.0f, -HeaderSize - ( _scrollArea.GetScrollAreaSize().y * 0.5f ) );
		}

		public void SetEnableControl( bool b )
		{
			_enableControl		= b;
			_scrollArea.SetEnableControl( b );
		}

		/// <summary>
		/// Enabling only restores the state last set by SetEnableControl, while disabling always
		/// passes through.
		/// </summary>
		public void TotalizedEnableStatedChanged( bool enable )
		{
			if( enable )
			{
				enable		= _enableControl;
			}
			_scrollArea.SetEnableControl( enable );
		}

		public void UpdateLoopAnimation( float t )
		{
			_scrollArea.UpdateLoopAnimation( t );
		}

		/// <summary>
		/// startIndex picks the row view and allIndex the data row it should show.
		/// </summary>
		public void UpdateItem( int startIndex, int allIndex )
		{
			LegacyUIBondStatusItem	item	= _scrollArea.GetItem( startIndex );
			UIBondStatusItemData	data	= _scrollArea.GetData( allIndex );
			item.SetData( data );
		}

		public void OnPointerDown( PointerEventData e, int viewIndex )
		{
		}

		public void OnPointerUp( PointerEventData e, int viewIndex )
		{
		}

		void CreateMenuItems( int num, LegacyUICreator uiCreator )
		{
			_scrollArea.CreateMenuItems( num );

			RectTransform		contentTransform				= _scrollArea.GetContentRectTransform();
			for( int i = 0; i < num; ++i )
			{
				LegacyUIBondStatusItem	item;
				// Only view 0 builds its objects; each later view clones view 0's GameObject and
				// wraps the copy, so view 0 must be added before the loop continues.
				if( i < 1 )
				{
					item			= new LegacyUIBondStatusItem( contentTransform );
					item.CreateObjects( uiCreator );
				}
				else
				{
					GameObject			go		= Object.Instantiate<GameObject>( _scrollArea.GetItem( 0 ).gameObject );
					item				= new LegacyUIBondStatusItem();
					item.Duplicate( contentTransform, go );
				}

				_scrollArea.AddScrollItem( item );
			}
		}

		void CreateList()
		{
			_scrollArea.InitList();
		}

		/// <summary>
		/// Text row: valueMode false, and only name and message are filled.
		/// </summary>
		private UIBondStatusItemData CreateData( string name, string message )
		{
			UIBondStatusItemData	data		= new UIBondStatusItemData();
			data.name		= name;
			data.message	= message;
			data.valueMode	= false;
			return data;
		}

		/// <summary>
		/// Gauge row: displayValue is the number shown, value the gauge fill and maxValue the gauge
		/// maximum.
		/// </summary>
		private UIBondStatusItemData CreateData( string name, long displayValue, long value, int maxValue )
		{
			return new UIBondStatusItemData()
			{
				name			= name,
				displayValue	= displayValue,
				value			= value,
				maxValue		= maxValue,
				valueMode		= true,
			};
		}

		/// <summary>
		/// Shorthand for rows whose shown number equals the gauge value.
		/// </summary>
		private UIBondStatusItemData CreateData( string name, long value, int maxValue )
		{
			return CreateData( name, value, value, maxValue );
		}
	}
}
