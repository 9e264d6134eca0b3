/*
 * Implements a scrolling message panel that holds a fixed number of line controls, together with a
 * background, an invisible drag-area button, an optional scroll bar and up/down scroll marks.
 * addEachLine places each new line in the first empty slot; when every slot is full, the oldest
 * line is destroyed and the rest shift toward index 0. Each frame, updateNormal turns drags on the
 * area button into a vertical scrollOffset and keeps gliding with decaying speed after release. It
 * then clamps the offset between 0 and getMaxMinusOffset, lays the lines out again through
 * locateObjects and syncs the scroll bar. setBufferLineMax has to run before createObjects,
 * because createUITextArray sizes the line array from maxLine.
 */
using UnityEngine;

namespace Briletro {
    public class UIScrollableMessageWindowEX : UIControllable {
        /// <summary>
        /// Background and behaviour presets applied by setMessageWindowType.
        /// </summary>
        public enum MESSAGE_WINDOW_TYPE {
            DEFAULT,
            CHAT_WINDOW,
            ON_POPUP_WINDOW,
            TRANSPARENT_BACKGROUND,
        }
        /// <summary>
        /// Read by checkShowScrollBar; AUTO_SHOW_AND_HIDE hides the bar whenever its vertical level
        /// max is 1 or less.
        /// </summary>
        public enum SCROLLBAR_TYPE {
            ALWAYS_SHOW,
            AUTO_SHOW_AND_HIDE,
            ALWAYS_HIDE,
        }

        private UIWrapImage uiBackground;
        /// <summary>
        /// Line slots, filled from index 0 with no gaps by addEachLine. getMaxMinusOffset and
        /// setScrollBarSizeAndPos rely on that packing, since they sum indices 0 to
        /// getNotNullLineNumber()-1.
        /// </summary>
        private UIScrollableEachLineBase[] uiEachLine;
        private bool scrollableFlag = true;
        private UIScrollBar uiScrollBar;
        private UIWrapButton uiAreaButton;
        /// <summary>
        /// 0 shows the first line at the top; negative values scroll the content upward, down to
        /// getMaxMinusOffset.
        /// </summary>
        private int scrollOffset;

        private UIIconScrollMark[] uiScrollMark = new UIIconScrollMark[2];

        /// <summary>
        /// -1 makes the drag area as wide as the window; any other value is the width of a drag
        /// strip at the right edge.
        /// </summary>
        private int dragAreaForScrollWidth = -1;

        /// <summary>
        /// Stays -1 until setBufferLineMax is called; becomes the length of uiEachLine.
        /// </summary>
        private int maxLine = -1;

        private SCROLLBAR_TYPE scrollBarType = SCROLLBAR_TYPE.AUTO_SHOW_AND_HIDE;

        /// <summary>
        /// Pixels per second, measured from the drag movement of the most recent dragging frame.
        /// </summary>
        private int lastDragMoveSpeed;
        private int lastDragOffset;
        /// <summary>
        /// The scrollOffset on the last dragging frame; the inertial glide is measured from it.
        /// </summary>
        private int lastDragEndOffset;

        private float inertialDraggingLastFrameTime;

        private bool inertialDraggingStartFlag;
        private bool inertialDraggingFlag;
        private float inertialDraggingStartTime;

        private int scrollBarOffsetX;
        private int scrollBarOffsetY;

        /// <summary>
        /// Base offset that the cumulative drag Y is added to. While idle it follows scrollOffset,
        /// so the next drag starts from the current position.
        /// </summary>
        private int lastDraggingOffset;

        public UIScrollableMessageWindowEX(UICanvas _uiCanvas)
            : base(_uiCanvas) {
            uiBackground = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
            uiBackground.setIndependentResumeFlag(true);
            uiScrollBar = new UIScrollBar(uiCanvas);
            uiScrollBar.setEnableControl(false);
            // Uses whatever height the base class holds at this point; setSize later stretches the
            // bar to the window height.
            uiScrollBar.setSize(8, height);
            uiScrollBar.setIndependentResumeFlag(true);
            // The bar and the scroll marks start suspended; checkShowScrollBar and updateNormal
            // resume them when needed.
            uiScrollBar.setSuspendImmediately();
            scrollableFlag = true;

            uiAreaButton = new UIWrapButton(uiCanvas, true);
            uiAreaButton.setColliderPriority(UIWrapButton.COLLIDER_PRIORITY.LOW);

            //スクロールマーク
            uiScrollMark[0] = new UIIconScrollMark(uiCanvas, UIIconScrollMark.DIRECTION.UP);
            uiScrollMark[0].setIndependentResumeFlag(true);
            uiScrollMark[0].setSuspendImmediately();
            uiScrollMark[1] = new UIIconScrollMark(uiCanvas, UIIconScrollMark.DIRECTION.DOWN);
            uiScrollMark[1].setIndependentResumeFlag(true);
            uiScrollMark[1].setSuspendImmediately();
        }

