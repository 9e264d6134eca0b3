/*
 * Builds a scrolling menu of command buttons, optionally in several columns, laid over one large
 * background button that receives the pointer input. Commands go into a growable array.
 * createObjects instantiates them with optional scroll arrows and a scroll bar, and locateObjects
 * positions everything: rows up to 10 px outside the visible band fade, and rows further out are
 * suspended. Each updateNormal frame maps the background's pointer to a visible button and handles
 * dragging, inertial scrolling and scroll-bar dragging by changing scrollOffset and
 * draggingScrollOffset, then relocates. The getResult methods then look for a pushed, unsuspended
 * button on the current page.
 */
using UnityEngine;

namespace Briletro
{
	public class UISelectMenu2 : UISelectMenuBase
	{
		/// <summary>
		/// Full-size background button. It is created with BIT_HIGH collider priority and
		/// suspended, and the first addCommand resumes it. Its pointer position, drag and push
		/// flags drive both selection and scrolling.
		/// </summary>
		private UIWrapButton uiButtonBack;
		/// <summary>
		/// Buttons by command index. The array can be longer than commandMax, and slots past
		/// commandMax may still hold buttons that addCommand reuses.
		/// </summary>
		private UIMenuButton[] uiMenuButton;
		/// <summary>
		/// Parallel to uiMenuButton. drawNewPageMenues sets an entry true when that button is
		/// scrolled fully out of view or not on the page, and then suspends or resumes the button
		/// to match.
		/// </summary>
		private bool[] needSuspendFlag;

		private bool doubleClickToDecideFlag;
		/// <summary>
		/// Index marked by the first click of a double-click pair, or -1 when nothing is marked.
		/// </summary>
		private int firstClickedMarkedIndex = -1;
		/// <summary>
		/// Reset to -1 at the start of every updateNormal and set by showFirstClickMark, so it
		/// reports a first click only in the frame it happened or after a forced mark.
		/// </summary>
		private int singleClickedIndex;
		/// <summary>
		/// True in the frame a first click was marked, so that same press cannot also count as the
		/// second click.
		/// </summary>
		private bool lockingDoubleClickFlag;

		/// <summary>
		/// When true, createObjects keeps the size given to setFixiedSize instead of computing one
		/// from rows and columns.
		/// </summary>
		private bool fixedSizeFlag;

		private UIMenuButton.MENUCOMMAND_TEXT_ANCHOR menuCommandTextAnchor;
		/// <summary>
		/// Index last passed to setCursorPositionAbsolutely, -1 for none. Only
		/// deleteAllCommand(true) clears it.
		/// </summary>
		private int preparedCommand = -1;

		/// <summary>
		/// Pixels per second of the last drag frame: the frame's drag delta divided by the frame
		/// time. It seeds the inertial scroll.
		/// </summary>
		private int lastDragMoveSpeed;
		/// <summary>
		/// Inertial offset of the previous frame, reset to 0 on each drag frame. Inertia stops once
		/// the new offset no longer grows in magnitude beyond it.
		/// </summary>
		private int lastTotalDragOffset;
		/// <summary>
		/// Drag Y of the previous drag frame. It gives the per-frame delta and is also the start
		/// point of inertial movement.
		/// </summary>
		private int lastDragOffset;
		private float inertialDraggingLastFrameTime;
		/// <summary>
		/// Set on every drag frame. The first frame without a drag turns it into
		/// inertialDraggingFlag.
		/// </summary>
		private bool inertialDraggingStartFlag;
		private bool inertialDraggingFlag;
		/// <summary>
		/// Time of the last drag frame. Inertial deceleration is measured from here, so it starts
		/// at release.
		/// </summary>
		private float inertialDraggingStartTime;

		public UISelectMenu2(UICanvas _uiCanvas)
			: base(_uiCanvas)
		{
			uiMenuButton = new UIMenuButton[0];
			needSuspendFlag = new bool[0];

			// The background starts suspended and hidden until the first command is added.
			uiButtonBack = new UIWrapButton(uiCanvas, true);
			uiButtonBack.setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.BIT_HIGH);
			uiButtonBack.setSuspendImmediately();
		}

		public UIWrapButton getButtonBack()
		{
			return uiButtonBack;
		}

		public void setDoubleClickToDecide(bool _flag)
		{
			doubleClickToDecideFlag = _flag;
		}

