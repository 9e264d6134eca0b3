/*
 * Shared layout constants for the chat log window, chat bar and text. The log item takes its font
 * size from here, and the scroll view takes its arrow sidebar position.
 */
using UnityEngine;

namespace Briletro
{
  public class UIChatLogDefine
  {
    public const int CHAT_LOG_WINDOW_BACKGROUND_IMAGE_SIZE_X = 500;						//チャットウィンドウ画像サイズ
    public const float CHAT_LOG_WINDOW_BACKGROUND_IMAGE_TRANSPARENCY = 0.6f;		//チャットウィンドウ画像透明度
    public const int CHAT_LOG_WINDOW_ARROW_SIZE = 32;														//チャット上下矢印画像サイズ
    public const int CHAT_LOG_BAR_IMAGE_HEIGHT = 48;							//チャットバー画像高さ
    public const int CHAT_LOG_TEXT_SIZE_X = 450;					//テキストエリアサイズ
    public const int CHAT_LOG_FONT_SIZE = 22;									//テキストエリアフォントサイズ
    /// <summary>
    /// The log item and scroll view hard-code this same value of 23 as their row height and scroll
    /// step.
    /// </summary>
    public const int CHAT_LOG_LINE_SPACING = 23;										//行間隔
    public const int MINIMUM_NUMBER_OF_LINES = 3;												//表示行数の伸縮下限幅
    public const int INITIAL_NUMBER_OF_LINES = 12;												//ログ表示初期行数
    /// <summary>
    /// Anchored position of the sidebar that holds the up/down arrows, relative to the scroll view
    /// object.
    /// </summary>
    public readonly static Vector2 CHAT_LOG_WINDOW_SIDEBAR_ANCHORED_POSITION = new Vector2( 220f, -20f );

    //ログウィンドウ座標
    public const float CHAT_LOG_WINDOW_OFFSET_X = -295f;					//中央座標からのX座標オフセット
    public const float CHAT_LOG_WINDOW_OFFSET_Y = 45.0f;					//下端からのY座標オフセット
    /// <summary>
    /// Additional vertical offset, as its comment states, for the keyboard.
    /// </summary>
    public const float KEYBOARD_OFFSET_Y = 42;														//キーボード用オフセット

    //チャットバー座標
    public const float CHAT_BAR_PARENT_MARGIN_BOTTOM	 = 70f;					//画面左下原点からチャット親オブジェクトまでのオフセット
    public const int TEXT_FIELD_PARENT_POSITION_X = 280;												//その他入力用テキストフィールド補正
    public const float INPUT_BAR_OFFSET_Y = 65;													//配信・入力ボタンの座標設定オフセット
    public const float CHANGE_STATUS_BUTTON_OFFSET_Y = 25;											//変更予定ボタン座標設定用オフセット
  }
}
