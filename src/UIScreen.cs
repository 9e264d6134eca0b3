/*
 * Exposes the UI screen's virtual size and usable edges, taken from a UICoordinateSystem that is
 * recomputed for the current orientation at construction and whenever the screen size changes.
 * Orientation is inferred by comparing width with height, and in portrait the bottom edge is
 * raised by a fixed margin.
 */
using UnityEngine;

namespace Briletro
{
	//! UIスクリーン
	public class UIScreen
	{
  		//! コンストラクタ
		public UIScreen()
		{
			// coords already exists here because field initializers run before the constructor
			// body.
			calledChangedScreenSize();
		}

		//!< 画面のサイズが変わった時に呼ばれる
		public void calledChangedScreenSize()
		{
			coords.calculateVirtualScreenSize(Hardware.IsLandscape(), 1280, 720);
			UICanvasManager.getInstance().setLandscapeOrPortlait();
			UIGlobal.uiManager.calledChangedScreenSize();
		}
		
		// 幅取得
		public int	getWidth()		{	return coords.getWidth();		}

		// 高さの取得
		public int	getHeight() 	{	return coords.getHeight();	}

		// 幅取得(Plus)
		public int	getWidthPlus()	{	return getWidth()+4;		}

		// 高さの取得(Plus)
		public int	getHeightPlus() { return getHeight()+4;	}

		// 左Ｘの取得
 		public int getLeftX() { return (int)coords.getLeftX(); }

		// 上Ｙの取得
 		public int getTopY()  { return (int)coords.getTopY(); }

		// 右Ｘの取得
 		public int getRightX() { return getWidth() - (int)coords.getRightX(); }

		// 下Ｙの取得
 		public int getBottomY() { 
			if ( getLandScapeFlag() == true ) {
				return getHeight() - (int)coords.getBottomY(); 
			} else {
				// Example: width 720, height 1280 and a coords bottom of 0 give 1280 - 0 - 72 =
				// 1208.
				return getHeight() - (int)coords.getBottomY() - NOUSE_BOTTOM_AREA_IN_PORTLAIT_MODE; // メイン画面はスクリーン表示系だらけなので、下部のスワイプメニューは使用しない事にする。
			}
		}

		// 下Ｙの取得（強制フルサイズ）
		public int getBottomYFull() { 
				return getHeight();	
}

		// 横の中央
		public int getCenterX() { return getWidth()/2; }

		// 縦の中央
		public int getCenterY()	{ return getHeight()/2;	}

		// ランドスケープかをを取得
		public bool getLandScapeFlag()
		{
			// A square screen counts as landscape.
			if ( getWidth() >= getHeight() )
				return true;

			return false;
		}

		//! ポートレイトモードで下部メニューが使われないので、その分の余白サイズ
		public const int NOUSE_BOTTOM_AREA_IN_PORTLAIT_MODE = 72;

		public UICoordinateSystem coords = new UICoordinateSystem();
	};

}