		/// <summary>
		/// Clears the double-click mark and the selected look of the buttons up to commandMax.
		/// Slots past commandMax are left untouched.
		/// </summary>
		public void cancelSingleClicked()
		{
			firstClickedMarkedIndex = -1;
			for (int i = 0; i < commandMax; i++)
			{
				uiMenuButton[i].setShowSelected(false);
			}
		}

		/// <summary>
		/// Shows index as selected but leaves firstClickedMarkedIndex at -1, so a later click on it
		/// is still taken as a new first click.
		/// </summary>
		public void showSelectedMark(int index)
		{
			cancelSingleClicked();
			uiMenuButton[index].setShowSelected(true);
		}

		/// <summary>
		/// Applied to existing buttons and stored so that addCommand also uses it for later
		/// buttons.
		/// </summary>
		public void setMenuTextAnchor(UIMenuButton.MENUCOMMAND_TEXT_ANCHOR _anchor)
		{
			menuCommandTextAnchor = _anchor;
			for (int i = 0; i < commandMax; i++)
			{
				uiMenuButton[i].setTextAnchor(menuCommandTextAnchor);
			}
		}

		// 指定したボタンを選択中にし、表示範囲内に入るまでスクロールする
		public void setFirstClickAbsolutely(int index)
		{
			showFirstClickMark(index);

			if (scrollYFlag)
			{
				// Each pass finds the first and last buttons that are resumed and fully opaque,
				// moves scrollOffset 20 px toward the target (positive reveals earlier items), and
				// relocates until the target is fully visible. When no button is visible, first
				// stays int.MaxValue and last stays -1, so both steps apply, cancel to 0, and the
				// loop ends.
				while (true)
				{
					UIMenuButton target = uiMenuButton[index];
					if (target.getSuspendFlag() == false && target.getAlphaColor() >= 1.0f)
					{
						break;
					}

					int firstVisibleIndex = int.MaxValue;
					int lastVisibleIndex = -1;
					for (int i = 0; i < commandMax; i++)
					{
						UIMenuButton button = uiMenuButton[i];
						if (button.getSuspendFlag() == false && button.getAlphaColor() >= 1.0f)
						{
							if (i < firstVisibleIndex)
							{
								firstVisibleIndex = i;
							}
							if (i > lastVisibleIndex)
							{
								lastVisibleIndex = i;
							}
						}
					}

					int scrollDelta = 0;
					if (index < firstVisibleIndex)
					{
						scrollDelta += 20;
					}
					if (index > lastVisibleIndex)
					{
						scrollDelta -= 20;
					}
					if (scrollDelta == 0)
					{
						break;
					}

					scrollOffset += scrollDelta;
					locateObjects(false);
				}
			}

			// recalculateScrollBarPosition reads uiScrollBar, so this requires createObjects to
			// have created the scroll bar.
			recalculateScrollBarPosition();
			locateObjects(false);
		}

		/// <summary>
		/// Records index both as the single-click result and as the double-click mark, locks
		/// second-click detection for this frame, and shows only that button as selected.
		/// </summary>
		private void showFirstClickMark(int index)
		{
			singleClickedIndex = index;
			firstClickedMarkedIndex = index;
			lockingDoubleClickFlag = true;

			for (int i = 0; i < commandMax; i++)
			{
				if (i == index)
				{
					uiMenuButton[i].setShowSelected(true);
				}
				else
				{
					uiMenuButton[i].setShowSelected(false);
				}
			}
		}

		// ボタン上にフィンガーを置いてしていれば、選択中となる
		public int getResult()
		{
			int result = -1;
			
			// Scans only the current page (all commands when paging is off) and returns the lowest
			// index whose button is unsuspended and pushed, or -1.
			int start = getEachPageButtonStartIndex();

			for (int i = 0; i < getEachPageButtonMax(); i++)
			{
				int j = i + start;
				if (uiMenuButton[j].getSuspendFlag() == false && uiMenuButton[j].getPushedFlag())
				{
					result = j;
					break;
				}
			}

			return result;
		}

		// result。選択中のボタンのbuttonTagを返します。
		public int getResultTag()
		{
			// Same scan as getResult, but it returns the button's buttonTag instead of its index.
			int start = getEachPageButtonStartIndex();

			for (int i = 0; i < getEachPageButtonMax(); i++)
			{
				int j = i + start;
				if (uiMenuButton[j].getSuspendFlag() == false && uiMenuButton[j].getPushedFlag())
				{
					return uiMenuButton[j].buttonTag;
				}
			}
			return -1;
		}

