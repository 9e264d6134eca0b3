/*
 * Drives a slide-in panel that lists visiting characters in a scrolling table. StoreList turns the
 * character list into row data, picking each row's action button from the list type, then InitList
 * binds that data onto a pool of eight reusable rows, sizes the scrollbar and shows a no-data text
 * when the list is empty. OnPointerUp finds the tapped row and fires the action-button or the row
 * callback. Callers drive Update for the arrows and UpdateAnimation for the slides around the
 * position last given to SetPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
public class LegacyUIVisitingList : LegacyUIObjectBase, LegacyUITableViewListener
{
	public const int Width  = 488;
	public const int Height = 636;

	public const int ScrollAreaWidth  = 448;
	public const int ScrollAreaHeight = 512;

	private const int ButtonIndexSort = 0;
	private const int ButtonIndexMax  = 1;
	
	private const int VisitForMZ12Id = -1;

	enum AnimationType
	{ 
		None,
		Open,
		Close,
	}


	
	public delegate void OnPointerUpCallBack( UIVisitListingData friendData );
	public delegate void OnPointerUpSortButtonCallBack();
	
	private VisitingListType _listType;
	private UICanvas _uiCanvas;
	
	private LegacyUIMenuWindow _window;
	private LegacyUITableView _scrollArea;
	private LegacyUIScrollbar _scrollbar;
	private LegacyUIRawImage[] _scrollArrow = new LegacyUIRawImage[2];
	private CustomText _notHaveVisitsText;
	/// <summary>
	/// pointerUpCallBack fires for a tap on the row body and onPushExtendButton for a tap on its
	/// action button; either may be null.
	/// </summary>
	public OnPointerUpCallBack pointerUpCallBack;
	public OnPointerUpCallBack onPushExtendButton;
	public OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

	private int showMenuNum = 10;


	private FieldMessageResource _message;
	private List<LegacyUIVisitingButton> _itemList = new List<LegacyUIVisitingButton>();
	private UIVisitListingData[] _visitingListDataList;
	private LegacyUICreator _uiCreator;
	
	private AnimationType _animType;
	Vector2 _animOffset;
	/// <summary>
	/// Resting position set by SetPosition; the animations slide away from it and back to it.
	/// </summary>
	Vector2 _rootPosition;
	float _currentAnimTime;
	float _animDuration;
	
	public LegacyUIVisitingList(UICanvas uiCanvas, FieldMessageResource message, float uiSideMenuWidth, LegacyUICreator uiCreator) : base(uiCanvas.canvasTransform, "VisitList")
	{
		_uiCanvas = uiCanvas;
		_message = message;
		_uiCreator = uiCreator;

		SetAnchor(RectTransformAnchor.TopLeft);
		
		// サイドバー
		_window = new LegacyUIMenuWindow(_rectTransform, uiCreator);
		
		// リスト生成
		GameObject scrollArea = uiCreator.CreateTableView();
		scrollArea.transform.SetParent(gameObject.transform, false);
		_scrollArea = scrollArea.GetComponent<LegacyUITableView>();
		
		_scrollArea.SetItemSize( ScrollAreaWidth, LegacyUIVisitingButton.Height );
		_scrollArea.SetSize(ScrollAreaWidth, ScrollAreaHeight);
		_scrollArea.SetTableViewListener( this );
		
		// Eight rows for a 512-high view of 88-high rows (just under six visible); InitList maps
		// the data onto them modulo the pool size.
		CreateMenuItems( 8, uiCreator );
		
		// スクロール矢印
		_scrollArrow = uiCreator.CreateScrollArrows( gameObject.transform, true );
		
		// スクロールバー
		_scrollbar = new LegacyUIScrollbar( gameObject.transform, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator );
		_scrollbar.SetSize(8, ScrollAreaHeight);
		
		SetSize(Width, Height);
		LocateObjects();
	}

	public VisitingListType ListType
	{
		get{ return _listType; }
	}
	
	private void CreateMenuItems( int num, LegacyUICreator uiCreator )
	{
		showMenuNum = num;

		_scrollArea.ClearItems();
		_itemList.Clear();
		
		for ( int i = 0; i < showMenuNum; i++ )
		{
			LegacyUIVisitingButton itemButton = new LegacyUIVisitingButton( _uiCanvas, _scrollArea.GetContentRectTransform(), _message, uiCreator );
			_scrollArea.AddItem( itemButton );
			_itemList.Add( itemButton );
		}
	}
	
	private void CreateSortButton()
	{
		// ボタン生成
		_window.CreateButtons(ButtonIndexMax);
		
		// ボタンサイズ設定
		_window.SetButtonSize(ButtonIndexSort, 168f);
		
		// ボタン位置設定
		_window.SetButtonPosition(ButtonIndexSort, 128f);
	}
	
	public override void Destroy(){
		_scrollArea.ClearItems ();
		Object.DestroyImmediate (gameObject);
	}
	
	public void Update()
	{
		// The arrows and scrollbar only matter when the content is taller than the view.
		if( _scrollArea.GetContentSize().y > _scrollArea.GetSize().y )
		{
			// A scroll position of 1 or more hides arrow 0, which sits above the view; 0 or less
			// hides arrow 1, which sits below it.
			if( _scrollArea.GetScrollPosition().y >= 1f )
			{
				_scrollArrow[0].SetActive(false);
			}
			else
			{
				_scrollArrow[0].SetActive(true);
			}
			
			if( _scrollArea.GetScrollPosition().y <= 0f )
			{
				_scrollArrow[1].SetActive(false);
			}
			else
			{
				_scrollArrow[1].SetActive(true);
			}
			
			_scrollbar.SetScrollPosition( _scrollArea.GetContentRectTransform().anchoredPosition.y );
		}
		else
		{
			_scrollArrow[0].SetActive(false);
			_scrollArrow[1].SetActive(false);
		}
	}
	
	public override void SetSize(float width, float height)
	{
		base.SetSize(width, height);
		_window.SetSize(width, height);
	}
	
	public override void SetPosition(float x, float y)
	{
		base.SetPosition(x, y);
		// Stored so the next open or close animation starts and ends here.
		_rootPosition = new Vector2(x, y);
		LocateObjects();
	}
	
	private void LocateObjects()
	{
		// Worked numbers: with the 512-high view, arrow 0 sits 256 plus half its own height above
		// center, and the scrollbar goes 224 + 4 + 2 = 230 right of center.
		_scrollArrow[0].SetPosition(0, _scrollArea.GetSize().y / 2 + _scrollArrow[0].GetSize().y / 2);
		_scrollArrow[1].SetPosition(0, -(_scrollArea.GetSize().y / 2 + _scrollArrow[1].GetSize().y / 2));
		_scrollbar.SetPosition(_scrollArea.GetSize().x / 2 + _scrollbar.GetSize().x / 2 + 2f, 0);
	}
	
	public LegacyUIVisitingButton GetButton( int index )
	{
		return _itemList[ index ];
	}
	
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		// The arrows follow the panel here, but Update hides them again each frame when the
		// content fits.
		for ( int i = 0; i < _scrollArrow.Length; i++ )
		{
			_scrollArrow[ i ].SetActive(b);
		}
	}

	// スクロールリストの有効設定
	public void SetEnabled( bool b )
	{
		_scrollArea.SetEnableControl( b );
	}

	public void StoreList( VisitingListType listType, List<CharacterSimpleParameter> visitList )
	{
		// _listType must be set before CaptureVisitList, because each row's button type is derived
		// from it.
		_listType = listType;
		_visitingListDataList = CaptureVisitList(visitList);
			
		InitList();
			
		string title = VisitListMenuMsgNo.GetTitleMessage( _message, _listType );
		_window.SetTitle( title );
		_window.SetCount( _visitingListDataList.Length.ToString() );
	}
	
	public void InitList()
	{
		_scrollArea.Init( 1, _visitingListDataList.Length );
		
		// Binds at most min(pool size, entry count) rows. Data index i goes to pool row (start +
		// i) % 8, so a start index of 5 puts entry 3 on row 0.
		for ( int i = 0; i < showMenuNum; i++ )
		{
			if( i >= _visitingListDataList.Length )
			{
				break;
			}
			
			int startIndex = ( _scrollArea.GetStartIndex() + i ) % showMenuNum;
			UpdateItem( startIndex, i );
		}

		// When the content fits, both arrows and the scrollbar are hidden; otherwise the scrollbar
		// is sized from the view and content heights.
		if( _scrollArea.GetSize().y >= _scrollArea.GetContentSize().y )
		{
			_scrollArrow[0].SetActive(false);
			_scrollArrow[1].SetActive(false);
			_scrollbar.SetActive(false);
		}
		else
		{
			_scrollbar.SetActive(true);
			_scrollbar.SetScrollAreaSize( _scrollArea.GetSize().y, _scrollArea.GetContentSize().y );
		}


		if( _visitingListDataList.Length > 0 )
		{
			if( _notHaveVisitsText != null )
			{
				_notHaveVisitsText.gameObject.SetActive( false );
			}
			
		}
		else
		{
			// The no-data text is created on the first empty list and only toggled afterwards; it
			// sits 88 units below the panel's top center.
			if(_notHaveVisitsText == null)
			{
				_notHaveVisitsText = _uiCreator.CreateText();
				_notHaveVisitsText.rectTransform.SetAnchor( RectTransformAnchor.Top );
				_notHaveVisitsText.alignment = TextAnchor.MiddleCenter;
				_notHaveVisitsText.transform.SetParent(_rectTransform, false);
				_notHaveVisitsText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				_notHaveVisitsText.SetFontSize( 22 );
				_notHaveVisitsText.rectTransform.anchoredPosition = new Vector2( 0, -88 );
				_notHaveVisitsText.text = _message.visitingListMenuMessage.GetMessage(VisitingListMenuMessage.Text.NoData);
			}
			
			_notHaveVisitsText.gameObject.SetActive( true );
		}
	}
	
	public void UpdateItem( int startIndex, int allIndex )
	{
		LegacyUIVisitingButton button = _itemList[ startIndex ];
		UIVisitListingData param = _visitingListDataList[ allIndex ];
		
		button.SetVisitData( param );
		
		// Every bound row gets an enabled action button, so its taps are always reported.
		bool enabled = true;
		button.SetEnabled( enabled );
	}
	
	
	public void OnPointerDown( PointerEventData e, int viewIndex )
	{
	}
	
	public void OnPointerUp( PointerEventData e, int viewIndex )
	{
		// Pool rows whose GameObject is inactive are skipped, and the first row that claims the
		// tap ends the search.
		for( int i = 0; i < _itemList.Count; i++ )
		{
			LegacyUIVisitingButton itemButton = _itemList[ i ];
			
			if( !itemButton.gameObject.activeSelf )
			{
				continue;
			}
			
			// The action-button test comes first because GetPushedFlag also matches taps on that
			// button; reversing the order would send them to pointerUpCallBack.
			if( itemButton.GetPushedExtendButtonFlag( e ) )
			{
				if( onPushExtendButton != null )
				{
					onPushExtendButton( itemButton._visitData );
				}
				break;
			}
			
			if( itemButton.GetPushedFlag( e ) )
			{
				if( pointerUpCallBack != null )
				{
					pointerUpCallBack( itemButton._visitData );
				}
				break;
			}
		}
	}

	private UIVisitListingData[] CaptureVisitList( List<CharacterSimpleParameter> visitList )
	{
		UIVisitListingData[] dataList = new UIVisitListingData[ visitList.Count ];
		
		for ( int i = 0; i < visitList.Count; i++ )
		{
			CharacterSimpleParameter data = visitList[ i ];
			UIVisitListingData listData = new UIVisitListingData();
			
			listData.VisitID = data.CharacterId;
			listData.CharacterID = data.CharacterId;
			listData.CharacterName = data.CharacterName;

			listData.buttonType = GetButtonType( _listType );

			dataList[ i ] = listData;
		}
		
		return dataList;
	}
	private LegacyUIVisitingButton.ExtendButtonType GetButtonType( VisitingListType listType )
	{
		switch( listType )
		{
		// Favorite lists get a Remove button; every other list type gets Visit.
		case VisitingListType.Favorite:	return LegacyUIVisitingButton.ExtendButtonType.Remove;
		}
		return LegacyUIVisitingButton.ExtendButtonType.Visit;
	}
	
	public void UpdateVisitListParam()
	{
	}

	
	public void StartOpenAnimation()
	{
		_animType = AnimationType.Open;
		_currentAnimTime = 0;
		_animDuration = 0.20f;
		// The offset is one window width to the left; SetSize(Width, Height) made the window 488
		// wide, so the panel starts at root x − 488.
		_animOffset = new Vector2(-_window.GetSize().x, 0);
		_rectTransform.anchoredPosition = _rootPosition + _animOffset;
		SetEnabled( false );
		SetActive( true );
		
	}
	
	public void StartCloseAnimation()
	{
		_animType = AnimationType.Close;
		_currentAnimTime = 0;
		_animDuration = 0.15f;
		_animOffset = new Vector2(-_window.GetSize().x, 0);
		_rectTransform.anchoredPosition = _rootPosition;
		SetEnabled( false );
	}
	
	public bool IsAnimation()
	{
		return _animType != AnimationType.None;
	}
	
	public void UpdateAnimation()
	{
		if( _animType == AnimationType.None ) return;
		
		_currentAnimTime += Time.deltaTime;
		// t can pass 1 on the final frame (for example, 0.21 s elapsed over 0.20 s gives 1.05);
		// the branch below then snaps the position to _rootPosition regardless.
		float t = _currentAnimTime / _animDuration;
		
		switch(_animType)
		{
		case AnimationType.Open:
			_rectTransform.anchoredPosition = MathHelper.Lerp( _rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t));
			break;
		case AnimationType.Close:
			_rectTransform.anchoredPosition = MathHelper.Lerp( _rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t));
			break;
		}
		
		if( _currentAnimTime >= _animDuration)
		{
			if( _animType == AnimationType.Open )
			{
				SetEnabled( true );
			}
			else
			{
				// A closed panel is hidden first and then reset to _rootPosition, so the next open
				// starts from a known place.
				SetActive( false );
			}
			_rectTransform.anchoredPosition = _rootPosition;
			_animType = AnimationType.None;
		}
	}
}
}
