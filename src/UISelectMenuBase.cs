/*
 * Holds the layout and scroll state shared by select menus: button size, spacing, columns, visible
 * rows, optional paging, and a scroll position split into a committed scrollOffset and a transient
 * draggingScrollOffset. The combined offset is 0 at the top and goes negative when scrolled down,
 * down to minus the height of the rows beyond visibleRow. The row and page helpers derive their
 * counts from commandMax, which subclasses maintain.
 */
using UnityEngine;

namespace Briletro
{
	public class UISelectMenuBase : UIControllable
	{
		protected const int DEFAULT_COMMAND_MAX = 0;//からにしてあるよ

		protected bool scrollBarOffsetFlag;
		protected int scrollBarOffsetX;
		protected int scrollBarOffsetY;

		protected bool scrollBarSizeSettedFlag;
		protected int scrollBarWidth;
		protected int scrollBarHeight;

		/// <summary>
		/// Set by setVisibleRow. It turns on the scroll arrows, the scroll bar and row clipping in
		/// subclasses.
		/// </summary>
		protected bool scrollYFlag;
		protected bool pushableScrollButtonFlag;
		protected UIMenuButton[] uiScrollButton = new UIMenuButton[2];
		protected UIOptFuncMovableTimeBaseAlpha[] optFuncScrollButtonMove = new UIOptFuncMovableTimeBaseAlpha[2];
		protected UIScrollBar uiScrollBar;

		/// <summary>
		/// Committed scroll. Layout uses its sum with draggingScrollOffset.
		/// </summary>
		protected int scrollOffset;
		protected int draggingScrollOffset;

		protected int commandMax;
		/// <summary>
		/// int.MaxValue means no per-page limit.
		/// </summary>
		protected int eachPageCommandMax = int.MaxValue;

		// デフォルトの値
		protected int spaceYButtonAndButton = 4;
		protected int buttonWidth = 288;
		protected int buttonHeight = 48;

		protected bool enablePageChange;
		protected int currentPage;

		//縦方向の表示可能量
		protected int visibleRow = 9999;

		// 横方向の表示可能量
		protected int columnMax = 1;

		public UISelectMenuBase(UICanvas canvas)
			: base(canvas)
		{
		}

		public void setScrollBarOffset(int offsetX, int offsetY)
		{
			scrollBarOffsetFlag = true;
			scrollBarOffsetX = offsetX;
			scrollBarOffsetY = offsetY;
		}

		public void setScrollBarSize(int width, int height)
		{
			scrollBarSizeSettedFlag = true;
			scrollBarWidth = width;
			scrollBarHeight = height;
		}

		public void setPushableScrollButton(bool _flag)
		{
			pushableScrollButtonFlag = _flag;
		}

		public UIMenuButton getScrollButton(int index)
		{
			return uiScrollButton[index];
		}

		public UIScrollBar getScrollBar()
		{
			return uiScrollBar;
		}

		public int getCommandMax()
		{
			return commandMax;
		}

		public int getLastCommandIndex()
		{
			return commandMax - 1;
		}

		public void setSpaceYButtonAndButton(int space)
		{
			spaceYButtonAndButton = space;
		}

		public void setEnablePageChange(bool b)
		{
			enablePageChange = b;
		}

		public void setColumn(int _column)
		{
			this.columnMax = _column;
		}

		public void setVisibleRow(int _visibleRow)
		{
			this.visibleRow = _visibleRow;
			scrollYFlag = true;
		}

		public void setButtonSize(int _width, int _height)
		{
			this.buttonWidth = _width;
			this.buttonHeight = _height;
		}

		protected int getOneLineHeight()
		{
			return this.buttonHeight + spaceYButtonAndButton;
		}

		// スクロールオフセットのリセットは行われない
		protected void setScrollOffset(int _offset)
		{
			// Example: scrollOffset -100, range 300, input -250. The sum -350 is below -300, so
			// draggingScrollOffset becomes -300 + 100 = -200.
			this.draggingScrollOffset = _offset;

			if (scrollOffset + draggingScrollOffset > 0)
			{
				draggingScrollOffset = -scrollOffset;
			}

			if (scrollOffset + draggingScrollOffset < -getScrollMaxOffset())
			{
				draggingScrollOffset = -getScrollMaxOffset() - scrollOffset;
			}
		}

		protected bool checkScrollUp()
		{
			int offset = scrollOffset + draggingScrollOffset;
			if (offset < 0)
			{
				return true;
			}
			return false;
		}

