/*
 * Named canvas numbers from 0 to 31, with UICANVAS_MAX as the count. Many names share a number, so
 * those screens draw into the same canvas; for example, the money window, server message, party
 * status panel, side menu and result all use 16. Passed to UICanvasManager.getCanvas, a number
 * becomes both the array slot and the sorting order, so higher numbers draw in front.
 */
namespace Briletro
{
    public class UICanvasList
	{
		public const int UICANVAS_3D_FADE					= 0;
		public const int UICANVAS_MOVE_STICK				= 0;
		public const int UICANVAS_FULLSCREEN_MENU_BG		= 0;
		public const int UICANVAS_SKILLCUTIN				= 3;
		public const int UICANVAS_GACHA_MENU				= 4;
		public const int UICANVAS_FULLSCREEN_MENU			= 4;
		public const int UICANVAS_OPCSTATUS					= 5;
		public const int UICANVAS_TARGETLIST				= 5;
		public const int UICANVAS_CHARACTER_NAME			= 6;
		public const int UICANVAS_STATUSONHEAD				= 7;
		public const int UICANVAS_FIELDSTARTERMENU			= 8;
		public const int UICANVAS_CAMERABUTTON				= 8;
		public const int UICANVAS_BATTLESKILL				= 10;
		public const int UICANVAS_DAMAGEEFFECT				= 11;
		public const int UICANVAS_POPUPMESSAGE				= 13;
		public const int UICANVAS_STARTEFFECT				= 14;
		public const int UICANVAS_SIMPLE_SCREEN_MENU		= 14;
		public const int UICANVAS_DAMAGE					= 15;
		public const int UICANVAS_SIMPLE_SCREEN_MENU_MIDDLE	= 15;
		public const int UICANVAS_MONEY_WINDOW				= 16;
		public const int UICANVAS_SERVER_MESSAGE			= 16;
		public const int UICANVAS_BATTLE_PARTY_STATUS_PANEL	= 16;
		public const int UICANVAS_SIDE_MENU					= 16;
		public const int UICANVAS_RESULT					= 16;
		public const int UICANVAS_USING_SKILL_LOCK			= 17;
		public const int UICANVAS_BATTLE_SERIES				= 18;
		public const int UICANVAS_HALFFULLSCREEN_MENU		= 19;
		public const int UICANVAS_BACKINFO					= 21;
		public const int UICANVAS_MINIMAP					= 22;
		public const int UICANVAS_FIELDSYSTEM				= 23;
		public const int UICANVAS_CONTROL_STICK				= 24;
		public const int UICANVAS_NOTICE_ICON				= 24;
		public const int UICANVAS_WEBVIEW					= 25;
		public const int UICANVAS_CENTERMESSAGE				= 25;
		public const int UICANVAS_POPUPWINDOW				= 26;
		public const int UICANVAS_CHAT_FADE					= 27;
		public const int UICANVAS_CHAT						= 28;
		public const int UICANVAS_LOADINGSCREEN				= 29;
		public const int UICANVAS_ALERT						= 29;
		public const int UICANVAS_OVERLAY_FADE				= 30;
		public const int UICANVAS_TOUCH_EFFECT				= 31;
		/// <summary>
		/// Matches UICanvasManager.CANVAS_MAX; the usable numbers run from 0 to 31, so 32 is a
		/// count and not a canvas.
		/// </summary>
		public const int UICANVAS_MAX   					= 32;
	}
}
