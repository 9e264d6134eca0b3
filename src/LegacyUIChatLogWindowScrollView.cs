/*
 * Hosts the chat log item inside a scrollable table view, with a vertical scrollbar and up/down
 * arrow tap areas. Initialize creates the view, scrollbar, log item and arrows; after that,
 * AddChatLogText (new messages) and UpdateChatLogText (filter changes) rebuild the item, which
 * calls back into onResultChangeTextViewHeight to resize the content and decide whether to jump to
 * the bottom or raise the new-line notice. Update keeps the scrollbar in step with the content,
 * clears the notice once the view is back near the bottom, and expires the double-tap window.
 * ReSizeChatLogWindow rescales colliders, arrows and the mask when the background height changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
  public class LegacyUIChatLogWindowScrollView : MonoBehaviour, LegacyUITableViewListener
  {
    //ダブルクリック有効時間
    const float INTERVAL_DOUBLE_CLICK_TIME = 0.2f;
    //ログを最下段に持っていく為のスクロール表示ビュー
    LegacyUITableView chatLogScrollView;
    //ログを表示するスクロールビューのスクロール可能な位置を示すスクロールバー
    LegacyUIScrollbar chatLogScrollBar;
    //ログアイテム
    LegacyUIChatLogItem chatLogItem;
    /// <summary>
    /// The two arrow images are only visual; taps are tested against the transparent collider
    /// images below, which are sized in ReSizeChatLogWindow and onResultChangeTextViewHeight.
    /// </summary>
    LegacyUIRawImage upperLogArrowImageButton;
    LegacyUIRawImage lowerLogArrowImageButton;
    LegacyUIRawImage upperLogArrowImageButtonCollider;
    LegacyUIRawImage lowerLogArrowImageButtonCollider;
    //チャットオプションで変更した時用のスクロール保持
    private Vector2 currentScrollNormalizedPosition;
    // 新着ログ有無の通知用
    public delegate void OnChangeChatLogNewLineDelegate( bool hasNewLine );
    /// <summary>
    /// Raised with true when new messages arrive while the user is scrolled up, and with false once
    /// the view returns near the bottom.
    /// </summary>
    public OnChangeChatLogNewLineDelegate OnChangeChatLogNewLine;
    //チャットバーを格納
    LegacyUIChatLog legacyUIChatLog;

    /// <summary>
    /// Set by a single arrow tap; a second tap on an arrow while it is still set, within
    /// INTERVAL_DOUBLE_CLICK_TIME, counts as a double tap.
    /// </summary>
    bool   checkingDoubleClick = false;
    float  doubleTapTime = 0.0f;
    /// <summary>
    /// Set on every AddChatLogText so that Update and arrow scrolling send the false notification
    /// once the user reaches the bottom.
    /// </summary>
    bool   mustHaveNewLine = false;
    /// <summary>
    /// Starts at 100 to match the initial mask height, so the first resize shifts the content by
    /// the change in view height.
    /// </summary>
    float  prevScrollViewSizeY = 0;
    // 新着ログ数
    float  newLogCount = 0;

    //初期化メソッド
    public void Initialize (
      float backgroundHeight,                       //現在のログ背景画像の縦幅
      LegacyUIChatLog legacyUIChatLog,
      ChatMessageList chatLogList,
      LegacyUICreator uiCreator
    )
    {
      // Both arrows use the same sprite region and are told apart only by rotation (270 for up, 90
      // for down).
      UnityEngine.Object sprite = UIResource.getResource( UIResource.NUM.LOGO_RES_START );
      this.legacyUIChatLog = legacyUIChatLog;

      //ログスクロールビュー生成
      GameObject tableView = uiCreator.CreateTableView();
      tableView.transform.SetParent( transform, false );
      chatLogScrollView = tableView.GetComponent<LegacyUITableView>();
      chatLogScrollView.SetRectMask2DSize( 450f, 100f ); //クリップの大きさを指定
      chatLogScrollView.SetBoxCollider2DSize( 150f, backgroundHeight - 40f ); //コライダーの設定
      chatLogScrollView.SetBoxCollider2DOffset( 220f, 0f );
      chatLogScrollView.SetTableViewListener( this );
      prevScrollViewSizeY = 100f;

      //ログスクロールバー生成
      chatLogScrollBar = new LegacyUIScrollbar (
        transform,
        LegacyUIScrollbar.ScrollDirection.Vertical,
        uiCreator
      );
      chatLogScrollBar.SetSize( 8f, chatLogScrollView.GetSize().y );
      chatLogScrollBar.SetScrollAreaSize( 8f, chatLogScrollView.GetSize().y );

      //ログ生成
      chatLogItem = new LegacyUIChatLogItem( chatLogScrollView.GetContentRectTransform(), chatLogList, uiCreator );
      chatLogItem.SetSize( 450f, chatLogItem.GetLogTextViewHeight() );
      // The callback is assigned after construction, so it only fires on later AddChatLogText and
      // UpdateChatLogText calls.
      chatLogItem.OnChangeTextViewHeight = onResultChangeTextViewHeight;
      chatLogScrollView.SetContentSize( 450f, chatLogItem.GetLogTextViewHeight() ); //現在のログの高さを指定

      locateObjects();

      //矢印を生成してセッティング
      GameObject sideBar = new GameObject ( "logWindowSideBar" );
      RectTransform logWindowSideBar = sideBar.AddComponent<RectTransform>();
      logWindowSideBar.SetParent( transform, false );
			logWindowSideBar.anchoredPosition = UIChatLogDefine.CHAT_LOG_WINDOW_SIDEBAR_ANCHORED_POSITION;

			upperLogArrowImageButton = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
      upperLogArrowImageButton.SetParent( logWindowSideBar );
      upperLogArrowImageButton.SetImage( sprite );
      upperLogArrowImageButton.SetUVPixel( 920, 288, 32, 32 );
      upperLogArrowImageButton.SetRotation( 270f );
      upperLogArrowImageButton.SetSize( 32f, 32f );
      upperLogArrowImageButton.SetPosition( 0f, 25f );
      upperLogArrowImageButtonCollider = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
      upperLogArrowImageButtonCollider.SetParent( logWindowSideBar );
      // An invisible image used only as a hit area for the up arrow.
      upperLogArrowImageButtonCollider.SetAlphaColor( 0f );

      lowerLogArrowImageButton = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
      lowerLogArrowImageButton.SetParent( logWindowSideBar );
      lowerLogArrowImageButton.SetImage( sprite ); 
      lowerLogArrowImageButton.SetUVPixel( 920, 288, 32, 32 );
      lowerLogArrowImageButton.SetRotation( 90f );
      lowerLogArrowImageButton.SetSize( 32f, 32f );
      lowerLogArrowImageButton.SetPosition( 0f, -25f );
      lowerLogArrowImageButtonCollider = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Normal, uiCreator );
      lowerLogArrowImageButtonCollider.SetParent( logWindowSideBar );
      lowerLogArrowImageButtonCollider.SetAlphaColor( 0f );
    }

    void Update()
    {
      //更新前に比べてログビュー(スクロールビューの描画総量)なら、スクロールバーの現在位置を変更
      if ( chatLogScrollView.GetContentSize().y > chatLogScrollView.GetSize().y ) {
        chatLogScrollBar.SetScrollPosition( chatLogScrollView.GetContentRectTransform().anchoredPosition.y );
      }

      if ( !IsScroll() && mustHaveNewLine ) {
        mustHaveNewLine = false;
        if ( OnChangeChatLogNewLine != null ) {
          OnChangeChatLogNewLine( false );
        }
      }

      if ( checkingDoubleClick ) {
        // Unscaled time keeps the double-tap window working even when the game's time scale is
        // changed.
        doubleTapTime += Time.unscaledDeltaTime;
        if ( doubleTapTime > INTERVAL_DOUBLE_CLICK_TIME ) {
          checkingDoubleClick = false;
          doubleTapTime = 0.0f;
        }
      }
    }

    //矢印をタップしたときにテキストの位置を変える
    void reLocateTextViewPositionByPushing( bool isUpper )
    {
      Vector2 currentLogItemPos = chatLogScrollView.GetContentRectTransform().anchoredPosition;
      // Steps by 23, the same row height the log item uses, so each tap moves one line. Up lowers
      // the content's anchored y.
      float movedY = isUpper ? currentLogItemPos.y - 23f : currentLogItemPos.y + 23f;
      chatLogScrollView.SetScrollPosition( currentLogItemPos.x, movedY );
      
      // Repeats the check from Update so the new-line notice clears right after an arrow tap
      // reaches the bottom.
      if ( !IsScroll() && mustHaveNewLine ) {
        mustHaveNewLine = false;
        if ( OnChangeChatLogNewLine != null ) {
          OnChangeChatLogNewLine( false );
        }
      }
    }

    /* 画面サイズの更新時にログウィンドウの情報も更新する */
    public void ReSizeChatLogWindow( float backgroundHeight )
    {
      float loweTileHeight = 60f;
      // Landscape and portrait use different collider widths and offsets; both take off the same
      // 60-unit lower tile from the height.
      if ( Hardware.IsLandscape() ) {
        chatLogScrollView.SetBoxCollider2DSize( 150f, backgroundHeight - loweTileHeight ); //コライダーの保持
        chatLogScrollView.SetBoxCollider2DOffset( 220f, 0f );
      } else {
        chatLogScrollView.SetBoxCollider2DSize( 100f, backgroundHeight - loweTileHeight ); //コライダーの保持
        chatLogScrollView.SetBoxCollider2DOffset( 206f, 0f );
      }
      // 上下の矢印の位置を移動
      upperLogArrowImageButton.SetPosition( 0f, 25f * backgroundHeight / 120f );
      lowerLogArrowImageButton.SetPosition( 0f, -25f * backgroundHeight / 120f );
      // ログ内テキストの高さを更新
      chatLogScrollBar.SetSize( 8f, backgroundHeight - loweTileHeight );
      chatLogScrollBar.SetScrollAreaSize( Mathf.Clamp( chatLogItem.GetLogTextViewHeight(), 0f, backgroundHeight - loweTileHeight ), chatLogScrollView.GetContentSize().y );
      chatLogScrollView.SetRectMask2DSize( 450f, backgroundHeight - loweTileHeight );
      // Each arrow's hit area is half the scrollbar height and sits on its arrow, so together the
      // two cover the scrollbar's length.
      upperLogArrowImageButtonCollider.SetSize( 150f, chatLogScrollBar.GetSize().y * 0.5f );
      lowerLogArrowImageButtonCollider.SetSize( 150f, chatLogScrollBar.GetSize().y * 0.5f );
      upperLogArrowImageButtonCollider.SetPosition( 0f, upperLogArrowImageButton.GetPosition().y );
      lowerLogArrowImageButtonCollider.SetPosition( 0f, lowerLogArrowImageButton.GetPosition().y );
      //ログビューの表示位置を再計算
      float h = chatLogScrollView.GetSize().y - prevScrollViewSizeY;
      chatLogScrollView.SetScrollPosition(
        chatLogScrollView.GetContentRectTransform().anchoredPosition.x,
        chatLogScrollView.GetContentRectTransform().anchoredPosition.y - h
      );
      prevScrollViewSizeY = chatLogScrollView.GetSize().y;

      InitScrollBar();
    }

    public void SetScrollPositionLowest()
    {
      // The x value comes from the position saved in UpdateChatLogText, and is the zero vector
      // until that has run; y = 0 is the lowest position.
      chatLogScrollView.SetScrollNormalizedPosition( new Vector2( currentScrollNormalizedPosition.x, 0f ) );
    }

    /// <summary>
    /// Runs synchronously inside the log item's rebuild, so newLogCount and mustHaveNewLine have
    /// already been set by the caller.
    /// </summary>
    void onResultChangeTextViewHeight( bool hasUpdated )
    {
      float loweTileHeight = 60f;
      float logWindowHeight = legacyUIChatLog.GetChatWindowBackgroundImageHeight();
      
      chatLogItem.SetSize( 450f, chatLogItem.GetLogTextViewHeight() );
      chatLogScrollView.SetContentSize( 450f, chatLogItem.GetLogTextViewHeight() );
      chatLogScrollBar.SetSize( 8f, logWindowHeight - loweTileHeight );
      chatLogScrollBar.SetScrollAreaSize(
        Mathf.Clamp( chatLogItem.GetLogTextViewHeight(), 0f, logWindowHeight - loweTileHeight ),
        chatLogScrollView.GetContentSize().y
      );
      upperLogArrowImageButtonCollider.SetSize( 150f, chatLogScrollBar.GetSize().y * 0.5f );
      lowerLogArrowImageButtonCollider.SetSize( 150f, chatLogScrollBar.GetSize().y * 0.5f );

      // For new messages, a user who has scrolled up gets the notice instead of being moved;
      // otherwise, and after every filter change, the view jumps to the bottom.
      if ( !hasUpdated ) {
        if ( IsScroll() ) {
          if ( OnChangeChatLogNewLine != null ) {
            OnChangeChatLogNewLine( true );
          }
        } else {
          SetScrollPositionLowest();
        }
      } else {
        SetScrollPositionLowest();
      }
    }

    bool IsScroll()
    {
      // interval is how much content lies below the visible bottom.
      float bottomContentOfScrollContent = chatLogScrollView.GetContentRectTransform().anchoredPosition.y + chatLogScrollView.GetSize().y;
      float interval = chatLogScrollView.GetContentRectTransform().sizeDelta.y - bottomContentOfScrollContent;

      // Counts as scrolled up when more than one line plus the new lines is hidden below. For
      // example, with newLogCount 2 the threshold is 69, and content 500 tall at y 300 in a
      // 100-tall view leaves 100 hidden, which returns true.
      return interval > 23f + 23f * newLogCount;
    }

    /* 初期化時のログ位置と表示を調整 */
    void locateObjects()
    {
      /* ログビューを右寄りに表示 */
      float pos_y = -23f;
      chatLogScrollView.SetPosition( -10f, pos_y );
      // Places the scrollbar just to the right of the view with a 10-unit gap; with a view width
      // of 450 and a bar width of 8, x is 239.
      chatLogScrollBar.SetPosition( chatLogScrollView.GetSize().x / 2 + chatLogScrollBar.GetSize().x / 2 + 10, pos_y );
    }

    /* ログテキストの更新を行う */
    public void AddChatLogText( ChatMessageList logQue, int newLogCount, bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty, SaveData saveData )
    {
      if ( chatLogItem != null ) {
        // Both values have to be set before the item rebuild, because that rebuild calls
        // onResultChangeTextViewHeight, which reads them through IsScroll.
        this.newLogCount = newLogCount;
        mustHaveNewLine = true;
        chatLogItem.AddChatLogText( logQue, hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty, saveData );
        // Runs after the rebuild so the show/hide decision uses the new content height.
        InitScrollBar();
      }
    }

    /* チャット絞り込みで変更されたらログを更新する */
    public void UpdateChatLogText( bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty, SaveData saveData )
    {
      // Filter changes do not count as new lines, so the IsScroll threshold falls back to one row.
      newLogCount = 0;
      currentScrollNormalizedPosition = chatLogScrollView.GetScrollPosition();
      chatLogItem.UpdateChatLogText( hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty, saveData );
      InitScrollBar();
    }

    /* スクロール有無に応じてスクロールバーを表示/非表示 */
    void InitScrollBar()
    {
      // The scrollbar is shown only when the content is taller than the view.
      chatLogScrollBar.SetActive ((chatLogScrollView.GetContentSize().y > chatLogScrollView.GetSize().y));
    }

    /* タップ時の動作 */
    public void OnPointerDown(PointerEventData e, int viewIndex)
    {
    }

    public void OnPointerUp(PointerEventData e, int viewIndex)
    {
      if ( RectTransformExtension.RectangleContainsScreenPoint ( upperLogArrowImageButtonCollider.GetRectTransform (), e.position, e.pressEventCamera ) ) {
        // A second tap within the window forces the table view's vertical normalized position
        // instead of stepping one line.
        if ( doubleTapTime < INTERVAL_DOUBLE_CLICK_TIME && checkingDoubleClick ) {
          chatLogScrollView.ForceToChangeVerticalNormalizedPosition( true );
        } else {
          checkingDoubleClick = true;
          reLocateTextViewPositionByPushing( true );
        }
        SoundManager.PlaySE( 1004 );
      }

      if ( RectTransformExtension.RectangleContainsScreenPoint ( lowerLogArrowImageButtonCollider.GetRectTransform (), e.position, e.pressEventCamera ) ) {
        if ( doubleTapTime < INTERVAL_DOUBLE_CLICK_TIME && checkingDoubleClick ) {
          chatLogScrollView.ForceToChangeVerticalNormalizedPosition( false );
        } else {
          checkingDoubleClick = true;
          reLocateTextViewPositionByPushing( false );
        }
        SoundManager.PlaySE( 1004 );
      }
    }

    /// <summary>
    /// Required by LegacyUITableViewListener; nothing is done here.
    /// </summary>
    public void UpdateItem(int showIndex, int allIndex)
    {
    }
  }
}
