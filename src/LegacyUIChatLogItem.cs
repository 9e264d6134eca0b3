/*
 * Builds the chat log as a single rich-text block and reports its height to a listener. A message
 * list is filtered by chat type flags and by category settings, and only the newest 50 visible
 * messages are kept. Each message has its markup-like tags neutralized and is wrapped in a colour
 * tag chosen by type, or by GM status. The joined text goes into one clipped text object, its
 * height is set to 23 per newline-separated row, and OnChangeTextViewHeight fires so the owning
 * scroll view can resize its content and scrollbar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
 
namespace Briletro
{
  public class LegacyUIChatLogItem : LegacyUITableViewItemBase
  {
    const int ViewCountMax = 50;
    const int ItemWidth = 400;
    const float LineFeedLength = 21f;

    //ログのテキスト保持用
    CustomText chatLogText;
    //上記テキストの文字保持配列
    string chatLogString;
    /// <summary>
    /// hasUpdated is true when the rebuild came from a filter change (UpdateChatLogText) and false
    /// when it came from new messages (AddChatLogText).
    /// </summary>
    public delegate void OnChangeTextViewHeightDelegate( bool hasUpdated );
    //ログビューの縦幅(総量)
    float logTextViewHeight;
    /// <summary>
    /// Kept only so UpdateChatLogText can rebuild from the same list; AddChatLogText renders
    /// whatever list it is given.
    /// </summary>
    ChatMessageList chatLogList;
    public OnChangeTextViewHeightDelegate OnChangeTextViewHeight;

    //初期化メソッド
    public LegacyUIChatLogItem(RectTransform transform, ChatMessageList chatLogList, LegacyUICreator uiCreator) : base(transform)
    {
      //左上をstartAnchorに固定
      rectTransform.SetAnchor( RectTransformAnchor.UpperLeft );

      chatLogString = string.Empty;

      this.chatLogList = chatLogList;

      //テキストを表示するテキストオブジェクト生成
      chatLogText = uiCreator.CreateClipRectText();
      chatLogText.rectTransform.SetParent( gameObject.transform, false );
      chatLogText.color = Color.white;
      chatLogText.SetFontSize( UIChatLogDefine.CHAT_LOG_FONT_SIZE );
      chatLogText.alignment = TextAnchor.LowerLeft;
      chatLogText.text = chatLogString;
      chatLogText.supportRichText = true;
      chatLogText.SetShadowEnabled( true );
      chatLogText.lineSpacing = 1f;

      //ログを左寄りに表示
      chatLogText.rectTransform.SetAnchor ( RectTransformAnchor.Left );
      // logTextViewHeight is still 0 here, so the text starts with zero height until the first
      // rebuild calls reMeasureTextViewHeight.
      chatLogText.rectTransform.sizeDelta = new Vector2 ( 462, logTextViewHeight );

      SetSize( chatLogText.rectTransform.sizeDelta.x, chatLogText.rectTransform.sizeDelta.y );

			// Uses the same placement formula as reMeasureTextViewHeight; with a height of 0 the y
			// offset is 0.
			rectTransform.anchoredPosition = new Vector2( GetSize().x * 0.5f, -logTextViewHeight * 0.5f );
		}

    //ログアイテムにテキストを与えるメソッド
    public void AddChatLogText (ChatMessageList logQue, bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty, SaveData saveData)
    {
      ChangeChatLogText( logQue, hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty, false, saveData );
    }

    /* チャット絞り込みで変更されたらログを更新する */
    public void UpdateChatLogText( bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty, SaveData saveData )
    {
      ChangeChatLogText( chatLogList, hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty, true, saveData );
    }

    /* ログビューの縦幅を返す */
    public float GetLogTextViewHeight()
    {
      return logTextViewHeight;
    }

    /* 個別のメッセージから構成された文字列を現在のログにセット */
    void ChangeChatLogText( ChatMessageList logQue, bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty, bool hasUpdated, SaveData saveData )
    {
      StringBuilder sb = new StringBuilder();

      // 最大数のメッセージに絞って描写する
      int count = 0;
      int iTo = logQue.records.Count;
      // Backward pass from the newest record finds the oldest index that still falls within the 50
      // newest visible messages. For example, with 120 records that are all visible, it stops at i
      // = 70 with count = 50.
      for ( int i = iTo - 1; i >= 0; i-- ) {
        var message = logQue.records[ i ];
        if ( !canShowChatLog( message.speakType, hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty ) ) {
          continue;
        }
        if ( !canShowChatLogByCategory( message.speakCategory, saveData ) ) {
          continue;
        }
        // If fewer than 50 messages pass the filters, iTo ends at the oldest visible one. If none
        // pass, it stays at Count, the forward loop never runs, and the text becomes empty.
        iTo = i;
        ++count;
        if ( count >= ViewCountMax ) {
          break;
        }
      }

      // Forward pass from iTo rebuilds in chronological order. It has to apply the same two
      // filters again, because hidden records between iTo and the end still exist in the list.
      for ( int i = iTo, iCount = logQue.records.Count; i < iCount; ++i ) {
        var message = logQue.records[ i ];
        if ( !canShowChatLog( message.speakType, hasFilterSay, hasFilterBnd, hasFilterSys, hasFilterParty ) ) {
          continue;
        }
        if ( !canShowChatLogByCategory( message.speakCategory, saveData ) ) {
          continue;
        }
        // リッチテキスト対応のためにエスケープ処理
        string escapedMessage = EscapeTagsForRichText( message.msg );

        // Newlines go only between messages, so reMeasureTextViewHeight gets one row per message
        // plus any newlines inside the messages themselves.
        if ( sb.Length > 0 ) {
          sb.Append( "\n" );
        }
        generateChatLogColorString( sb, escapedMessage, message.speakType, message.isGm );
      }

      chatLogString = sb.ToString();
      chatLogText.text = chatLogString;
      reMeasureTextViewHeight();
      // The scroll view assigns this callback after construction, so the null check matters only
      // for rebuilds done before that.
      if ( OnChangeTextViewHeight != null) {
        OnChangeTextViewHeight( hasUpdated );
      }
    }

    /* ログアイテム生成後のログビュー縦幅の再計算 */
    private void reMeasureTextViewHeight()
    {
      int rowCount = countNumberOfTextRows( chatLogString, '\n' );
      // For example, three single-line messages give 2 newlines, so 3 rows and a height of 69.
      // Empty text still counts as 1 row, so the height is 23.
      logTextViewHeight = rowCount * 23;
      float textSizeOrigin = 1f;
      chatLogText.rectTransform.sizeDelta = new Vector2 ( 462f, logTextViewHeight * textSizeOrigin );
      chatLogText.rectTransform.anchoredPosition = new Vector2( chatLogText.GetWidth () * 0.5f, 0f );

      /* ログビューの縦幅を 行数 * 23に設定 */
      rectTransform.anchoredPosition = new Vector2( GetSize().x * 0.5f, -logTextViewHeight * 0.5f );
    }

    /* ログメッセージの出力・非出力判定 */
    private bool canShowChatLog( ChatType speakType, bool hasFilterSay, bool hasFilterBnd, bool hasFilterSys, bool hasFilterParty )
    {
      // Chat types not handled by the switch stay false and are never shown.
      bool flag = false;

      switch (speakType) {
      case ChatType.Say:
        flag = !hasFilterSay;

        break;

      case ChatType.Guild:
        flag = !hasFilterBnd;

        break;

      case ChatType.System:
        flag = !hasFilterSys;

        break;
      case ChatType.Party:
        flag = !hasFilterParty;

        break;
      // Announce messages are hidden by the same flag as System messages.
      case ChatType.Announce:
        flag = !hasFilterSys;

        break;
      }

      return flag;
    }

    // システムチャットで可視状態であるか
    private bool canShowChatLogByCategory( ChatCategory speakCategory, SaveData saveData )
    {
      ConfigData configData = saveData.configData;
      
      // A message is shown only when the config reports its category's filter as true.
      if ( configData.IsChatCategoryFilter( speakCategory ) ) {
        return true;
      }

      return false;
    }

    /* 指定したテキスト中に含まれる文字の件数 + 1 を返すメソッド */
    private int countNumberOfTextRows( string s, char c )
    {
      int count = 0;

      //検索対象文字列の長さ分検索
      for (int i = 0; i < s.Length; i++) {
            //検索対象文字列と検索したい文字が一致したらカウント
            if (s[i] == c) {
                count++;
            }
      }

      // Rows equal separators plus one, so a string with no separator counts as one row.
      return count + 1;
    }

    /* 指定されたカラーでログを表示 */
    private void generateChatLogColorString( StringBuilder sb, string chatMessage, ChatType speakType, bool isGm )
    {
      // GM status takes precedence over chat type, so a GM message always gets the GM colour
      // whatever its type.
      if ( isGm ) {
        sb.Append( "<color=#ffff5f>" );
        sb.Append( chatMessage );
        sb.Append( "</color>" );
      } else {
        switch ( speakType ) {
          case ChatType.Say:
          default:
            sb.Append( chatMessage );

            break;
          case ChatType.Guild:
            sb.Append( "<color=#4fbebd>" );
            sb.Append( chatMessage );
            sb.Append( "</color>" );

            break;
          case ChatType.System:
            sb.Append( "<color=#f0a27c>" );
            sb.Append( chatMessage );
            sb.Append( "</color>" );

            break;
          case ChatType.Party:
            sb.Append( "<color=#30e3ab>" );
            sb.Append( chatMessage );
            sb.Append( "</color>" );

            break;
          case ChatType.Announce:
            sb.Append( "<color=#ffff00>" );
            sb.Append( chatMessage );
            sb.Append( "</color>" );

            break;
        }
      }
    }

    /// <summary>
    /// Breaks every complete &lt;...&gt; pair apart by putting a backspace character just inside
    /// each bracket, so rich-text parsing does not apply the player's own tags while the characters
    /// still appear. For example, "a&lt;b&gt;c" becomes "a", "&lt;\b", "b", "\b&gt;", "c".
    /// </summary>
    string EscapeTagsForRichText( string message )
    {
      StringBuilder sb = new StringBuilder();
      int pos = 0;

      for( ;; ) {
        // < を検索
        int s = message.IndexOf( '<', pos );
        if ( s < 0 ) {
          break;
        }

        // s now points just past '<'; the search for '>' starts there.
        s++;

        // 続いて > を検索
        int e = message.IndexOf( '>', s );
        // A '<' with no later '>' ends the scan, and that '<' and everything after it are copied
        // unchanged by the tail copy.
        if ( e < 0 ) {
          break;
        }

        // 検出済み文字をコピー
        if ( s - 1 > pos ) {
          sb.Append( message, pos, s - 1 - pos );
        }

        // タグを取り出して結果に追記
        sb.Append( "<\b" );
        sb.Append( message, s, e - s );
        sb.Append( "\b>" );

        pos = e + 1;
      }

      // pos stays 0 only when no tag pair was found, in which case the original string is returned
      // as is.
      if ( pos > 0 ) {
        // 最後にコピー
        if ( pos < message.Length ) {
          sb.Append( message, pos, message.Length - pos );
        }
        return sb.ToString();
      }

      return message;
    }
  }
}
