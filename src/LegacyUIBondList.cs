/*
 * Shows bonds in a menu window as a vertically scrolling list that reuses five LegacyUIBondButton
 * rows inside a LegacyUITableView, with this object registered as the table view's listener.
 * Callers load data through an UpdateList overload; each replaces itemList and calls InitList.
 * InitList resets the table view, fills the first rows through UpdateItem and decides whether the
 * scrollbar and arrows are needed. Taps arrive in OnPointerUp, which asks each visible row what
 * was hit and calls the use-button or row-body delegate. Update keeps the arrows and scrollbar in
 * step with scrolling; the slide animations need SetPosition first, then a Start call, then
 * UpdateAnimation every frame until IsAnimation returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    public class LegacyUIBondList : LegacyUIObjectBase, LegacyUITableViewListener
    {
        /// <summary>
        /// Max is a count, not a kind of list; LegacyUIBondButton.SetBondData treats it as neither
        /// list.
        /// </summary>
        public enum ListType : int
        {
            All,
            Recruit,
            Max
        };

        private enum AnimationType : int
        {
            None,
            Open,
            Close
        }

        /// <summary>
        /// Indexes into scrollArrow: 0 is the up arrow and 1 the down arrow, as LocateObjects and
        /// Update use them.
        /// </summary>
        private enum ScrollArrowType : int
        {
            Up,
            Down,
            Max
        };

        /// <summary>ポインタが離されら時に呼ばれるディレゲート</summary>
        public delegate void OnPointerUpCallBack( UIBondListData _data );
        /// <summary>
        /// Called after UpdateItem has filled a row, so the handler's changes to that row are
        /// applied last.
        /// </summary>
        public delegate void OnUpdateItemDelegate(LegacyUIBondButton _button, UIBondListData _data);
        /// <summary>
        /// Called when a tap lands on an enabled row but outside its use button.
        /// </summary>
        public delegate void OnPushedBaseDelegate(UIBondListData _data);

        /* フィールド */

        /// <summary>スクロールエリア幅</summary>
        private const int ScrollAreaWidth = 448;

        /// <summary>スクロールエリア高</summary>
        private const int ScrollAreaHeight = 512;

        /// <summary>
        /// Passed to every row at creation, so it must be set before CreateMenuItems runs.
        /// </summary>
        private FieldMessageResource message = null;

        /// <summary>スクロールエリア</summary>
        private LegacyUITableView scrollArea;

        /// <summary>ウィンドウ</summary>
        private LegacyUIMenuWindow window = null;

        /// <summary>ボタンリスト</summary>
        private List<LegacyUIBondButton> buttonList = null;

        /// <summary>スクロール矢印</summary>
        private LegacyUIRawImage[] scrollArrow = null;

       /// <summary>スクロールバー</summary>
        private LegacyUIScrollbar scrollbar = null;

        /// <summary>絆リスト</summary>
        private List<UIBondListData> itemList = new List<UIBondListData>();
       
        /// <summary>リストタイプ</summary>
        private ListType listType = ListType.All;
       
        /// <summary>表示アイテム（ボタン）数</summary>
        private int showMenuNum = 0;
        
        /// <summary>アイテムが選択された際に呼ばれるデリゲート</summary>
        private OnPointerUpCallBack pointerUpCallBack = null;

        /// <summary>
        /// Set through SetOnUpdateItemDelegate; when null, UpdateItem skips the call.
        /// </summary>
        private OnUpdateItemDelegate updateItemEvent = null;

        /// <summary>
        /// Set through SetOnPushedBaseDelegate; when null, row-body taps are ignored.
        /// </summary>
        private OnPushedBaseDelegate pushedBaseEvent = null;

		/// <summary> アニメーション種類 </summary>
		private AnimationType animType = AnimationType.None;
        
        /// <summary>スクロール移動量</summary>
		private Vector2 animOffset;
        
		/// <summary>ルートポジション</summary>
		private Vector2 animRootPosition;
        
        /// <summary>遷移時間</summary>
		private float currentAnimTime;	
        
        /// <summary>時間（秒）</summary>
		private float animDuration = 0.0f;

        /* メソッド */

        public LegacyUIBondList( UICanvas _uiCanvas, FieldMessageResource _message, LegacyUICreator _uiCreator ) : base( _uiCanvas.canvasTransform, "BondList" )
        {
            message = _message;
            
            SetAnchor( RectTransformAnchor.LeftUp );

            // ウィンドウ
            window = new LegacyUIMenuWindow( _rectTransform, _uiCreator );

            GameObject tableView = _uiCreator.CreateTableView();
            tableView.transform.SetParent( gameObject.transform, false );
            scrollArea = tableView.GetComponent<LegacyUITableView>();
            // Each row is 448 by 136, matching LegacyUIBondButton's cell size.
            scrollArea.SetItemSize(ScrollAreaWidth, 136); // 絆一覧はスクロールビューの高さ的に3人にする
            scrollArea.SetSize(ScrollAreaWidth, ScrollAreaHeight);
            scrollArea.SetTableViewListener( this );

            buttonList = new List<LegacyUIBondButton>();

            // The 512 high area shows 512 / 136 ≈ 3.8 rows, so at any scroll position at most five
            // rows are partly visible, which these five pooled buttons cover.
            CreateMenuItems( 5, _uiCreator );

            scrollArrow = new LegacyUIRawImage[ (int)ScrollArrowType.Max ];

            // The returned arrows follow ScrollArrowType order: up first, then down.
            scrollArrow = _uiCreator.CreateScrollArrows( gameObject.transform, true );
            
            scrollbar = new LegacyUIScrollbar( gameObject.transform, LegacyUIScrollbar.ScrollDirection.Vertical, _uiCreator );
            // The scrollbar spans the full 512 height of the scroll area.
            scrollbar.SetSize( 8, ScrollAreaHeight );

            // Needs the scroll area, the arrows and the scrollbar, so it runs after all three are
            // built.
            LocateObjects();

            // Starts the table view with the still empty itemList.
            InitList();
        }

        public void SetOnPointerUpCallBack( OnPointerUpCallBack _event )
        {
            pointerUpCallBack = _event;
        }
        
        public void SetOnPushedBaseDelegate(OnPushedBaseDelegate _event)
        {
            pushedBaseEvent = _event;
        }
        
        public void SetOnUpdateItemDelegate(OnUpdateItemDelegate _event)
        {
            updateItemEvent = _event;
        }

        /// <summary>
        /// Replaces the list with one row per entry, in array order; a null array throws when
        /// Length is read.
        /// </summary>
        public void UpdateList( ListType _listType, BondParameter[] _bondDatas )
        {
            listType = _listType;

            itemList.Clear();
            for(int i = 0; i < _bondDatas.Length; i++)
            {
                BondParameter data = _bondDatas[i];
                UIBondListData listData = new UIBondListData( data );
                itemList.Add( listData );
            }
            
            InitList();
        }

        /// <summary>
        /// Shows exactly one bond.
        /// </summary>
        public void UpdateList( ListType _listType, BondParameter _bondData)
        {
            listType = _listType;

            itemList.Clear();
			UIBondListData data = new UIBondListData( _bondData );
			itemList.Add( data );   
             
            InitList();
        }

        /// <summary>
        /// A null array gives an empty list and null entries are skipped, so the row count can be
        /// smaller than the array length.
        /// </summary>
        public void UpdateList( ListType _listType, BondRecruitmentParameter[] _bondDatas )
        {
            listType = _listType;

            itemList.Clear();

            if( _bondDatas != null )
            {
                for( int i = 0; i < _bondDatas.Length; i++ )
                {
                    BondRecruitmentParameter data = _bondDatas[ i ];

                    if( data != null )
                    {
                        UIBondListData listData = new UIBondListData( data );

                        itemList.Add( listData );
                    }
                }
            }

            InitList();
        }

        /// <summary>
        /// Empties the list but keeps the chosen list type.
        /// </summary>
        public void UpdateList( ListType _listType )
        {
            listType = _listType;

            itemList.Clear();

            InitList();
        }

        /// <summary>
        /// Fills pooled button slot _startIndex with data row _allIndex. SetEnabled(true) comes
        /// after SetBondData so every refilled row shows its use button, and the delegate runs last
        /// so its changes are not overwritten.
        /// </summary>
        public void UpdateItem( int _startIndex, int _allIndex )
        {
            LegacyUIBondButton button = buttonList[_startIndex];
			var data = itemList[ _allIndex ];

            button.SetBondData(data, listType);
            button.SetEnabled(true);

            if (updateItemEvent != null)
            {
                updateItemEvent(button, data);
            }
        }

        /// <summary>
        /// Nothing happens on press; taps are handled on release.
        /// </summary>
        public void OnPointerDown( PointerEventData e, int viewIndex )
        {

        }
        /// <summary>
        /// Inactive pooled rows are skipped. A use-button hit calls the pointer-up delegate and
        /// ends the loop, while a row-body hit calls the base delegate and keeps checking later
        /// rows; disabled rows report None and trigger neither.
        /// </summary>
        public void OnPointerUp( PointerEventData e, int viewIndex )
        {
            for( int i = 0; i < buttonList.Count; ++i )
            {
                LegacyUIBondButton button = buttonList[ i ];
                
                if (!button.gameObject.activeSelf)
                {
                    continue;
                }

                if( button.GetPushedButtonType( e ) == LegacyUIBondButton.PushedButtonType.Use )
                {
                    if( pointerUpCallBack != null )
                    {
                        pointerUpCallBack( button.bondData );
                    }
                    break;
                }
                else if( button.GetPushedButtonType( e ) == LegacyUIBondButton.PushedButtonType.Base )
                {
                    if (pushedBaseEvent != null)
                    {
                        pushedBaseEvent(button.bondData);
                    }
                }
            }
        }
        public void SetTitle( string _title )
        {
            window.SetTitle( _title );
        }

        public void SetCount( string _count )
        {
            window.SetCount( _count );
        }

        /// <summary>
        /// Creates the window's extra buttons and hides each one; SetExButton and SetActiveExButton
        /// configure and show them later.
        /// </summary>
        public void CreateExButton( int _num )
        {
            window.CreateButtons( _num );
            
            for( int i = 0; i < _num; i++ )
            {
                SetActiveExButton( i, false );
            }
        }

        public void SetExButton( int _id , LegacyUIMenuWindow.ButtonType _buttonType, string _name, int _size, int _position )
        {
            window.SetButton( _id, _buttonType, _name );
            window.SetButtonSize( _id, _size );
            window.SetButtonPosition( _id, _position );
        }

        public void SetExButtonType( int _id, LegacyUIMenuWindow.ButtonType _buttonType )
        {
            window.SetButtonType( _id, _buttonType );
        }

        public void SetActiveExButton( int _id, bool _enable )
        {
            LegacyUIRawImageButton button = window.GetButton( _id );
            
            button.SetActive( _enable );
        }

        /// <summary>
        /// Applies to every window button counted by GetButtonNum.
        /// </summary>
        public void SetActiveExButton( bool _enable )
        {
            int max = window.GetButtonNum();
            
            for( int i = 0; i < max; i++ )
            {
                SetActiveExButton( i, _enable );
            }
        }

        /// <summary>
        /// ボタンが押されたかどうか
        /// </summary>
        public bool GetPushedExButton(int _id)
        {
            LegacyUIRawImageButton button = window.GetButton( _id );

            return button.GetPushedFlag();
        }

        /// <summary>
        /// Matches rows by tag, which SetBondData sets to the bond id, so only a row currently
        /// showing that bond gets the frame and every other pooled row has it hidden; an id that no
        /// row holds clears the frame on all rows.
        /// </summary>
        public void SetActiveSelectImage( int _id )
        {
            for( int i = 0; i < buttonList.Count; i++ )
            {
                LegacyUIBondButton button = buttonList[ i ];
                if( button.tag == _id )
                {
                    button.SetActiveSelectedImage( true );
                }
                else
                {
                    button.SetActiveSelectedImage( false );
                }
            }
        }
        
        /// <summary>
        /// 更新.
        /// </summary>
        public void Update()
        {
            // Arrows and scrollbar follow the scroll only when the content is taller than the
            // area; otherwise both arrows are hidden.
            float contentSizeY = scrollArea.GetContentSize().y;
            float areaSizeY = scrollArea.GetSize().y;
            
            if( contentSizeY > areaSizeY )
            {
                float scrollPos = scrollArea.GetScrollPosition().y;

                // 上のやじるし
                bool f = false;
                // At a position of 1.0 only the down arrow shows, at 0.0 only the up arrow, and
                // both show in between.
                f = scrollPos < 1.0f;
                scrollArrow[0].SetActive( f );

                // 下のやじるし
                f = scrollPos > 0.0f;
                scrollArrow[1].SetActive( f );

                // The scrollbar follows the content's anchored y offset rather than the position
                // read above.
                scrollbar.SetScrollPosition( scrollArea.GetContentRectTransform().anchoredPosition.y );
            }
            else
            {
                scrollArrow[0].SetActive( false );
                scrollArrow[1].SetActive( false );
            }
        }
        
        /// <summary>
        /// Resizes the base object and the window; the scroll area keeps its 448 by 512 size.
        /// </summary>
        public override void SetSize( float _width, float _height )
        {
            base.SetSize( _width, _height );

            window.SetSize( _width, _height );
        }

        /// <summary>
        /// Also records the rest position that both slides start from or return to, so SetPosition
        /// must run before animating; until then the rest position is zero.
        /// </summary>
        public override void SetPosition(float _x, float _y)
        {
            base.SetPosition(_x, _y);
            
            animRootPosition = new Vector2( _x, _y );
            LocateObjects();
        }

        /// <summary>
        /// The arrows are toggled along with the object; when shown, both appear until the next
        /// Update or InitList hides the ones not needed.
        /// </summary>
        public override void SetActive( bool _enable )
        {
            gameObject.SetActive( _enable );

            for( int i = 0; i < scrollArrow.Length; ++i )
            {
                scrollArrow[ i ].SetActive( _enable );
            }
        }

        /// <summary>
        /// Unlike SetEnabled, this also reaches the base object and the window's buttons.
        /// </summary>
        public override void SetEnableControl(bool b)
        {
            base.SetEnableControl(b);
            scrollArea.SetEnableControl(b);
            window.SetEnableControl(b);
        }

        public void SetPrevScrollPosition()
        {
            scrollArea.SetPrevScrollPosition();
        }

		public void UpdatePrevScrollPosition()
		{
			scrollArea.UpdatePrevPosition();
		}

        /// <summary>
        /// Toggles only the scroll area's input; the animations use it to block scrolling while the
        /// list moves.
        /// </summary>
        public void SetEnabled( bool _enable )
        {
            scrollArea.SetEnableControl( _enable );
        }

        public Transform GetScrollArea()
        {
            return scrollArea.transform;
        }

        /// <summary>
        /// Clears references and destroys the arrows before base.Destroy; the pooled rows are
        /// dropped from buttonList and removed from the table view through ClearItems.
        /// </summary>
        public override void Destroy()
        {
            message = null;

            buttonList.Clear();

            itemList.Clear();

            for( int i = 0; i < scrollArrow.Length; ++i )
            {
                LegacyUIRawImage arrow = scrollArrow[ i ];

                if( arrow != null )
                {
                    arrow.Destroy();
                    arrow = null;
                }
                scrollArrow[ i ] = null;
            }

            pointerUpCallBack = null;

            updateItemEvent = null;

            scrollArea.ClearItems();

            base.Destroy();
        }

        /* アニメーション */

        /// <summary>
        /// 開くアニメーションスタート
        /// </summary>
       public void StartOpenAnimation()
        {
            // Starts one window width to the left, shown but with scrolling blocked, and slides
            // right to the rest position over 0.2 seconds.
            animType = AnimationType.Open;
            currentAnimTime = 0.0f;
            animDuration = 0.2f;
            animOffset = new Vector2( -window.GetSize().x, 0.0f );
            _rectTransform.anchoredPosition = animRootPosition + animOffset;
            SetEnabled( false );
            SetActive( true );
        }

        /// <summary>
        /// 閉じるアニメーションスタート
        /// </summary>
        public void StartCloseAnimation()
        {
            // Starts at the rest position and slides one window width to the left over 0.15
            // seconds; scrolling stays blocked.
            animType = AnimationType.Close;
            currentAnimTime = 0.0f;
            animDuration = 0.15f;
            animOffset = new Vector2( -window.GetSize().x, 0.0f );
            _rectTransform.anchoredPosition = animRootPosition;
            SetEnabled( false );
        }

        /// <summary>
        /// アニメーション中かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsAnimation()
        {
            return ( animType == AnimationType.None ? false : true );
        }

        /// <summary>
        /// アニメーション更新
        /// </summary>
        public void UpdateAnimation()
        {
            if( animType == AnimationType.None )
            {
                return;
            }
            
            // t passes 1 on the last frame: with a steady 0.016 second frame the 0.2 second open
            // takes 13 frames and ends at t = 0.208 / 0.2 = 1.04.
            currentAnimTime += Time.deltaTime;
            float t = currentAnimTime / animDuration;
            switch( animType )
            {
                case AnimationType.Open:
                    _rectTransform.anchoredPosition = MathHelper.Lerp( animRootPosition + animOffset, animRootPosition, EaseHelper.QuadEaseOut( t ) );
                    break;
                    
                case AnimationType.Close:
                    _rectTransform.anchoredPosition = MathHelper.Lerp( animRootPosition, animRootPosition + animOffset, EaseHelper.QuadEaseOut( t ) );
                    break;
            }

            // This block makes the end position exact whatever the ease returns for t above 1.
            // Open re-enables scrolling, while Close hides the list, and the position is then
            // reset to the rest point so the hidden list is in place for the next open.
            if( currentAnimTime >= animDuration )
            {
                if( animType == AnimationType.Open )
                {
                    SetEnabled( true );
                }
                else
                {
                    SetActive( false );
                }
                _rectTransform.anchoredPosition = animRootPosition;
                animType = AnimationType.None;
            }
        }

        /* プライベート */

        /// <summary>
        /// メニュー項目の生成.
        /// </summary>
        private void CreateMenuItems( int _num, LegacyUICreator _uiCreator )
        {
            // Clears the table view and the pool first, so a second call rebuilds the rows instead
            // of adding more; each button is parented to the scroll content.
            showMenuNum = _num;

            scrollArea.ClearItems();
            buttonList.Clear();

            for( int i = 0; i < showMenuNum; ++i )
            {
                LegacyUIBondButton button = new LegacyUIBondButton( scrollArea.GetContentRectTransform(), message, _uiCreator );

                scrollArea.AddItem( button );

                buttonList.Add( button );
            }
        }

        /// <summary>
        /// オブジェクトの配置.
        /// </summary>
        private void LocateObjects()
        {
            float sizeXDiv2 = 0;
            float sizeYDiv2 = 0;
            float arrowSizeYDiv2 = 0;
            float scrollbarXseDiv2 = 0;
            
            // The arrows sit just outside the scroll area: the up arrow's centre is half the 512
            // height plus half its own height above the middle, and the down arrow mirrors it
            // below.
            sizeYDiv2 = scrollArea.GetSize().y * 0.5f;

            arrowSizeYDiv2 = scrollArrow[ 0 ].GetSize().y * 0.5f;
            scrollArrow[ 0 ].SetPosition( 0, sizeYDiv2 + arrowSizeYDiv2 );

            arrowSizeYDiv2 = scrollArrow[ 1 ].GetSize().y * 0.5f;
            scrollArrow[ 1 ].SetPosition( 0, -( sizeYDiv2 + arrowSizeYDiv2 ) );

            sizeXDiv2 = scrollArea.GetSize().x * 0.5f;
            scrollbarXseDiv2 = scrollbar.GetSize().x * 0.5f;
            // The scrollbar sits to the right at 448 * 0.5 + 8 * 0.5 + 2 = 230 from the centre,
            // leaving a 2 unit gap.
            scrollbar.SetPosition( sizeXDiv2 + scrollbarXseDiv2 + 2, 0 );
        }

        /// <summary>
        /// 絆リストの一覧
        /// </summary>
        private void InitList()
        {
            // Resets the table view for itemList.Count rows before any row is filled.
            scrollArea.Init( 1, itemList.Count );

            for( int i = 0; i < showMenuNum; ++i )
            {
                // With fewer items than the five buttons, the loop stops early and the spare
                // buttons are not refilled.
                if (i >= itemList.Count)
                {
                    break;
                }

                // Maps data row i to a pool slot offset by the table view's start index: with a
                // start index of 3, rows 0 to 4 go to slots 3, 4, 0, 1 and 2.
                int startIndex = ( scrollArea.GetStartIndex() + i ) % showMenuNum;
                UpdateItem( startIndex, i );
            }

            float areaSize = scrollArea.GetSize().y;
            float contenSize = scrollArea.GetContentSize().y;

            // When all content fits, the arrows and scrollbar are hidden; otherwise the scrollbar
            // is shown and sized from the area and content heights, and Update handles the arrows.
            if( areaSize >= contenSize )
            {
                scrollArrow[ 0 ].SetActive( false );
                scrollArrow[ 1 ].SetActive( false );
                scrollbar.SetActive( false );
            }
            else
            {
                scrollbar.SetActive(true);
                scrollbar.SetScrollAreaSize( areaSize, contenSize );
            }
        }
    }
}
