/*
 * Gives several UI systems their own names for the canvas numbers passed to
 * UICanvasManager.getCanvas, so one number can appear under several names. For example, 14 serves
 * Menu, Client and UIConvertID, and 28 serves ForegroundNear and CanvasDialogFront.
 */
namespace Briletro
{
	// 用途ごとのCanvas番号の別名（UICanvasManager.getCanvas に渡す番号。番号が大きいほど手前）
	// 14: メニュー本体, 19: メニュー上のポップアップ, 25: Webビュー, 26: 取引・ソートフィルタ, 28: 最前面(チュートリアル)
	public static class UICANVAS_LAYER
	{
		public const int WEB_VIEW = 25;
	}

	public static class UIDefine
	{
		public static class UICanvasType
		{
			public const int Menu = 14;
		}
	}

	public static class LegacyUICenter
	{
		public enum uiCanvasIndex
		{
			defaut = 15,		// UICanvasManager.eUI_CANVAS.MINIGAME
			dialog = 27,
		}
	}

	public static class UICanvasCategory
	{
		public const int Client = 14;
		public const int MessageWindow = 20;		// UICanvasManager.CANVAS.MESSAGE_WINDOW
		public const int ForegroundNear = 28;		// UICanvasManager.CANVAS.FIELD_QUEST
	}

	public static class CanvasId
	{
		public const int CanvasDialogFront = 28;	// UICanvasManager.CANVAS.FIELD_QUEST
	}

	public static class UICanvasId
	{
		/// <summary>
		/// Canvas 0 is the furthest back, since larger numbers are drawn nearer the front.
		/// </summary>
		public const int Back3DCmnUI = 0;
		public const int WINDOW = 19;
	}

	public static class UIParameters
	{
		public static class CanvasID
		{
			public const int UIConvertID = 14;
		}
	}
}
