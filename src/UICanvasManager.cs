/*
 * Keeps one shared manager holding up to 32 UICanvas objects, each created lazily by index.
 * UIGlobal.Initialize calls createInstance, and getInstance returns null before that. getCanvas
 * builds a canvas on its first request and uses the index as its sorting order. update and
 * setLandscapeOrPortlait pass through to each existing canvas. The nested constant classes only
 * give screen-specific names to canvas numbers.
 */
using UnityEngine;

namespace Briletro
{
	public class UICanvasManager
	{
		/// <summary>
		/// Length of the canvas array; any index outside 0..31 makes getCanvas or delete throw
		/// IndexOutOfRangeException.
		/// </summary>
		public const int CANVAS_MAX = 32;

		// 用途ごとのCanvas番号（番号が大きいほど手前）
		public enum CANVAS
		{
			CENTER_ON_FIELD		= 12,
			BATTLE_EFFECT		= 13,
			LOG_WINDOW			= 17,
			SYSTEM_BUTTON		= 18,
			MESSAGE_WINDOW		= 20,
			MESSAGE_UI_FRONT	= 21,
			FOREST_SHADOW		= 24,
			FIELD_TRADE			= 26,
			FIELD_QUEST			= 28,
			FULL_SCREEN_FRONT	= 29,
		}
		public static class eUI_CANVAS
		{
			public const int MINIGAME = 15;
		}
		// 画面ごとのCanvas番号の別名（14: メニュー本体, 19: ポップアップ, 25: Webビュー, 26: 取引・ソートフィルタ）
		public static class UICanvasType { public const int Field = 14, Field_Window = 19, Field_Modal = 25, Field_WindowModal = (int)CANVAS.FIELD_TRADE; }
		public static class CanvasNumber { public const int BATTLE_2D = 14, QUEST = (int)CANVAS.FIELD_QUEST; }
		public static class CanvasName { public const int COUNTER_TEMP = 14, ITEM_CONFIRM = (int)CANVAS.FIELD_TRADE, SORT_FILTER_WMENU = (int)CANVAS.FIELD_TRADE; }
		public static class CanvasType { public const int CANVAS_TYPE_NORMAL2D_UI_CANVAS = 14, Common = 27, CommunityFriendList = 14, CommunityFriendPopup = (int)CANVAS.FIELD_TRADE,
			Foreground = (int)CANVAS.FIELD_QUEST, ForegroundTop = (int)CANVAS.FULL_SCREEN_FRONT, FourthCanvas = 14, IndependentCanvas = 14, OmotenashiSendSelect = 14; }
		public static class eCanvasType { public const int WINDOW_LAYER = 19; }
		public static class eUICanvasType { public const int UI_CANVAS_14 = 14; }
		public static class ELayerType { public const int HOUSING_STATE = 14; }
		public static class CANVAS_ID { public const int POPUP = 19; }
		public static class CANVAS_CATEGORY { public const int INGAME_UI_MENU_POPUP = 19, INGAME_UI_FIELD_TRADE = (int)CANVAS.FIELD_TRADE; }
		public enum LAYER { POPUP = 19 }
		/// <summary>
		/// Shared instance; it stays null until createInstance runs, and later createInstance calls
		/// leave the first camera, canvas and creator in place.
		/// </summary>
		static UICanvasManager instance;

		UICanvas[]	uiCanvas;

		Camera		canvasCamera = null;
		Canvas      mainCanvas = null;
		LegacyUICreator uiCreator;

		UICanvasManager ( Camera camera, Canvas mainCanvas, LegacyUICreator uiCreator)
		{
			this.canvasCamera = camera;
			this.mainCanvas = mainCanvas;
			this.uiCreator = uiCreator;
			uiCanvas = new UICanvas[CANVAS_MAX];
		}

		// インスタンスの作成
		public static void createInstance( Camera camera, Canvas mainCanvas, LegacyUICreator uiCreator) {
			if( instance == null)
			{
				instance = new UICanvasManager( camera, mainCanvas, uiCreator);
			}
		}

		// インスタンスの取得
		public static UICanvasManager getInstance()
		{
			return instance;
		}

		// 指定したIndexのCanvasを返します。なければ作成し、返します。
		public UICanvas getCanvas( int index)
		{
			if( uiCanvas[index] == null)
			{
				// The index is also the sorting order, so canvas 29 draws over canvas 14.
				createCanvas( index);
			}

			return uiCanvas[index];
		}

		// すべてのuiCanvasの ユーザのCanvasオブジェクトを破棄する
		public void deleteAll()
		{
			for( int i = 0 ; i < uiCanvas.Length ; i++)
			{
				delete( i);
			}
		}

		// 指定したIndexのCanvasを破棄する
		public void delete( int index)
		{
			if( uiCanvas[index] != null)
			{
				// Parts are finalized before the canvas object is destroyed, and the slot is then
				// cleared so a later getCanvas builds a fresh canvas.
				uiCanvas[index].deleteAll();
				uiCanvas[index].destroy();
				uiCanvas[index] = null;
			}
		}

		// 用意してある uiCanvasすべてに、LandscapeまたはPortraitの画面サイズを再計算させる
		public void setLandscapeOrPortlait()
		{
			// Only canvases that already exist are recalculated; a canvas created later computes
			// its size in its own constructor.
			for( int i = 0 ; i < uiCanvas.Length ; i++)
			{
				if( uiCanvas[i] != null)
				{
					uiCanvas[i].setLandscapeOrPortlait();
				}
			}
		}

		// 用意してある uiCanvasすべてに、update()する
		public void update()
		{
			// The frame time is converted once and truncated, so a 16.7 ms frame adds 16 and
			// elapsed time runs slightly behind real time.
			int milliseconds = (int)(Time.deltaTime * 1000);
			for( int i = 0 ; i < uiCanvas.Length ; i++)
			{
				if( uiCanvas[i] != null)
				{
					uiCanvas[i].update( milliseconds);
				}
			}
		}

		// indexで指定したCanvasを作成する
		void createCanvas( int index)
		{
			uiCanvas[index] = new UICanvas( index, canvasCamera, mainCanvas, uiCreator);
		}
	}
}