		// ダブルクリックした場合、2回目のクリック時、選択中番号を返します。
		public int getResultSecondClick()
		{
			int result;
			int r = getResult();
			// Read after updateNormal in the same frame, a press counts only if it did not set the
			// mark this frame and it hits the marked index. Example: a first press on 3 marks 3
			// and locks, so -1. A later press on 3 returns 3. A press on 5 moves the mark to 5,
			// locks again and gives -1.
			if (r == -1 || this.lockingDoubleClickFlag)
			{
				result = -1;
			}
			else
			{
				if (r == firstClickedMarkedIndex)
				{
					result = r;
				}
				else
				{
					result = -1;
				}
			}
			return result;
		}

		public void setFixiedSize(int width, int height)
		{
			// Setting the flag stops createObjects from overwriting this size later.
			fixedSizeFlag = true;
			setSize(width, height);
		}

		public int getNeededHeight(int rowMax)
		{
			// Adding a trailing gap and then subtracting it leaves rowMax * (buttonHeight +
			// spacing). With the defaults and 3 rows: 3*(48+4)+4-4 = 156.
			int needHeight = rowMax * (buttonHeight + spaceYButtonAndButton) + spaceYButtonAndButton;
			needHeight -= spaceYButtonAndButton;
			return needHeight;
		}

		public UIMenuButton getButton(int index)
		{
			return uiMenuButton[index];
		}

		public int getResultFirstClick()
		{
			// -1 unless a first click was marked during this frame's updateNormal or by
			// setFirstClickAbsolutely.
			return singleClickedIndex;
		}

		public void setEachPageCommandMax(int num)
		{
			eachPageCommandMax = num;
			// A new page size resets both scroll offsets and relocates, but only once the scroll
			// bar exists.
			if (uiScrollBar != null)
			{
				scrollOffset = 0;
				draggingScrollOffset = 0;
				relocateScrollBarAndAllObjects();
			}
		}

		/// <summary>
		/// Copies existing buttons and flags into new arrays of the given size. The size must be at
		/// least the current length.
		/// </summary>
		private void resize(int size)
		{
			UIMenuButton[] button2 = new UIMenuButton[size];
			bool[] bool2 = new bool[size];

			for (int i = 0; i < uiMenuButton.Length; i++)
			{
				button2[i] = uiMenuButton[i];
				bool2[i] = needSuspendFlag[i];
			}

			uiMenuButton = button2;
			needSuspendFlag = bool2;
		}