        public UIWrapImage getBackgroundImage() {
            return uiBackground;
        }

        /// <summary>
        /// DEFAULT loads a background image region with 24-pixel nine-patch borders and shows it.
        /// CHAT_WINDOW narrows the drag area to a 64-pixel strip and forces the scroll bar on. The
        /// other two types hide the background.
        /// </summary>
        public void setMessageWindowType(MESSAGE_WINDOW_TYPE _type) {
            switch (_type) {
            case MESSAGE_WINDOW_TYPE.DEFAULT:
                uiBackground.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
                uiBackground.setUVPixel(776, 872, 56, 40);
                uiBackground.setNinePatchBorder(24, 24, 24, 24);
                uiBackground.setIndependentResumeFlag(false);
                uiBackground.resume();
                break;
            case MESSAGE_WINDOW_TYPE.CHAT_WINDOW:
                uiBackground.setUVPixel(0, 420, 568, 44);
                uiBackground.setNinePatchBorder(0, 16, 0, 24);

                // Takes effect only at the next setSize call, because that is where the area
                // button is sized.
                dragAreaForScrollWidth = 64;

                scrollBarType = SCROLLBAR_TYPE.ALWAYS_SHOW;
                checkShowScrollBar();
                break;
            case MESSAGE_WINDOW_TYPE.ON_POPUP_WINDOW:
                // Changes the buffer size only if this runs before createObjects, which is where
                // createUITextArray reads maxLine.
                setBufferLineMax(16);
                uiBackground.setSuspendImmediately();
                break;
            case MESSAGE_WINDOW_TYPE.TRANSPARENT_BACKGROUND:
                uiBackground.setSuspendImmediately();
                break;
            }
        }

        //プロパティの変更等が落ちるので、直接コールしてはいけない
        private void checkEachLineCreated() {
            if (uiEachLine == null) {
                //初回用
                createUITextArray();
            }
        }

        /// <summary>
        /// Lays the children out again after instantiation or resume, so they follow the current
        /// position and scrollOffset.
        /// </summary>
        protected override void afterInstantiateOrResume(bool instantiate) {
            base.afterInstantiateOrResume(instantiate);
            locateObjects();
        }

        protected override void createObjects() {
            addOptionalUIAndInstantiate(uiBackground);
            addOptionalUIAndInstantiate(uiAreaButton);

            // Without scrolling the scroll bar reference is dropped, so setSize and
            // setScrollBarSizeAndPos skip it.
            if (scrollableFlag) {
                addOptionalUIAndInstantiate(uiScrollBar);
            } else {
                uiScrollBar = null;
            }

            addOptionalUIAndInstantiate(uiScrollMark[0]);
            addOptionalUIAndInstantiate(uiScrollMark[1]);

            // The line array must exist before checkShowScrollBar and before any addEachLine call.
            createUITextArray();
            checkShowScrollBar();
        }

        public void setBufferLineMax(int _maxLine) {
            maxLine = _maxLine;
        }

        public override void setSize(int _width, int _height) {
            base.setSize(_width, _height);

            uiBackground.setSize(width, height);

            // The drag area always has the window's height; only its width depends on
            // dragAreaForScrollWidth.
            if (dragAreaForScrollWidth == -1) {
                uiAreaButton.setSize(width, height);
            } else {
                uiAreaButton.setSize(dragAreaForScrollWidth, height);
            }

            if (uiScrollBar != null) {
                // The scroll bar keeps its own width and takes the new window height.
                uiScrollBar.setSize(uiScrollBar.getWidth(), height);
                setScrollBarSizeAndPos();
            }

            // Before the objects are created, layout waits for afterInstantiateOrResume.
            if (objectsCreatedFlag) {
                locateObjects();
            }
        }

        public override void setPosition(int _x, int _y) {
            base.setPosition(_x, _y);
            locateObjects();
        }

