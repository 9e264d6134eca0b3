/*
 * Shared UI constants, such as colors, font sizes, alpha steps, layout sizes, the 1280x720 minimum
 * virtual screen and sound ids, along with static access to the UI manager and screen. Initialize
 * must run before UI code reads uiManager, uiScreen or UICanvasManager.getInstance(). It builds
 * the manager, then the canvas manager singleton, then the screen, in that order.
 */
using UnityEngine;

namespace Briletro
{
	public static class UIGlobal
	{
		/// <summary>
		/// Color32 holds byte channels that convert implicitly to a float Color, so 0xFF becomes
		/// 1.0.
		/// </summary>
		public static readonly Color NORMAL_TEXT_COLOR_WHITE = new Color32( 0xFF, 0xFF, 0xFF, 0xFF);
		public static readonly Color NORMAL_TEXT_COLOR_BLACK = new Color32( 0x31, 0x31, 0x31, 0xFF);
		public static readonly Color TEXT_COLOR_POPUPWINDOW  = new Color32( 0x31, 0x31, 0x31, 0xFF);
		public static readonly Color BUTTON_YES_COLOR        = new Color32( 0xFF, 0xB4, 0x96, 0xFF);
		public static readonly Color BUTTON_NO_COLOR         = new Color32( 0x96, 0xBE, 0xFF, 0xFF);
		/// <summary>
		/// The three-argument Color constructor leaves alpha at 1.
		/// </summary>
		public static readonly Color DISABLED_COLOR          = new Color( 0.50f, 0.50f, 0.50f);
		public static readonly Color PUSHED_COLOR            = new Color( 0.75f, 0.75f, 0.75f);
		public static readonly Color IMAGE_COLOR_WHITE       = new Color32( 0xFF, 0xFD, 0xEC, 0xFF);
		public static readonly Color IMAGE_COLOR_BLACK       = new Color32( 0x17, 0x16, 0x10, 0xFF);
		public static readonly Color IMAGE_COLOR_BLACK_2     = new Color32( 0x00, 0x00, 0x00, 0xFF);
		public static readonly Color IMAGE_COLOR_ORANGE      = new Color32( 0xFF, 0x9B, 0x00, 0xFF);
		public static readonly Color GRAYOUT_COLOR           = new Color32( 0xC0, 0xC0, 0xC0, 0xFF);
		public static readonly Color IMAGE_COLOR_RED         = new Color32( 0xE3, 0x35, 0x35, 0xFF);
		public static readonly Color IMAGE_COLOR_BLUE        = new Color32( 0x21, 0x90, 0xD6, 0xFF);
		public static readonly Color IMAGE_COLOR_GLAY        = new Color32( 0x80, 0x80, 0x80, 0xFF);
		public static readonly Vector2 SHADOW_OFFSET = new Vector2( 2, -2 );
		public static readonly Color SHADOW_COLOR   = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
		public static readonly Color SELECT_COLOR   = new Color32( 0x4B, 0x4B, 0x4B, 0xFF);
		public static readonly Color BASE_IMAGE_COLOR   = new Color32( 0x80, 0x80, 0x80, 0xFF);
		public static readonly Color TAG_COLOR       = new Color32( 0xFF, 0xFD, 0xEC, 0xFF);

		public static readonly Color EQUIP_COLOR_BLUE = new Color32( 0x5A, 0x67, 0xCC, 0xFF);
		public static readonly Color EQUIP_COLOR_RED  = new Color32( 0xE8, 0x6A, 0x34, 0xFF);

		/// <summary>
		/// FONT_BASIC_SIZE, FONTSIZE_NORMAL and FONTSIZE_SKILLNAME all share 22.
		/// </summary>
		public const int FONT_BASIC_SIZE = 22;
		public const int FONTSIZE_NORMAL = 22;
		public const int FONTSIZE_SKILLNAME = 22;

		public const int FONTSIZE_BIT_SMALL        = 20;
		public const int FONTSIZE_SMALL            = 16;
		public const int FONTSIZE_EVENT_SPEAKER_NAME = 29;
		public const int FONTSIZE_EVENT_CONTENT      = 29;
		public const int FONTSIZE_BIG              = 32;
		public const int FONTSIZE_BIGBIG              = 64;
		public const int FONTSIZE_MENU_TITLE       = 24;
		public const int FONTSIZE_MENU_NORMAL      = 20;
		public const int FONTSIZE_MENU_SMALL       = 16;
	
		/// <summary>
		/// Alpha steps in quarters, down from fully opaque.
		/// </summary>
		public const float ALPHA_100 = 1.0f;
		public const float ALPHA_75  = 0.75f;
		public const float ALPHA_50  = 0.50f;
		public const float ALPHA_25  = 0.25f;

		public const float MENU_HEADER_HEIGHT = 74;
		public const float MENU_FOOTER_HEIGHT = 80;
		public const float SCREEN_MARGIN      = 16;
		public const float SCROLLBAR_WIDTH    = 10;

		public const int DEFAULT_MENU_WIDTH   = 328;
		public const int DEFAULT_MENU_HEIGHT  = 416;
		public const int DEFAULT_BUTTON_WIDTH = 288;
		public const int DEFAULT_BUTTON_HEIGHT= 48;

		/// <summary>
		/// Evaluated at compile time as 800.
		/// </summary>
		public const int INERTIALSCROLL_VALUE = 4000/5;

		/// <summary>
		/// Long-side and short-side minimums that every UICanvas passes to UICoordinateSystem; the
		/// computed virtual size never falls below either, apart from int truncation.
		/// </summary>
		public const int MINIMUM_WIDTH  = 1280;
		public const int MINIMUM_HEIGHT = 720;

		public const int LAYER_ID_UI = (int)ObjectLayer.LAYER_ENUM.UI;
		/// <summary>
		/// Both sound ids are 1001, so cancel and close play the same effect.
		/// </summary>
		public const int SE_BUTTON_CANCEL = 1001;
		public const int SE_BUTTON_WINDOW_CLOSE = 1001;

		public const string resourcePath = "ui/";
		public const string ImagePath = resourcePath;

		public static UIManager             uiManager;
		public static UIScreen              uiScreen;

		/// <summary>
		/// Repeat calls replace uiManager and uiScreen but keep the first canvas manager, because
		/// createInstance ignores later calls.
		/// </summary>
		public static void Initialize( Camera camera, Canvas mainCanvas, LegacyUICreator uiCreator)
		{
			uiManager = new UIManager();
			UICanvasManager.createInstance( camera, mainCanvas, uiCreator);
			uiScreen = new UIScreen();
		}
		public static void Terminate()
		{
		}
	}
}
