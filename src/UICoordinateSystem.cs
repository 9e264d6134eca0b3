/*
 * Maps a virtual screen of a fixed minimum size onto the real screen resolution. A
 * calculateVirtualScreenSize overload sets the width, height, offsets and virtual-per-pixel ratios
 * from Screen.width and Screen.height. The convert methods then scale between virtual and actual
 * pixels, flipping Y so that virtual Y grows downward while Unity screen Y grows upward.
 */
using UnityEngine;

namespace Briletro
{
	public class UICoordinateSystem
	{
		const bool ReverseUpDownFlag = true;

		int width;
		int height;
		int offsetX;
		int offsetY;
		float ratioWidth;
		float ratioHeight;

		public UICoordinateSystem()
		{
		}

		// 自動的に縦横比計算してスケーリング
		public void calculateVirtualScreenSize( bool landScapeFlag, int longSideMinimum, int shortSideMinimum)
		{
			offsetX = 0;
			offsetY = 0;
			float actualWidth  = Screen.width;
			float actualHeight = Screen.height;
			if( landScapeFlag)
			{
				float actualAspect = actualWidth / actualHeight;
				float standardWidthScale = actualWidth  / longSideMinimum;
				float standardHeightScale = actualHeight / shortSideMinimum;
				// The side that scales least is pinned to its minimum and the other side grows:
				// 1920x1080 gives scales of 1.5 and 1.5, takes the else branch and yields
				// 1280x720, while 2400x1080 gives 1.875 > 1.5 and yields height 720 and width
				// 1600.
				if( standardWidthScale > standardHeightScale)
				{	// 横は足りているので縦基準
					height = shortSideMinimum;
					width  = (int) ( height * actualAspect);
				}
				else
				{	// 縦が足りていないので横基準
					width  = longSideMinimum;
					height = (int) ( width / actualAspect);
				}
			}
			else
			{
				float actualAspect = actualHeight / actualWidth;
				float standardWidthScale = actualWidth  / shortSideMinimum;
				float standardHeightScale = actualHeight / longSideMinimum;
				if( standardHeightScale > standardWidthScale)
				{	// 縦は足りているので横基準
					width  = shortSideMinimum;
					height = (int) ( width * actualAspect);
				}
				else
				{	// 横が足りていないので基準
					height = longSideMinimum;
					width  = (int) ( height / actualAspect);
				}
			}

			// Virtual units per actual pixel; 1280 over 1920 gives about 0.667.
			ratioWidth  = width  / actualWidth;
			ratioHeight = height / actualHeight;
		}

		// 短辺に縦横比計算してスケーリング
		public void calculateVirtualScreenSize( bool landScapeFlag, int minimumScale)
		{
			float actualWidth  = Screen.width;
			float actualHeight = Screen.height;

			if( landScapeFlag)
			{
				// 横持ちの場合

				float ratio = actualWidth / actualHeight;
				// Below a 3:2 aspect the width is fixed at 1.5 times minimumScale: 1024x768 with
				// 720 gives a width of 1080 and a height of 810.
				if( ratio < 1.5f)
				{	// 足りなそうだったので、調整
					width  = (int) ( minimumScale * 1.5f);
					height = (int) ( actualHeight * width / actualWidth);
					offsetX = 0;
					offsetY = (int) ( ( width / ratio - height) / 2f);
				}
				else
				{
					height = minimumScale;
					width  = (int) ( height * ratio);
					offsetX = 0;
					offsetY = 0;
				}

				ratioWidth  = width  / actualWidth;
				ratioHeight = height / actualHeight;
			}
			else
			{
				// 縦持ちの場合

				float ratio = actualHeight / actualWidth;

				// 長辺はheightにといつけておく
				width  = minimumScale;
				height = (int) ( width * ratio);
				// Portrait follows the same 3:2 rule: 768x1024 with 720 gives a height of 1080 and
				// a width of 810.
				if( ratio < 1.5f)
				{	
					// 足りなそうだったので、調整
					height = (int) ( minimumScale * 1.5f);
					width  = (int) ( actualWidth * height / actualHeight);
					offsetY = 0;
					offsetX = (int) ( ( height / ratio - width) / 2f);
					ratioWidth  = width  / actualWidth;
					ratioHeight = height / actualHeight;
				}
				else
				{
					ratioWidth  = width  / actualWidth;
					ratioHeight = height / actualHeight;
					offsetX = 0;
					offsetY = 0;
				}
			}
		}

		public int getWidth(){ return width;}
		public int getHeight(){ return height;}

		public float getLeftX(){ return width * Hardware.screenSafeArea.GetLeft();}
		public float getRightX(){ return width * Hardware.screenSafeArea.GetRight();}
		public float getTopY(){ return height * Hardware.screenSafeArea.GetTop();}
		public float getBottomY(){ return height * Hardware.screenSafeArea.GetBottom();}

		public int getOffsetX()
		{
			return offsetX;
		}
		public int getOffsetY()
		{
			return offsetY;
		}

		public int convertToActualScreenX( int x)
		{
			return (int) ( x  / ratioWidth);
		}
		public int convertToActualScreenY( int y)
		{
			// Virtual y 0 becomes actual Screen.height, which is the top edge, because Unity
			// screen coordinates start at the bottom-left.
			y = height - y;
			return (int) ( y  / ratioHeight);
		}

		public int convertFromActualScreenX( int x)
		{
			return (int) ( x * ratioWidth);
		}
		public int convertFromActualScreenY( int y)
		{
			// The inverse flip: actual y 0, the bottom edge, becomes virtual height.
			y = Screen.height - y;
			return (int) ( y * ratioHeight);
		}

		/// <summary>
		/// Sizes are scaled without the Y flip because they are lengths, not positions.
		/// </summary>
		public int convertToActualScreenWidth( int width)
		{
			return (int) ( width  / ratioWidth);
		}
		public int convertToActualScreenHeight( int height)
		{
			return (int) ( height   / ratioHeight);
		}

		public int convertFromViewportX( float x)
		{
			return (int) ( x * width);
		}
		public int convertFromViewportY( float y)
		{
			// Viewport y 0, the bottom, maps to virtual height and y 1 maps to 0, matching the
			// flipped virtual Y.
			int virtualY = (int) ( y * height);
			virtualY = height - virtualY;

			return virtualY;
		}
	}
}