        private void locateObjects() {
            uiBackground.setPosition(x, y);

            // Positions are centres. Shifting the button's centre half its width left of the
            // window's right edge lines up the two right edges; at full width the button covers
            // the window exactly.
            uiAreaButton.setPosition(getRightX() - uiAreaButton.getWidth() / 2, y);

            // The up and down marks sit on the top and bottom edges of the drag area, sharing its
            // centre X.
            uiScrollMark[0].setPosition(uiAreaButton.getX(), uiAreaButton.getTopY());
            uiScrollMark[1].setPosition(uiAreaButton.getX(), uiAreaButton.getBottomY());

            int baseX = x;
            int baseY = getTopY() + scrollOffset;

            if (!getSuspendFlag()) {
                if (uiEachLine != null) {
                    for (int i = 0; i < uiEachLine.Length; i++) {
                        if (uiEachLine[i] != null) {
                            uiEachLine[i].setPosition(baseX, baseY + uiEachLine[i].getHeight() / 2);
                            baseY += uiEachLine[i].getHeight();

                            // A line is hidden once its centre leaves the window; a line that is
                            // only partly outside stays shown and is faded below.
                            if (uiEachLine[i].getY() < y - height / 2 || uiEachLine[i].getY() > y + height / 2) {
                                uiEachLine[i].setSuspendImmediately();
                            } else {
                                uiEachLine[i].resume();
                            }

                            // overV is how many pixels the line reaches past the top or bottom
                            // edge.
                            int overV = 0;
                            if (getTopY() > uiEachLine[i].getTopY()) {
                                overV = getTopY() - uiEachLine[i].getTopY();
                            } else if (getBottomY() < uiEachLine[i].getBottomY()) {
                                overV = uiEachLine[i].getBottomY() - getBottomY();
                            }

                            if (!uiEachLine[i].getSuspendFlag()) {
                                float alpha = 1.0f;
                                if (overV == 0) {
                                    alpha = 1.0f;
                                } else {
                                    // Alpha falls linearly to 0 as the overhang reaches half the
                                    // line's height. Example: a 20-pixel line that is 5 pixels
                                    // past the edge gets 1 - 5/10 = 0.5.
                                    alpha = 1.0f - (overV / (uiEachLine[i].getHeight() / 2f));
                                }
                                uiEachLine[i].setAlphaColor(alpha);
                            }
                        }
                    }
                }
            }

            if (scrollableFlag) {
                // With both offsets 0, the bar sits flush with the right edge and is vertically
                // centred; otherwise the offsets are measured from the window centre.
                if (scrollBarOffsetX == 0 && scrollBarOffsetY == 0) {
                    uiScrollBar.setPosition(x + width / 2 - uiScrollBar.getWidth() / 2, y);
                } else {
                    uiScrollBar.setPosition(x + scrollBarOffsetX, y + scrollBarOffsetY);
                }
            }
        }

        public void setScrollBarOffset(int _x, int _y) {
            scrollBarOffsetX = _x;
            scrollBarOffsetY = _y;
        }

        public UIScrollBar getScrollBar() {
            return uiScrollBar;
        }