		protected bool checkScrollDown()
		{
			int offset = scrollOffset + draggingScrollOffset;
			if (offset > -getScrollMaxOffset())
			{
				return true;
			}
			return false;
		}

		// スクロール位置が異常になる可能性がある処理の直後に呼ぶ
		protected void checkScrollDownPos()
		{
			// Row count is the page's commands divided by columnMax, rounded up. Example: 7
			// commands in 2 columns make 4 rows; with 3 visible, the lowest allowed offset is one
			// line, -52 with the defaults.
			int col = getEachPageButtonMax() / columnMax;

			// 余り分を追加カウント
			if (col * columnMax < getEachPageButtonMax())
			{
				col++;
			}

			col -= visibleRow;
			if (col < 0)
			{
				col = 0;
			}

			if (scrollOffset + draggingScrollOffset < -col * getOneLineHeight())
			{
				scrollOffset = -col * getOneLineHeight();
				draggingScrollOffset = 0;
			}
		}

		protected int getEachPageButtonStartIndex()
		{
			if (enablePageChange)
			{
				return currentPage * eachPageCommandMax;
			}
			else
			{
				return 0;
			}
		}

		// ページの終わりを考慮した最大個数を返します
		protected int getEachPageButtonMax()
		{
			int eachPageButtonMax;
			if (enablePageChange)
			{
				eachPageButtonMax = this.eachPageCommandMax;
				// ページ数が超過した場合もある
				if (eachPageButtonMax > commandMax - getEachPageButtonStartIndex())
				{
					eachPageButtonMax = commandMax - getEachPageButtonStartIndex();
				}
			}
			else
			{
				eachPageButtonMax = commandMax;
			}

			return eachPageButtonMax;
		}

		protected bool getShowingScrollBarFlag()
		{
			bool showingScrollBarFlag;
			if (getEachPageRowMax() > visibleRow)
			{
				showingScrollBarFlag = true;
			}
			else
			{
				showingScrollBarFlag = false;
			}

			return showingScrollBarFlag;
		}

		// 実際に表示されている列の最大を返しています。
		protected int getColumnMax()
		{
			if (commandMax >= columnMax)
			{
				return columnMax;
			}
			else
			{
				return commandMax;
			}
		}

		// 実際の表示行の最大
		// スクロールバーの表示などには使わないでください
		protected int getRowMaxIncludingScroll()
		{
			int onePageMax = getOnePageCommandMax();

			// Rounds up: 7 commands in 3 columns gives 6/3 + 1 = 3. With no commands, C#
			// truncation makes -1/3 equal 0, so the result is 1.
			int rowMax = ((onePageMax - 1) / columnMax) + 1;
			return rowMax;
		}

		// 実際にスクロールバーが絡んで表示可能な行の最大
		// スクロール系の行をカウントしません
		protected int getVisibleRowMax()
		{
			// Example: 10 commands, 2 columns and visibleRow 3 cap max at 6, which gives 3 rows.
			// The result is never below 1.
			int max = getOnePageCommandMax();
			if (this.visibleRow * columnMax < max)
			{
				max = this.visibleRow * columnMax;
			}
			int rowMax = max / columnMax;
			if (rowMax < 1)
			{
				rowMax = 1;
			}

			return rowMax;
		}

		// スクロールバーの位置を再度計算し直す
		protected void recalculateScrollBarPosition()
		{
			// The offset divided by the scroll range, negated, gives 0 at the top and 1 at the
			// bottom.
			float vp = ((float)(scrollOffset + draggingScrollOffset) / (getOneLineHeight() * (getRowMaxIncludingScroll() - visibleRow)));
			vp *= -1.0f;

			uiScrollBar.setVirticalPosFloat(vp);
		}

		private int getEachPageRowMax()
		{
			int eachPageButtonMax = getEachPageButtonMax();
			int rowMax = eachPageButtonMax / columnMax;
			if (rowMax * columnMax != eachPageButtonMax)
			{
				rowMax++;
			}

			return rowMax;
		}

		private int getScrollMaxOffset()
		{
			// 0 when every row fits within visibleRow.
			return Mathf.Max(0, getOneLineHeight() * (getRowMaxIncludingScroll() - visibleRow));
		}

		private int getOnePageCommandMax()
		{
			// The page size counts only when paging is on and it is smaller than commandMax.
			if (enablePageChange && eachPageCommandMax < commandMax)
			{
				return eachPageCommandMax;
			}
			else
			{
				return commandMax;
			}
		}
	}
}
