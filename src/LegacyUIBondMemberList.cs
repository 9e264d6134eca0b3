/*
 * Shows a scrolling window of bond members or applicants, with a title, a count, optional footer
 * buttons, scroll arrows, a scrollbar and an empty-list message. UpdateList rebuilds itemList from
 * server parameters, and InitList hands the count to the table view. The table binds items to five
 * reused button rows through UpdateItem. Each frame Update toggles the arrows and syncs the
 * scrollbar, and OnPointerUp forwards a row's pushed sub-button and member data to the registered
 * callback. StartOpenAnimation and StartCloseAnimation, driven by UpdateAnimation, slide the
 * window in from the left or back out by one window width, with scrolling disabled while it moves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro
{
	public class LegacyUIBondMemberList :
		LegacyUIObjectBase,
		LegacyUITableViewListener
	{
		/// <summary>
		/// Used both as the row width and as the table width; LocateObjects places the scrollbar
		/// just outside this width.
		/// </summary>
		private const int	ScrollAreaWidth = 448; // 不具合対策でソースのみ変更　アイテム - (左右スクロールバーエリア)幅（スクロールバーの幅で調整
		private const int	ScrollAreaHeight = 512;

		/*
		------------------------------------------------------
			public
		------------------------------------------------------
		*/
		public enum ListType
		{
			AppointLeader = 0,
			DismissalLeader,	//	解任
			RemoveMember,
			ListMember,
			ListFriendMember,
			ListApplicant,

			Max
		}

		/*------------------------------------------------------*/

		private enum ScrollArrowType
		{
			Up = 0,
			Down,
			
			Max
		}

		//	PointerUpしたときのコールバック
		public delegate void OnPointerUpCallBack( UIBondMemberListData _bondMemberData, LegacyUIBondMemberButton.PushedButtonFlagType _flag );

		/*
		------------------------------------------------------
			Private Member
		------------------------------------------------------
		*/
		private UICanvas		uiCanvas;
		private FieldMessageResource	message;

		private LegacyUICreator					uiCreator		= null;
		private ListType		listType;
		// メインウィンドウ
		private LegacyUIMenuWindow			window			= null;
		// スクロールテーブル部分
		private LegacyUITableView			scrollArea		= null;
		//	表示用アイテム
		private List<LegacyUIBondMemberButton>	buttonList		= new List<LegacyUIBondMemberButton>();
		//	スクロール矢印表示
		private LegacyUIRawImage[]			scrollArrow		= new LegacyUIRawImage[(int)ScrollArrowType.Max];
		//	スクロールバー表示
		private LegacyUIScrollbar			scrollbar		= null;
		//	メンバーがいない時のメッセージ
		private CustomText					notHaveBondMembersText	= null;
		//	メンバーリスト
		private List<UIBondMemberListData>		itemList		= new List<UIBondMemberListData>();

		//	アイテム表示数
		private int							showMenuNum;

		//	PointerUpしたときのコールバックイベント
		OnPointerUpCallBack					pointerUpCallBack;

		//	選択されたIDを格納
		private int							activeSelectImageId;


		private enum AnimationType
		{
			None = 0,
			Open,
			Close,
		};

		private AnimationType		animType;
		private Vector2				animOffset;
		private Vector2				animRootPosition;
		private float				currentAnimTime;
		private const float			OPEN_TIME = 0.2f;
		private const float			CLOSE_TIME = 0.15f;
		private float				animDuration = OPEN_TIME;


		// コンストラクタ
		public LegacyUIBondMemberList(
			UICanvas				_uiCanvas,
			FieldMessageResource	_message,
			LegacyUICreator				_uiCreator
			)
			: base( _uiCanvas.canvasTransform, "BondMemberList" )
		{
			uiCanvas = _uiCanvas;
			message = _message;
			uiCreator = _uiCreator;

			SetAnchor( RectTransformAnchor.Middle );


			// ウィンドウ生成
			window				= new LegacyUIMenuWindow( _rectTransform, _uiCreator );

			//	スクロールエリア生成
			var	go = _uiCreator.CreateTableView();
			go.transform.SetParent( gameObject.transform, false );

			scrollArea			= go.GetComponent<LegacyUITableView>();
			// Rows are 136 high, so the 512-high view shows about 3.8 rows at once (512 / 136).
			// The five rows created below cover that, with one row to spare while scrolling.
			scrollArea.SetItemSize( ScrollAreaWidth, 136 );

			scrollArea.SetSize(ScrollAreaWidth, ScrollAreaHeight);

			// Registers this object as the table's listener; UpdateItem and the pointer handlers
			// implemented below serve that interface.
			scrollArea.SetTableViewListener( this );

			// Five rows are created once and reused for every list. showMenuNum, set inside, is
			// the modulus InitList uses to assign items to rows.
			CreateMenuItems( 5, _uiCreator );

			//	左に表示しているスクロール矢印
			scrollArrow		= _uiCreator.CreateScrollArrows( gameObject.transform, true );

			scrollbar		= new LegacyUIScrollbar( gameObject.transform, LegacyUIScrollbar.ScrollDirection.Vertical, _uiCreator );
			scrollbar.SetSize( 8.0f, ScrollAreaHeight);
			// Must come last, because it reads the sizes of the table, the arrows and the
			// scrollbar created above.
			LocateObjects();
		}

		//アップデート
		public void Update()
		{
			//	スクロールの表示、非表示の比較を行っている
			float	contentSizeY	= scrollArea.GetContentSize().y;
			float	showAreaY		= scrollArea.GetSize().y;
			// Arrows and the scrollbar position only matter when the content is taller than the
			// visible area; otherwise both arrows are hidden.
			if( contentSizeY > showAreaY ){
				float	pos = scrollArea.GetScrollPosition().y;
				bool	hide = false;

				// Despite the variable name, true means shown. Up shows while pos is below 1 and
				// Down while pos is above 0, so at either end only one arrow is visible; for
				// example pos 0.5 shows both.
				hide					= ( pos < 1.0f );
				scrollArrow[(int)( ScrollArrowType.Up )].SetActive( hide );

				hide					= ( pos > 0.0f );
				scrollArrow[(int)( ScrollArrowType.Down )].SetActive( hide );

				// The scrollbar is fed the content's anchored y in pixels, not the 0–1 pos used
				// for the arrows.
				scrollbar.SetScrollPosition( scrollArea.GetContentRectTransform().anchoredPosition.y );
			}
			else{
				scrollArrow[(int)( ScrollArrowType.Up )].SetActive( false );
				scrollArrow[(int)( ScrollArrowType.Down )].SetActive( false );
			}

		}

		// PointerUp時のコールバックをセット
		public void SetOnPointerUpCallBack( OnPointerUpCallBack _event )
		{
			pointerUpCallBack = _event;
		}


		// IsExclusionListItem
		public delegate bool IsExclusionListItem(BondMemberParameter _param);
		/// <summary>
		/// Rebuilds itemList in the member array's order. An entry is skipped only when
		/// _isExclusion is non-null and returns true for it. When friend data is given, each entry
		/// is flagged by looking up its DisplayId.
		/// </summary>
		public void UpdateList( ListType _listType, BondDetailEvent _bondDetail, IsExclusionListItem _isExclusion, FriendListData _friendListData )
		{
			activeSelectImageId = 0;
			listType = _listType;
			
			itemList.Clear();
			for(int n = 0; n < _bondDetail.MemberList.Length; n++)
			{
				var param = _bondDetail.MemberList[n];
				bool isExclusion = _isExclusion != null && _isExclusion(param);
				if(isExclusion)
				{
					continue;
				}
				UIBondMemberListData data = new UIBondMemberListData(param);
				if(_friendListData != null)
				{
					data.isFriend = _friendListData.IsFriend(param.DisplayId);
				}
				itemList.Add(data);
			}

			InitList();
		}

		//	リスト表示を更新
		public void UpdateList( ListType _listType, BondApplicationParameter[] _params)
		{
			activeSelectImageId = 0;
			listType = _listType;
			
			itemList.Clear();
			for(int n = 0; n < _params.Length; n++){
				BondApplicationParameter param = _params[n];
				UIBondMemberListData data = new UIBondMemberListData(param);
				itemList.Add( data );
			}

			InitList();
		}

		// ウィンドウタイトルをセット
		public void SetTitle( string _title )
		{
			window.SetTitle( _title );
		}

		// ボンドメンバー数表示セット
		public void SetBondMemberCount( int _nowCount, int _maxCount )
		{
			// Both count setters render the same CommonFraction text into the same window slot.
			window.SetCount(TextUtil.CommonFraction(_nowCount, _maxCount));
		}

		// 参加希望者数表示セット
		public void SetApplicantMemberCount( int _nowCount, int _maxCount )
		{
			window.SetCount( TextUtil.CommonFraction(_nowCount, _maxCount));
		}

		// 下の拡張ボタンのセットアップ
		public void CreateExButton( int _num )
		{
			// Creates _num footer buttons and hides them all; callers reveal the ones they
			// configure with SetActiveExButton.
			window.CreateButtons( _num );
			for(int i = 0; i < _num; ++i)
			{
				SetActiveExButton( i, false );
			}
		}
		public void SetExButton( int _id, LegacyUIMenuWindow.ButtonType _buttonType, string _name, int _size, int _position )
		{
			window.SetButton( _id, _buttonType, _name );
			window.SetButtonSize( _id, _size );

			window.SetButtonPosition(_id, _position);
		}
		public void SetActiveExButton( int _id, bool _enable )
		{
			var exButton = window.GetButton( _id );
			exButton.SetActive( _enable );
		}
		/// <summary>
		/// Polled by callers; returns the button's pushed flag as the window tracks it.
		/// </summary>
		public bool GetPushedExButton( int _id )
		{
			var exButton = window.GetButton( _id );
			return exButton.GetPushedFlag();
		}

		//	選択背景セッティング
		public void SetActiveSelectImage( int _id )
		{
			// Stored so UpdateItem can restore the highlight when rows are rebound during
			// scrolling. Here rows are matched by tag, while UpdateItem matches by data.playerId.
			activeSelectImageId = _id;

			for (int i = 0; i < buttonList.Count; i ++ ){
				var button	= buttonList[i];
				if( button.tag == _id ){
					button.SetSelected( true );
				}
				else{
					button.SetSelected( false );
				}
			}
		}

		public void SetEnabled( bool b )
		{
			scrollArea.SetEnableControl(b);
		}

		//	テーブルにセットしたアイテムを更新
		public void UpdateItem( int _startIndex, int _allIndex )
		{
			// _startIndex is the row index and _allIndex the position in itemList; a recycled row
			// shows whichever item the table assigns to it.
			var buttonItem		= buttonList[ _startIndex ];
			var data			= itemList[ _allIndex ];

			buttonItem.SetBondMemberData( data, listType );
			buttonItem.SetSelected( (activeSelectImageId == data.playerId) );
		}

		public void OnPointerDown( PointerEventData e, int viewIndex )
		{
		}

		/// <summary>
		/// viewIndex is not used. Every visible row is asked whether the release hit one of its
		/// sub-buttons, and the loop does not stop at the first hit. So each row reporting a flag
		/// other than None fires the callback with its own member data.
		/// </summary>
		public void OnPointerUp( PointerEventData e, int viewIndex )
		{
			//	同じウインドウ以外は触れない
			for(int i = 0; i < buttonList.Count; i++)
			{
				var available = buttonList[i];
				// Inactive rows have no item on screen and are skipped.
				if(!available.gameObject.activeSelf)continue;

				LegacyUIBondMemberButton.PushedButtonFlagType flag = available.GetPushedButtonFlag( e);
				var data = available.GetBondMemberData();
				if( pointerUpCallBack != null && flag != LegacyUIBondMemberButton.PushedButtonFlagType.None )
				{
					pointerUpCallBack( data, flag);
				}
			}
		}

		// 解放
		public override void Destroy()
		{
			uiCanvas = null;
			message = null;
			uiCreator = null;

			for(int n = 0; n < buttonList.Count; n ++ )
			{
				buttonList[n].Destroy();
			}
			buttonList.Clear();

			itemList.Clear();

			for( int i = 0; i < scrollArrow.Length; i++ )
			{
				var	widget		= scrollArrow[i];
				if( widget != null )
				{
					widget.Destroy();
					widget		= null;
				}
				scrollArrow[i]	= null;
			}	

			pointerUpCallBack = null;
			
			// Runs after the rows are destroyed and before base.Destroy removes the root object.
			scrollArea.ClearItems();

			base.Destroy();
		}

		// サイズを変更
		public override void SetSize( float _width, float _height )
		{
			base.SetSize( _width, _height );
			window.SetSize( _width, _height );
		}
		
		// 位置を変更
		public override void SetPosition( float _x, float _y )
		{
			base.SetPosition( _x, _y );
			// Recorded as the rest position that both animations start from or return to.
			animRootPosition	= new Vector2( _x, _y );
			LocateObjects();
		}

		// アクティブを変更
		public override void SetActive( bool _enable )
		{		
			base.SetActive(_enable);

			for( int i = 0; i < scrollArrow.Length; i++ )
			{
				// Showing the list turns on both arrows. The next Update hides whichever ones the
				// scroll position does not need.
				scrollArrow[i].SetActive( _enable );
			}
		}

		// ------------------------------------------------------

		public void StartOpenAnimation()
		{
			animType			= AnimationType.Open;
			
			currentAnimTime		= 0.0f;
			animDuration		= OPEN_TIME;

			// The offset is one window width to the left. For example, a 500-wide window at root
			// (0,0) starts at (-500,0).
			animOffset			= new Vector2( -window.GetSize().x, 0 );
			// Moves the window to the off-screen start before it becomes visible, so the first
			// frame does not flash at the rest position.
			_rectTransform.anchoredPosition = animRootPosition + animOffset;

			// Scrolling stays disabled until UpdateAnimation finishes the slide-in.
			SetEnabled( false );
			SetActive( true );
		}


		public void StartCloseAnimation()
		{
			animType			= AnimationType.Close;
			
			currentAnimTime		= 0.0f;
			animDuration		= CLOSE_TIME;

			animOffset			= new Vector2( -window.GetSize().x, 0 );
			// Closing starts from the rest position and slides left by the same offset.
			_rectTransform.anchoredPosition = animRootPosition;

			SetEnabled( false );
		}

		public bool IsAnimation()
		{
			return ! ( animType == AnimationType.None );
		}

		public void UpdateAnimation()
		{
			if( animType == AnimationType.None )return;

			currentAnimTime		+= Time.deltaTime;
			// On the last frame, rate can go past 1; for example, 0.16 s into the 0.15 s close
			// gives about 1.07. The block below then overwrites the position with
			// animRootPosition.
			float	rate		= currentAnimTime / animDuration;

			switch( animType ){
			case AnimationType.Open:
				_rectTransform.anchoredPosition = MathHelper.Lerp( animRootPosition + animOffset, animRootPosition,
						EaseHelper.QuadEaseOut( rate ) );
				break;

			case AnimationType.Close:
				_rectTransform.anchoredPosition = MathHelper.Lerp( animRootPosition, animRootPosition + animOffset,
						EaseHelper.QuadEaseOut( rate ) );
				break;
			}

			// When the slide ends, an open re-enables scrolling and a close hides the object.
			// Either way the position snaps back to the root, so the next animation starts
			// cleanly.
			if( currentAnimTime >= animDuration ){

				if( animType == AnimationType.Open )SetEnabled( true );
				else							SetActive( false );

				_rectTransform.anchoredPosition	= animRootPosition;
				animType						= AnimationType.None;
			}
		}

		//	表示アイテム作成
		private void CreateMenuItems ( int _num, LegacyUICreator _uiCreator )
		{
			showMenuNum = _num;
			
			//	もしアイテムがあればクリアして再生成する
			scrollArea.ClearItems();
			buttonList.Clear();

			for ( var n = 0; n < showMenuNum; n ++ ){
				//	アイテム生成
				var item	= new LegacyUIBondMemberButton( uiCanvas, scrollArea.GetContentRectTransform(), message, _uiCreator );
				//	登録
				scrollArea.AddItem( item );
				buttonList.Add( item );
			}
		}

		//	スクロール矢印とスクロールのオブジェクト位置を調整
		private void LocateObjects()
		{
			// Each arrow sits just outside the table, offset by half its own height. For example,
			// a 512-high table and a 32-high arrow give y = 256 + 16 = 272 and -272.
			float height = scrollArea.GetSize().y / 2;
			float harf = scrollArrow[0].GetSize().y / 2;
			scrollArrow[0].SetPosition( 0, height + harf);
			harf = scrollArrow[1].GetSize().y / 2;
			scrollArrow[1].SetPosition( 0, -(height + harf));

			float width = scrollArea.GetSize().x / 2;
			float scrollbarSizeHarf = scrollbar.GetSize().x / 2;
			// The bar sits 2 units right of the table's edge: with width 448 and bar width 8, x =
			// 224 + 4 + 2 = 230.
			scrollbar.SetPosition(width + scrollbarSizeHarf + 2, 0);
		}

		//	一つもメンバーがいない
		private void ShowNotHaveBondMembersText ( ListType _listType )
		{
			// Created on first use and then reused; later calls only change its text and
			// visibility.
			if( notHaveBondMembersText == null ){
				notHaveBondMembersText						= uiCreator.CreateText();
				notHaveBondMembersText.rectTransform.SetAnchor( RectTransformAnchor.Top );
				notHaveBondMembersText.alignment			= TextAnchor.MiddleCenter;
				notHaveBondMembersText.transform.SetParent( _rectTransform, false );
				notHaveBondMembersText.color				= UIGlobal.NORMAL_TEXT_COLOR_WHITE;
				notHaveBondMembersText.SetFontSize( 22 );
				notHaveBondMembersText.rectTransform.anchoredPosition = new Vector2( 0, -88 );
			}

			string	text	= string.Empty;

			switch( _listType ){
			case ListType.AppointLeader:	text	= message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_EMPTY_APPOINT);	break;
			case ListType.DismissalLeader:	text	= message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_EMPTY_DISMISSAL);	break;
			case ListType.RemoveMember:		text	= message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_EMPTY_REMOVE);	break;
			case ListType.ListMember:		text	= message.bondMenuMessage.GetMessage(BondMenuMsgNo.BOND_MENU_MSG_MEMBER_LIST_EMPTY_MEMBER);	break;
			// ListFriendMember and ListApplicant fall through to here, so the text stays empty
			// while the object is still shown.
			default:
				break;
			}

			notHaveBondMembersText.text = text;
			notHaveBondMembersText.SetActive( true );
		}

		private void HideNotHaveBondMembersText()
		{
			if( notHaveBondMembersText != null ) {
				notHaveBondMembersText.SetActive(false);
			}
		}

		//	リスト初期化
		private void InitList()
		{
			// Resets the table for itemList.Count entries before any rows are bound.
			scrollArea.Init( 1, itemList.Count );

			//	テーブル表示クリア
			for( var n = 0; n < showMenuNum; n ++ ){
				//	データ割り振られていない場合は何もしない
				if( n >= itemList.Count ) break;
				var	startIndex		= scrollArea.GetStartIndex();
				// Binds the first min(showMenuNum, Count) items, placing item n in row (startIndex
				// + n) % showMenuNum. For example, startIndex 3 with five rows puts item 0 in row
				// 3 and item 2 in row 0.
				var	viewIndex		= ( startIndex + n ) % showMenuNum;
				//	データ表示
				UpdateItem( viewIndex, n );
			}

			float contentSizeY	= scrollArea.GetSize().y;
			float showAreaY		= scrollArea.GetContentSize().y;
			// Here contentSizeY holds the view height and showAreaY the content height. So this
			// branch is the case where everything fits, and it hides both arrows and the
			// scrollbar.
			if (contentSizeY >= showAreaY){
				scrollArrow[(int)(ScrollArrowType.Up)].SetActive(false);
				scrollArrow[(int)(ScrollArrowType.Down)].SetActive(false);

				//	スクロールバーも表示しない
				scrollbar.SetActive( false );
			} else {
				//　スクロールバー表示
				scrollbar.SetActive( true );
				// Receives the view height first and the content height second.
				scrollbar.SetScrollAreaSize( contentSizeY, showAreaY);
			}

			//	メンバーが１人以上いたら、メンバーがいない表示を非表示に
			if( itemList.Count > 0 ){
				HideNotHaveBondMembersText();
			}
			else{
				//	メンバーが１人もいない場合、メンバーがいないを表示する
				ShowNotHaveBondMembersText( listType );
			}
		}

	}
}