        protected override void updateNormal() {
            bool drag = false;

            if (uiAreaButton.getDraggingFlag()) {
                // getDragY is cumulative since the drag began, so it is added to the base offset
                // captured while idle.
                scrollOffset = lastDraggingOffset + uiAreaButton.getDragY();
                drag = true;

                int dragOffset = uiAreaButton.getDragY() - lastDragOffset;

                float deltaTime = Time.unscaledTime - inertialDraggingLastFrameTime;

                // Speed is this frame's drag delta divided by the frame time. Example: 12 pixels
                // in 0.02 s gives 600 pixels per second.
                int speed = (int)(dragOffset * (1 / (deltaTime)));
                lastDragMoveSpeed = speed;

                inertialDraggingLastFrameTime = Time.unscaledTime;
                lastDragOffset = uiAreaButton.getDragY();

                inertialDraggingStartFlag = true;
                // Restarted on every dragging frame, so the glide timer counts from the moment of
                // release.
                inertialDraggingStartTime = Time.unscaledTime;

                lastDragEndOffset = scrollOffset;
            } else if (inertialDraggingStartFlag || inertialDraggingFlag) {
                if (inertialDraggingStartFlag) {
                    inertialDraggingStartFlag = false;
                    inertialDraggingFlag = true;
                }

                // Speed drops at 800 pixels per second squared until it reaches zero, and the
                // distance is time multiplied by the reduced speed. Example at 600 pixels per
                // second: after 0.25 s the speed is 400 and the move is 100 pixels from
                // lastDragEndOffset.
                float deltaTime = Time.unscaledTime - inertialDraggingStartTime;
                float deceleration = 800f;
                float speedDown = deceleration * deltaTime;
                if (speedDown > Mathf.Abs(lastDragMoveSpeed)) {
                    speedDown = Mathf.Abs(lastDragMoveSpeed);
                }
                if (lastDragMoveSpeed < 0) {
                    speedDown = speedDown * -1;
                }
                float endSpeed = lastDragMoveSpeed - speedDown;
                float moveRange = deltaTime * endSpeed;

                int result = (int)(lastDragEndOffset + moveRange);

                // The glide stops once the result no longer advances in the drag direction. At 600
                // pixels per second that happens near 0.375 s, about 112 pixels from the release
                // point.
                if (lastDragMoveSpeed < 0) {
                    if (lastDraggingOffset <= result) {
                        inertialDraggingFlag = false;
                    }
                } else {
                    if (lastDraggingOffset >= result) {
                        inertialDraggingFlag = false;
                    }
                }

                // From here on, lastDraggingOffset holds the previous frame's glide result, so the
                // stop check compares consecutive frames.
                lastDraggingOffset = result;
                scrollOffset = result;

                drag = true;
            } else {
                lastDraggingOffset = scrollOffset;
            }

            if (drag) {
                bool corrected = false;
                // Clamps the offset to the range [getMaxMinusOffset, 0]; hitting either limit ends
                // the inertial glide.
                if (scrollOffset > 0) {
                    scrollOffset = 0;
                    corrected = true;
                }
                int minusOffset = getMaxMinusOffset();
                if (scrollOffset < minusOffset) {
                    scrollOffset = minusOffset;
                    corrected = true;
                }

                if (corrected) {
                    inertialDraggingFlag = false;
                }

                setScrollBarSizeAndPos();
            }

            if (scrollableFlag) {
                if (drag) {
                    locateObjects();
                }
            }

            //スクロール時の制限に引っかかったか。
            if (checkEnableScrollUp()) {
                uiScrollMark[0].resume();
            } else {
                uiScrollMark[0].setSuspend();
            }
            if (checkEnableScrollDown()) {
                uiScrollMark[1].resume();
            } else {
                uiScrollMark[1].setSuspend();
            }
        }