		protected override void createObjects()
		{
			// Instantiates the buttons added before creation and then sizes the menu. Width is
			// columns times (button width + gap) plus one gap. With the defaults, 1 column and 3
			// visible rows, that gives 296 x 156 before the scroll arrows are added.
			for (int i = 0; i < commandMax; i++)
			{
				addOptionalUIAndInstantiate(uiMenuButton[i]);
			}

			int col = getColumnMax();
			// With no commands getColumnMax returns 0. One column is used so that the width is not
			// just a single gap.
			if (col == 0)
			{
				col = 1;
			}
			int sizeWidth = col * (buttonWidth + spaceYButtonAndButton) + spaceYButtonAndButton;

			int sizeHeight = getNeededHeight(getVisibleRowMax());

			// スクロールバーの処理
			if (scrollYFlag)
			{
				// Arrow 0 sits above the list and arrow 1 below it; when drawn from the shared
				// texture, arrow 1 is rotated 180 degrees. Each one bobs through an auto-repeating
				// move whose endpoints locateObjects sets.
				for (int i = 0; i < uiScrollButton.Length; i++)
				{
					UIMenuButton scrollButton = new UIMenuButton(uiCanvas, false);
					scrollButton.setButtonType(UIMenuButton.BUTTON_TYPE.IMAGE_ONLY);
					scrollButton.setIndependentResumeFlag(true);
					scrollButton.setSuspendImmediately();
					if (pushableScrollButtonFlag)
					{
						// Pushable arrows are sized at 40% of the button width and 70% of the
						// button height.
						scrollButton.setSize((int)(buttonWidth * 0.4f), (int)(buttonHeight * 0.7f));
					}
					else
					{
						scrollButton.setImage(UIResource.getResource(UIPreset.GetCommonTexture()));

                        scrollButton.setUVPixel(496, 16, 16, 8);

						scrollButton.setSize(16, 8);
						scrollButton.setText(string.Empty);
						if (i == 1)
						{
							scrollButton.setRotation(0, 0, 180);
						}
					}

					optFuncScrollButtonMove[i] = new UIOptFuncMovableTimeBaseAlpha(scrollButton);
					optFuncScrollButtonMove[i].setMoveSpeedTimeBase(1.0f);
					optFuncScrollButtonMove[i].setAutoRepeat(true);
					scrollButton.addOptionalfunction(optFuncScrollButtonMove[i]);

					addOptionalUIAndInstantiate(scrollButton);
					uiScrollButton[i] = scrollButton;
				}
				// Both arrows and a gap after each are added, so the list area keeps the height of
				// its visible rows.
				sizeHeight += uiScrollButton[0].getHeight() + spaceYButtonAndButton + uiScrollButton[1].getHeight() + spaceYButtonAndButton;
			}

			if (fixedSizeFlag == false)
			{
				setSize(sizeWidth, sizeHeight);
			}

			// The background covers the whole menu, using the size just set or the fixed one.
			uiButtonBack.setSize(width, height);

			if (scrollYFlag)
			{
				uiScrollBar = new UIScrollBar(uiCanvas);
				uiScrollBar.setEnableControl(false);
				uiScrollBar.setIndependentResumeFlag(true);
				uiScrollBar.setSuspendImmediately();
				uiScrollBar.setVisibleRange(visibleRow, getRowMaxIncludingScroll());
				if (scrollBarSizeSettedFlag)
				{
					uiScrollBar.setSize(scrollBarWidth, scrollBarHeight);
				}
				else
				{
					// Without an explicit size, the bar is 8 px wide and as tall as the menu.
					uiScrollBar.setSize(8, height);
				}
				addOptionalUIAndInstantiate(uiScrollBar);
			}

			addOptionalUIAndInstantiate(uiButtonBack);

			// Command buttons get MIDDLE priority while the background has BIT_HIGH. updateNormal
			// then resolves presses from the background's pointer position.
			for (int i = 0; i < commandMax; i++)
			{
				uiMenuButton[i].getUIButton().setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.MIDDLE);
			}
		}

		public override void setPosition(int _x, int _y)
		{
			base.setPosition(_x, _y);
			// Passing true also moves the scroll arrows and resets their bob endpoints to the new
			// position.
			locateObjects(true);
		}

		public override void setAnimationOffsetPosition(int _animationOffsetX, int _animationOffsetY)
		{
			base.setAnimationOffsetPosition(_animationOffsetX, _animationOffsetY);
			locateObjects(true);
		}

		/// <summary>
		/// Lays out from the top: a gap, the up arrow and its gap, the rows, then the down arrow.
		/// Callers driven by scrolling pass false, which leaves the arrows and their animations
		/// unchanged.
		/// </summary>
		private void locateObjects(bool allRelocateFlag)
		{
			int xpos = x + getAnimationOffsetX();
			int ypos = y + getAnimationOffsetY();

			// Top edge of the menu, since x and y are its centre.
			int buttonTopPos = ypos - height / 2;
		
			uiButtonBack.setPosition(xpos, ypos);

			int drawY = buttonTopPos;
			drawY += spaceYButtonAndButton;

			if (scrollYFlag)
			{
				if (uiScrollBar != null)
				{
					UIMenuButton scrollUpButton = uiScrollButton[0];
					if (allRelocateFlag)
					{
						scrollUpButton.setPosition(xpos, drawY + scrollUpButton.getHeight() / 2);
						optFuncScrollButtonMove[0].setAutoRepeatPosition(scrollUpButton.getX(), scrollUpButton.getY());
						optFuncScrollButtonMove[0].setDestinationPosition(scrollUpButton.getX(), scrollUpButton.getY() - 16);
					}
					drawY += scrollUpButton.getHeight();
					drawY += spaceYButtonAndButton;

					// The bar goes at the given offset from the centre, or else just right of the
					// menu's right edge, vertically centred.
					if (scrollBarOffsetFlag)
					{
						uiScrollBar.setPosition(xpos + scrollBarOffsetX, ypos + scrollBarOffsetY);
					}
					else
					{
						uiScrollBar.setPosition(xpos + width / 2 + uiScrollBar.getWidth() / 2, ypos);
					}
				}
			}


			// Always lays out page 0, so each relocation sets currentPage back to 0.
			drawNewPageMenues(0, xpos, drawY);

			// Advances by visibleRow lines whatever the number of commands, so the down arrow
			// stays below the full band.
			drawY += visibleRow * getOneLineHeight();

			if (scrollYFlag)
			{
				if (uiScrollBar != null)
				{
					UIMenuButton scrollDownButtton = uiScrollButton[1];
					if (allRelocateFlag)
					{
						scrollDownButtton.setPosition(xpos, drawY + scrollDownButtton.getHeight() / 2);
						optFuncScrollButtonMove[1].setAutoRepeatPosition(scrollDownButtton.getX(), scrollDownButtton.getY());
						optFuncScrollButtonMove[1].setDestinationPosition(scrollDownButtton.getX(), scrollDownButtton.getY() + 16);
					}
					drawY += scrollDownButtton.getHeight();
				}
			}

			if (preparedCommand != -1)
			{
				setCursorPositionAbsolutely(preparedCommand);
			}
		}

		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);
			locateObjects(true);
		}

		/// <summary>
		/// Positions each button of the page shifted by the combined scroll offset and gives it an
		/// alpha based on how far its top lies outside the band from scrollTop to scrollBottom. It
		/// then suspends or resumes the buttons and returns the Y below the last row.
		/// </summary>
		private int drawNewPageMenues(int newPage, int centerX, int drawY)
		{
			// The band spans visibleRow lines and starts half a line above drawY.
			int scrollTop = drawY - getOneLineHeight() / 2;
			int scrollBottom = drawY + getOneLineHeight() * visibleRow - getOneLineHeight() / 2;

			currentPage = newPage;

			// Everything starts marked for suspension. Only buttons on this page that are not out
			// of the band are cleared below, so buttons on other pages stay suspended.
			for (int i = 0; i < commandMax; i++)
			{
				needSuspendFlag[i] = true;
			}

			int start = getEachPageButtonStartIndex();

			int xpos0 = centerX - width / 2 + spaceYButtonAndButton;
			int xpos = xpos0;

			int eachPageButtonMax;
			if (enablePageChange)
			{
				eachPageButtonMax = eachPageCommandMax;
			}
			else
			{
				eachPageButtonMax = commandMax;
			}
			int toalOffset = scrollOffset + draggingScrollOffset;
			bool flagIsLeft = false;
			for (int index = 0; index < eachPageButtonMax; index++)
			{
				int totalIndex = index + start;
				if (totalIndex < commandMax)
				{
					UIMenuButton button = uiMenuButton[totalIndex];
					bool scrollOutArea;
					float alpha;

					// Top of this row after scrolling. The button's centre is placed half its
					// height below it.
					int drawPos = toalOffset + drawY;
					int topPos = scrollTop + button.getHeight() / 2;
					int bottomPos = scrollBottom - button.getHeight() / 2;

					if (drawPos < topPos || drawPos >= bottomPos)
					{
						int dif;
						if (drawPos < topPos)
						{
							dif = topPos - drawPos;
						}
						else
						{
							dif = drawPos - bottomPos;
						}
						// Fades over 10 px. A top lying 4 px outside the band gives 1-4/10 = 0.6,
						// and 12 px outside gives -0.2, which is clamped to 0 and suspended.
						alpha = 1.0f - (dif / 10.0f);
						if (alpha < 0.0f)
						{
							alpha = 0.0f;
							scrollOutArea = true;
						}
						else
						{
							scrollOutArea = false;
						}
					}
					else
					{
						scrollOutArea = false;
						alpha = 1.0f;
					}

					needSuspendFlag[totalIndex] = scrollOutArea;
					if (scrollOutArea == false)
					{
						button.setPosition(xpos + button.getWidth() / 2, drawPos + button.getHeight() / 2);
					}

					// After every columnMax buttons a row ends: x goes back to the left column and
					// drawY moves down one button height plus a gap.
					if ((index + 1) % columnMax == 0)
					{
						xpos = xpos0;
						drawY += button.getHeight() + spaceYButtonAndButton;
						flagIsLeft = false;
					}
					else
					{
						xpos += button.getWidth() + spaceYButtonAndButton;
						flagIsLeft = true;
					}

					// 半透明設定
					if (button.getAlphaColor() != 1.0f || alpha != 1.0f)
					{
						button.setAlphaColor(alpha);
					}
				}
				else
				{
					break;
				}
			}

			// A partly filled last row still counts toward the returned height.
			if (flagIsLeft)
			{
				drawY += uiMenuButton[0].getHeight() + spaceYButtonAndButton;
			}

			// While the menu itself is suspended, no button is resumed here.
			if (getSuspendedFlagWithOutClosing() == false)
			{
				for (int i = 0; i < commandMax; i++)
				{
					UIMenuButton button = uiMenuButton[i];
					if (needSuspendFlag[i])
					{
						button.setSuspendImmediately();
					}
					else
					{
						button.resume();
					}
				}
			}

			return drawY;
		}

		public override void CalledChangedScreenSize()
		{
			locateObjects(true);
		}

		public void setCursorPositionAbsolutely(int buttonIndex)
		{
			// Only stores the index. locateObjects passes it back into this method whenever it is
			// set.
			preparedCommand = buttonIndex;
		}

		protected override void updateNormal()
		{
			// Per-frame click state is reset first, so getResultFirstClick and the double-click
			// lock reflect only this frame.
			singleClickedIndex = -1;
			lockingDoubleClickFlag = false;

			// ダブルクリック
			if (doubleClickToDecideFlag)
			{
				int r = getResult();
				if (r != -1)
				{
					// A pushed button that differs from the current mark becomes the new mark.
					// Pressing the marked button again leaves the lock off, so
					// getResultSecondClick can report it.
					if (firstClickedMarkedIndex == -1 || r != firstClickedMarkedIndex)
					{
						showFirstClickMark(r);
					}
				}
			}

			if (uiButtonBack.getPushingFlag() || uiButtonBack.getPushedFlag())
			{
				// ボタンを押下した位置に一番近いボタンを押下中にする
				// またはフリック中の場合は、通り抜けたボタンを選択中にする

				int x = uiButtonBack.getPointerX();
				int y = uiButtonBack.getPointerY();

				int nearestIndex = -1;
				int nearestValue = int.MaxValue;
				bool flickFlag = false;

				for (int i = 0; i < commandMax; i++)
				{
					UIMenuButton button = uiMenuButton[i];
					if (button.getSuspendFlag() == false)
					{
						UIBase base2 = null;
						base2 = button;
						if (base2 != null)
						{
							int dx = MathHelper.Abs(base2.getX() - x);
							int dy = MathHelper.Abs(base2.getY() - y);
							// A button qualifies only when the pointer lies inside its rectangle:
							// |dx| at most half its width and |dy| at most half its height.
							if (dx <= base2.getWidth() / 2 && dy <= base2.getHeight() / 2)
							{
								int value = dx + dy;
								if (value < nearestValue)
								{
									nearestIndex = i;
									flickFlag = false;
								}
							}
						}
					}
				}

				if (nearestIndex != -1 && !flickFlag)
				{
					UIMenuButton nearestButton = uiMenuButton[nearestIndex];
					nearestButton.setAbsolutelyEnterEffect();
					if (uiButtonBack.getPushedFlag())
					{
						// ドラッグが 20px 以内なら押下とみなす
						int totalDrag = uiButtonBack.getTotalDraggedDistance();
						if (totalDrag <= 20)
						{ 
							// Forwards the release to that button and cancels pending or running
							// inertial scrolling.
							nearestButton.getUIButton().setPushedFlagAbsolutely();
							inertialDraggingStartFlag = false;
							inertialDraggingFlag = false;
						}
					}
				}
			}

			// スクロールバー
			if (scrollYFlag)
			{
				// Shown only when the page has more rows than visibleRow. Each arrow appears only
				// while scrolling further that way is possible.
				if (getShowingScrollBarFlag())
				{
					uiScrollBar.resume();
					{
						bool scrollUpFlag = checkScrollUp();

						if (scrollUpFlag)
						{
							uiScrollButton[0].resume();
						}
						else
						{
							uiScrollButton[0].setSuspend();
						}
					}
					{
						bool scrollDownFlag = checkScrollDown();

						if (scrollDownFlag)
						{
							uiScrollButton[1].resume();
						}
						else
						{
							uiScrollButton[1].setSuspend();
						}
					}

					uiButtonBack.setEnablePush(true);

					if (uiButtonBack.getDraggingFlag())
					{
						// ドラッグによって慣性ドラッグがとめられます
						if (inertialDraggingFlag)
						{
							inertialDraggingFlag = false;
							// 長押しで引き延ばされていると次のpos操作でscrollOffsetが再計算されてしまう
							if (draggingScrollOffset != 0)
							{
								scrollOffset += draggingScrollOffset;
								draggingScrollOffset = 0;
							}
						}

						// ドラッグ
						setScrollOffset(uiButtonBack.getDragY());

						// 慣性ドラッグ準備
						int dragOffset = uiButtonBack.getDragY() - lastDragOffset;
						float ft = Time.unscaledTime - inertialDraggingLastFrameTime;
						this.inertialDraggingLastFrameTime = Time.unscaledTime;
						// Example: a 10 px drag delta over 0.02 s gives 500 px/s.
						int speed = (int)(dragOffset * (1.0f / ft));

						relocateScrollBarAndAllObjects();

						if (uiButtonBack.getDragY() < 0)
						{
							lastDragMoveSpeed = speed;
						}
						else
						{
							lastDragMoveSpeed = speed;
						}
						lastDragOffset = uiButtonBack.getDragY();

						// The start time is refreshed on every drag frame, so deceleration begins
						// at release.
						inertialDraggingStartFlag = true;
						lastTotalDragOffset = 0;
						inertialDraggingStartTime = Time.unscaledTime;
					}
					else if (inertialDraggingStartFlag || inertialDraggingFlag)
					{
						if (inertialDraggingStartFlag)
						{
							inertialDraggingStartFlag = false;
							inertialDraggingFlag = true;
						}

						// Deceleration is 800 px/s²: after t seconds the speed drops by 800t, but
						// never below zero. The offset is lastDragOffset + t * (reduced speed).
						// Released at 1000 px/s, after 0.5 s the speed is 600 and the offset is
						// lastDragOffset + 300.
						float ft = Time.unscaledTime - inertialDraggingStartTime;
						float drSp = 800;
						float delSp = drSp * ft;

						if (delSp > MathHelper.Abs(lastDragMoveSpeed))
						{						
							delSp = MathHelper.Abs(lastDragMoveSpeed);
						}
					
						if (lastDragMoveSpeed < 0)
						{
							delSp *= -1;
						}

						float newSp = lastDragMoveSpeed - delSp;

						float newdistance = ft * newSp;

						int nx = (int)(lastDragOffset + newdistance);
						setScrollOffset(nx);

						// スクロールが最大文になっていたら慣性ドラッグを停止
						if (nx != draggingScrollOffset)
						{
							inertialDraggingFlag = false;
						}

						// スクロール距離が逆転したら慣性ドラッグを停止
						if (MathHelper.Abs(lastTotalDragOffset) >= MathHelper.Abs(nx))
						{
							inertialDraggingFlag = false;
						}
						lastTotalDragOffset = nx;

						relocateScrollBarAndAllObjects();

						// 慣性ドラッグが終わっていたら、スクロールを確定する
						if (inertialDraggingFlag == false)
						{
							if (draggingScrollOffset != 0)
							{
								scrollOffset += draggingScrollOffset;
								draggingScrollOffset = 0;
							}
						}
					}
					else
					{
						bool barDrag = false;
						if (uiScrollBar.getDraggingFlag())
						{
							// Maps the thumb's 0..1 value onto the scroll range. With 20 rows, 5
							// visible, the default sizes and the thumb at 0.5, the offset is
							// -(52*15*0.5) = -390.
							scrollOffset
								= (-(int)(getOneLineHeight() * (getRowMaxIncludingScroll() - visibleRow) * uiScrollBar.getCurrentValueVirticalFloat()));

							barDrag = true;
						}

						if (barDrag)
						{
							// 長押しで引き延ばされていると次のpos操作でscrollOffsetが再計算されてしまう
							if (draggingScrollOffset != 0)
							{
								scrollOffset += draggingScrollOffset;
								draggingScrollOffset = 0;
							}
							relocateScrollBarAndAllObjects();
						}
					}
				}
				else
				{
					// Everything fits, so the bar and both arrows are hidden.
					uiScrollBar.setSuspend();

					uiScrollButton[0].setSuspend();
					uiScrollButton[1].setSuspend();

					uiButtonBack.setEnablePush(true);
				}
			}
		}

		private void relocateScrollBarAndAllObjects()
		{
			recalculateScrollBarPosition();
			locateObjects(false);
		}

		/// <summary>
		/// Grows the arrays by 10 when they are full. A button left in the slot from earlier is
		/// reused and reset (right text, selection, enable state, push flag, back colour);
		/// otherwise a new one is created. New buttons are instantiated at once only after
		/// createObjects has run; before that, createObjects instantiates them.
		/// </summary>
		public void addCommand(string str)
		{
			if (commandMax >= uiMenuButton.Length)
			{
				resize(uiMenuButton.Length + 10);
			}

			UIMenuButton uiButton = uiMenuButton[commandMax];
			bool flag = false;

			if (uiButton == null)
			{
				flag = true;
				uiButton = new UIMenuButton(uiCanvas, false);
				uiButton.getUIButton().setColliderBig(UIWrapButton.COLLIDER_BIG_LEVEL.BIG);
				uiButton.setPushedSEId(0);
				uiMenuButton[commandMax] = uiButton;
			}

			uiButton.setDefaultImage();
			uiButton.setSize(buttonWidth, buttonHeight);
			uiButton.setTextAnchor(menuCommandTextAnchor);
			uiButton.setText(str);
			uiButton.setIndependentResumeFlag(true);
			uiButton.setSuspendImmediately();

			if (flag)
			{
				if (objectsCreatedFlag)
				{
					addOptionalUIAndInstantiate(uiButton);
					// Parents the new button under the background's object.
					uiButton.getObjButton().SetParent(uiButtonBack.getMainObj());
					uiButton.getUIButton().setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.MIDDLE);
				}
			}
			else
			{
				if (uiButton.getRightText() != null)
				{
					uiButton.setRightText(string.Empty);
				}

				uiButton.setShowSelected(false);
				uiButton.setEnableControl(true);
				uiButton.clearPushedFlag();
				uiButton.setEnabledBack(true);
				uiButton.setBackColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			}

			// Counted only after setup, so commandMax - 1 is the index of this button.
			commandMax++;

			if (uiButtonBack.getSuspendFlag())
			{
				uiButtonBack.resume();
			}

			if (objectsCreatedFlag)
			{
				if (uiScrollBar != null)
				{
					// Keeps the bar's range in step with the new row count.
					uiScrollBar.setVisibleRange(visibleRow, getRowMaxIncludingScroll());
				}
			}

			locateObjects(true);
		}

		public void addCommand(string str, int buttonTag)
		{
			addCommand(str);
			// Tags the button just added, at index commandMax - 1.
			this.uiMenuButton[commandMax - 1].buttonTag = buttonTag;
		}

		public UIMenuButton getLastAddedButton()
		{
			// Index commandMax - 1, so at least one command must exist.
			return getButton(getLastCommandIndex());
		}

		public void changeText(int index, string str)
		{
			uiMenuButton[index].setText(str);
		}

		public void deleteCommand(int index)
		{
			// Destroys the button, shifts later buttons down one slot and clears the old last
			// slot.
			if (index >= uiMenuButton.Length)
			{
				return;
			}

			uiMenuButton[index].setDestroyImmediately();
			uiMenuButton[index] = null;

			for (int i = index; i < commandMax - 1; i++)
			{
				uiMenuButton[i] = uiMenuButton[i + 1];
			}

			uiMenuButton[commandMax - 1] = null;

			this.commandMax--;

			// The list is now shorter, so the scroll is pulled back if it now lies beyond the new
			// end.
			checkScrollDownPos();

			locateObjects(true);
		}

		public void deleteAllCommand()
		{
			deleteAllCommand(false);
		}

		/// <summary>
		/// With true, buttons are destroyed and their slots nulled, so addCommand creates new ones.
		/// With false, they are reset and suspended and stay in the array for addCommand to reuse.
		/// </summary>
		public void deleteAllCommand(bool destroyButtonObjectsFlag)
		{
			if (destroyButtonObjectsFlag)
			{
				for (int i = 0; i < commandMax; i++)
				{
					uiMenuButton[i].setDestroyImmediately();
					uiMenuButton[i] = null;
				}

				if(this.preparedCommand != -1)
				{
					this.preparedCommand = -1;
				}

				this.commandMax = 0;
			}
			else
			{
				for (int i = 0; i < commandMax; i++)
				{
					uiMenuButton[i].resetParameter();
					uiMenuButton[i].setSuspendImmediately();
				}

				commandMax = 0;
			}

			if (firstClickedMarkedIndex != -1)
			{
				firstClickedMarkedIndex = -1;
			}

			// Scroll is reset to the top only once the scroll bar exists, because relocating needs
			// it.
			if (uiScrollBar != null)
			{
				scrollOffset = 0;
				relocateScrollBarAndAllObjects();
			}
		}

		public void setEnablePush(int index, bool _flag)
		{
			uiMenuButton[index].setEnableControl(_flag);
		}
	}
}