        /// <summary>
        /// Scrolling up is possible while the first line sits above the top edge, which means the
        /// offset is below 0.
        /// </summary>
        private bool checkEnableScrollUp() {
            if (scrollOffset < 0) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Scrolling down is possible until the offset reaches the limit where the last line meets
        /// the bottom edge.
        /// </summary>
        private bool checkEnableScrollDown() {
            int minusOffset = getMaxMinusOffset();
            if (scrollOffset > minusOffset) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Example: lines totalling 300 pixels in a 200-pixel window give -100; content shorter
        /// than the window gives 0, so no scrolling is possible.
        /// </summary>
        private int getMaxMinusOffset() {
            int totalHeight = 0;
            for (int i = 0; i < getNotNullLineNumber(); i++) {
                totalHeight += uiEachLine[i].getHeight();
            }

            int overHeight = totalHeight - height;
            if (overHeight < 0) {
                overHeight = 0;
            }

            return -overHeight;
        }

        /// <summary>
        /// Reallocates only when the length differs from maxLine; existing lines are then destroyed
        /// immediately and the new array starts empty.
        /// </summary>
        private void createUITextArray() {
            int createNum = maxLine;

            if (uiEachLine == null || uiEachLine.Length != createNum) {
                if (uiEachLine != null) {
                    for (int i = 0; i < uiEachLine.Length; i++) {
                        if (uiEachLine[i] != null) {
                            uiEachLine[i].setDestroyImmediately();
                        }
                        uiEachLine[i] = null;
                    }
                    uiEachLine = null;
                }
                uiEachLine = new UIScrollableEachLineBase[createNum];
            }
        }

        private void setScrollBarSizeAndPos() {
            if (scrollableFlag) {
                if (uiScrollBar != null) {
                    if (uiEachLine != null) {
                        // The local height shadows the field and is capped at the content height,
                        // so the visible range never exceeds the total.
                        int height = this.height;

                        int totalHeight = 0;
                        for (int i = 0; i < getNotNullLineNumber(); i++) {
                            totalHeight += uiEachLine[i].getHeight();
                        }

                        if (height > totalHeight) {
                            height = totalHeight;
                        }

                        uiScrollBar.setVisibleRange(height, totalHeight);

                        if (totalHeight > 0) {
                            int overHeight = totalHeight - height;

                            // Maps the offset to a 0..1 bar position. Example: an offset of -50
                            // with 100 pixels of overflow gives 0.5. Content that fits the window
                            // pins the bar at 0.
                            if (overHeight >= 1) {
                                uiScrollBar.setVirticalPosFloat(-scrollOffset / (float)overHeight);
                            } else {
                                uiScrollBar.setVirticalPosFloat(0);
                            }
                        }

                        checkShowScrollBar();
                    }
                }
            }
        }

        /// <summary>
        /// Jumps straight to the bottom, for example so the view follows newly added lines; this
        /// bypasses inertia.
        /// </summary>
        public void absolutelyScrollOffsetEndLine() {
            int minusOffset = getMaxMinusOffset();

            scrollOffset = minusOffset;
            locateObjects();
            setScrollBarSizeAndPos();
        }

        /// <summary>
        /// Counts filled slots; callers treat the result as the number of packed leading entries.
        /// </summary>
        public int getNotNullLineNumber() {
            int ret = 0;
            for (int i = 0; i < uiEachLine.Length; i++) {
                if (uiEachLine[i] != null) {
                    ret++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the index of the first filled line that is not suspended, which is the topmost
        /// line whose centre is inside the window, or -1 if there is none.
        /// </summary>
        public int getViewingHeadIndex() {
            int ret = -1;
            for (int i = 0; i < uiEachLine.Length; i++) {
                if (uiEachLine[i] != null) {
                    if (!uiEachLine[i].getSuspendFlag()) {
                        ret = i;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the buffer capacity, not the number of lines stored.
        /// </summary>
        public int getMaxLine() {
            return uiEachLine.Length;
        }

        private void checkShowScrollBar() {
            switch (scrollBarType) {
            case SCROLLBAR_TYPE.ALWAYS_SHOW:
                uiScrollBar.resume();
                break;
            case SCROLLBAR_TYPE.ALWAYS_HIDE:
                uiScrollBar.setSuspendImmediately();
                break;
            case SCROLLBAR_TYPE.AUTO_SHOW_AND_HIDE:
                if (uiScrollBar.getVirticalLevelMax() <= 1) {
                    uiScrollBar.setSuspendImmediately();
                } else {
                    uiScrollBar.resume();
                }
                break;
            }
        }

        /// <summary>
        /// Returns null for an empty slot; the index must be within getMaxLine().
        /// </summary>
        public UIScrollableEachLineBase getUILine(int index) {
            return uiEachLine[index];
        }

        //新しい行を最後の行に追加する
        public void addEachLine(UIScrollableEachLineBase _eachLine) {
            int targetIndex = searchBlankLine();

            //バッファ数から、あふれたら一行目を消して、全てずらす
            if (targetIndex == -1) {
                // Example: a buffer of 3 holding A, B, C becomes B, C, D after adding D.
                // scrollOffset is left unchanged.
                uiEachLine[0].setDestroy();
                uiEachLine[0] = null;
                for (int i = 1; i < uiEachLine.Length; i++) {
                    uiEachLine[i - 1] = uiEachLine[i];
                }
                uiEachLine[uiEachLine.Length - 1] = null;

                targetIndex = uiEachLine.Length - 1;
            }

            if (targetIndex != -1) {
                // The line is instantiated as a child, the scroll range is recomputed from the new
                // total height, and the lines are then placed. The offset is not moved here;
                // absolutelyScrollOffsetEndLine does that.
                uiEachLine[targetIndex] = _eachLine;
                addOptionalUIAndInstantiate(uiEachLine[targetIndex]);

                setScrollBarSizeAndPos();

                locateObjects();
            }
        }

        /// <summary>
        /// Returns the first empty slot, or -1 when the buffer is full.
        /// </summary>
        private int searchBlankLine() {
            for (int i = 0; i < uiEachLine.Length; i++) {
                if (uiEachLine[i] == null) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Destroys every stored line and empties all slots. scrollOffset and the scroll bar keep
        /// their values until the next layout or drag frame.
        /// </summary>
        public void deleteAllLine() {
            for (int i = 0; i < uiEachLine.Length; i++) {
                if (uiEachLine[i] != null) {
                    uiEachLine[i].setDestroy();
                    uiEachLine[i] = null;
                }
            }
        }
    }
}
