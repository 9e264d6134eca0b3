/*
 * A scrollable text window keeps a fixed buffer of line widgets and stacks them downward from the
 * window top, shifted by a pixel scroll offset. Lines whose centre falls outside the window are
 * suspended, and lines that partly stick out are faded. Text arrives through setTextArray, which
 * replaces everything, through addTextAndColor, which appends and recycles the oldest line when
 * the buffer is full, or through getBlankEachLine. Dragging the area button, or the up and down
 * buttons in chat mode, changes the offset. Most changes end in checkOffsetAndRelocateObject,
 * which clamps the offset, then updates the scroll bar, then relocates the lines. The line array
 * is built lazily, and its size is fixed when it is built.
 */
using System;
using UnityEngine;
namespace Briletro
{
	// スクロール可能メッセージウィンドウクラス
	public class UIScrollableMessageWindowSimple : UIControllable
	{
		/// <summary>
		/// Sets both the visible line count and the default buffer size; for example, a height of
		/// 280 gives 280/28 = 10 lines.
		/// </summary>
		public const int ONE_LINE_HEIGHT = 28; // 1行の高さ[px]
		/// <summary>
		/// Used as the collision width of the scroll buttons and as the leftward shift of text in
		/// chat windows.
		/// </summary>
		private const int DRAG_AREA_WIDTH = 64;	// スクロールのために埋め込まれたドラッグエリアの幅[px]
		/// <summary>
		/// With fewer visible lines the buttons are suspended; for example, a height of 100 gives
		/// 100/28 = 3, so the buttons are hidden.
		/// </summary>
		private const int SCROLL_BUTTON_DISP_LINE = 4;	// スクロールボタンを表示する最低行数
		private UIWrapImage uiBackground;	// 背景
		private UIScrollableMessageEachLineSimple[] uiEachLine;	// テキスト
		private UIRepeatButton[] uiScrollButtonAry;	// スクロールボタン
		private bool scrollableFlag;	// スクロール可能化フラグ
		private UIScrollBar uiScrollBar;	// スクロールバー
		private UIWrapButton uiAreaButton;	// ドラッグスクロール領域
		/// <summary>
		/// 0 puts the first line at the window top, and negative values move the lines up.
		/// checkScrollOffsetRange keeps it within [calculateMinLimit(), 0].
		/// </summary>
		private int scrollOffset;	// スクロールオフセット[px]
		private SCROLLBAR_TYPE scrollBarType = SCROLLBAR_TYPE.AUTO_SHOW_AND_HIDE;	// スクロールバーを表示するかどうか
		private SCROLLBAR_OFFSET_TYPE scrollBarOffsetType;	// スクロールバーのオフセットタイプ
		/// <summary>
		/// setSize reads this to size the drag area: -1 gives the full window width, and any other
		/// value is used as the width itself.
		/// </summary>
		private int dragAreaForScrollWidth = -1;	// 0=ドラッグ領域を設けない -1=幅フル
		/// <summary>
		/// Read only by createUITextArray, so it has to be set before the lines are built;
		/// otherwise the buffer keeps its old size.
		/// </summary>
		private int maxLine = -1;	// バッファの行数
		private MESSAGE_WINDOW_TYPE messageWindowType;	// メッセージウィンドウのタイプ
		private Color textColor;	// テキストの色

		// コンストラクタ
		public UIScrollableMessageWindowSimple(UICanvas _uiCanvas) : base(_uiCanvas)
		{
			uiBackground = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NINE_PATCH);
			uiBackground.setIndependentResumeFlag(true);

			uiScrollBar = new UIScrollBar(uiCanvas);
			uiScrollBar.setEnableControl(false);	// 直接タッチさせない為
			uiScrollBar.setSize(8, height);
			uiScrollBar.setIndependentResumeFlag(true);
			// Starts hidden; checkShowScrollBar decides later whether it shows, according to
			// scrollBarType.
			uiScrollBar.setSuspendImmediately();

			scrollableFlag = true;

			// Its vertical drag distance drives scrolling in updateNormal.
			uiAreaButton = new UIWrapButton(uiCanvas, true);
		}

		public UIWrapImage getBackgroundImage()
		{
			return uiBackground;
		}

		/// <summary>
		/// Applies the colour, background and scroll bar placement for each type, and stores the
		/// type that GetEachLineLocateX reads. The 16-line buffer for ON_POPUP_WINDOW only takes
		/// effect when createUITextArray next builds the lines.
		/// </summary>
		public void setMessageWindowType(MESSAGE_WINDOW_TYPE _type)
		{
			switch (_type) {
			case MESSAGE_WINDOW_TYPE.DEFAULT:
				setTextColor(UIPreset.GetNormalTextColor());
				uiBackground.setImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
				uiBackground.setUVPixel(776, 872, 56, 40);
				uiBackground.setNinePatchBorder(24, 24, 24, 24);
				// 背景を透けさせないために強制的に表示する
				uiBackground.setIndependentResumeFlag(false);
				uiBackground.resume();

				// OUT puts the scroll bar just outside the right edge (see locateObjects).
				scrollBarOffsetType = SCROLLBAR_OFFSET_TYPE.OUT;

				break;
			case MESSAGE_WINDOW_TYPE.CHAT_WINDOW:
				initChatWindowType();
				break;
			case MESSAGE_WINDOW_TYPE.ON_POPUP_WINDOW:
				setTextColor(UIPreset.GetNormalTextColor());
				setBufferLineMax(16);
				uiBackground.setSuspendImmediately();
				scrollBarOffsetType = SCROLLBAR_OFFSET_TYPE.OUT;
				break;
			case MESSAGE_WINDOW_TYPE.TRANSPARENT_BACKGROUND:
				setTextColor(UIPreset.GetNormalTextColor());
				uiBackground.setSuspendImmediately();
				scrollBarOffsetType = SCROLLBAR_OFFSET_TYPE.OUT;
				break;
			}
			messageWindowType = _type;
		}

		/// <summary>
		/// Must run before createObjects, because only buttons that already exist at that point are
		/// instantiated.
		/// </summary>
		private void initChatWindowType() {
			setTextColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
			// チャットウィンドウ風の画像にする
			uiBackground.setUVPixel(0, 432, 568, 8);
			uiBackground.setSize(568, 16);
			uiScrollBar.setSize(16, height);

			// With ALWAYS_SHOW, the checkShowScrollBar call below resumes the bar at once.
			scrollBarType = SCROLLBAR_TYPE.ALWAYS_SHOW;
			checkShowScrollBar();

			scrollBarOffsetType = SCROLLBAR_OFFSET_TYPE.INNER;

			// In setSize this gives the drag area zero width, so in chat mode the up and down
			// buttons do the scrolling.
			dragAreaForScrollWidth = 0;

			// Each entry is x, y, width and height in pixels. The order must match the
			// SCROLL_BUTTON_TYPE indices, UP = 0 and DOWN = 1.
			Vector4[] scroll_button_uv = {
				new Vector4(464, 48, 24, 24),	// 上
				new Vector4(464, 72, 24, 24),	// 下
			};
			uiScrollButtonAry = new UIRepeatButton[2];
			for (int i=0; i < uiScrollButtonAry.Length; i++) {
				UIRepeatButton btn = new UIRepeatButton(uiCanvas);
				Vector4 drawPixelPos = scroll_button_uv[i];
				btn.SetImageUV((int)drawPixelPos.x, (int)drawPixelPos.y, (int)drawPixelPos.z, (int)drawPixelPos.w);
				btn.SetImageSize(24, 24);
				// Only the width is fixed here; locateScrollButton sets the height to half the
				// window height.
				btn.SetColSize(DRAG_AREA_WIDTH, 0);
				btn.ClickInterval = 0.08f;
				btn.RepeatStartInterval = 0.6f;
				uiScrollButtonAry[i] = btn;
			}
			// A single click moves one line, and a double click jumps to the top or the bottom.
			uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.UP].OnClick = delegate() {
				onClickScrollButton(SCROLL_BUTTON_TYPE.UP);
			};
			uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.UP].OnDoubleClick = delegate() {
				onDoubleClickScrollButton(SCROLL_BUTTON_TYPE.UP);
			};
			uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.DOWN].OnClick = delegate() {
				onClickScrollButton(SCROLL_BUTTON_TYPE.DOWN);
			};
			uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.DOWN].OnDoubleClick = delegate() {
				onDoubleClickScrollButton(SCROLL_BUTTON_TYPE.DOWN);
			};
		}

		/// <summary>
		/// The colour is stored as well, so lines built later by createUITextArray get it too.
		/// </summary>
		public void setTextColor(Color _color) {
			textColor = _color;
			// 存在する行だけ設定する
			setUITextColor();
		}

		// 行が生成されているかどうか
		private void checkEachLineCreated() {
			// Lets text be set before createObjects. Lines built here are instantiated later, when
			// createObjects adds them.
			if (uiEachLine == null) {
				createUITextArray();
			}
		}

		// 全行を削除する
		public void deleteAllLine() {
			// Does nothing if the lines were never built. The scroll offset is kept, and
			// locateObjects decides suspension again from each line's position.
			if (uiEachLine != null) {
				for (int i = 0; i < uiEachLine.Length; i++) {
					uiEachLine[i].deleteData();
					uiEachLine[i].setSuspendImmediately();
				}
				setScrollBarSizeAndPos();
				locateObjects();
			}
		}

		// 一括でテキストを設定する
		// 引数の文字列配列は述べ数になるので、必ずサイズを調整して渡す事！
		// NULLを入れれば空白行（改行）にもなるので、行削除時はその分を追加する事
		public void setTextArray(string[] _text)
		{
			checkEachLineCreated();
			// ここの条件分岐は重要
			for (int i = 0; i < uiEachLine.Length; i++) {
				// Without the else branch, leftover lines from earlier, longer text would stay on
				// screen.
				if (i < _text.Length) {
					uiEachLine[i].setText(_text[i]);
				}
				else {
					// 該当行にデータがあれば削除する
					if (uiEachLine[i].getHasDataFlag()) {
						uiEachLine[i].deleteData();
					}
				}
			}

			setScrollBarSizeAndPos();
			locateObjects();
		}
		// 引数の文字列は改行コードで分統される
		public void setTextArray(string _text) {
			string[] textary;
			// Null or empty input gives an empty array, which clears every line.
			if (string.IsNullOrEmpty(_text)) {
				textary = new string[0];
			}
			else {
				// Only one trailing newline is dropped: "a\nb\n" gives ["a","b"], and "a\n\n"
				// gives ["a",""].
				if (_text[_text.Length-1] == '\n') {
					string textTmp = _text.Substring(0, _text.Length-1);
					textary = textTmp.Split('\n');
				}
				else {
					textary = _text.Split('\n');
				}
			}

			setTextArray(textary);
		}

		// データが空いている行のテキストを返す
		// 無ければnullになるので要チェック
		public UIScrollableMessageEachLineSimple getBlankEachLine()
		{
			// Returns the first line without data but does not fill it, so the relocation below
			// runs before the caller sets the text.
			UIScrollableMessageEachLineSimple ret_line = null;
			checkEachLineCreated();
			int line_index = searhBlankLine();
			if (line_index != -1) {
				ret_line = uiEachLine[line_index];
				// テキスト表示の為にリロケーションが必要
				setScrollBarSizeAndPos();
				locateObjects();
			}
			return ret_line;
		}

		protected override void afterInstantiateOrResume(bool instantiate)
		{
			base.afterInstantiateOrResume(instantiate);

			// On resume, as opposed to the first instantiation, the window goes back to the top
			// and the drag baseline is reset, so the next drag starts from 0.
			if (!instantiate) {
				// 完全リセット
				lastDraggingOffset = 0;
				scrollOffset = 0;
				setScrollBarSizeAndPos();
			}
			locateObjects();
		}

		protected override void createObjects()
		{
			addOptionalUIAndInstantiate(uiBackground);
			addOptionalUIAndInstantiate(uiAreaButton);
			if (scrollableFlag) {
				addOptionalUIAndInstantiate(uiScrollBar);
			}
			else {
				uiScrollBar = null;
			}

			// テキスト作成
			createUITextArray();
			for (int i = 0; i < uiEachLine.Length; i++) {
				addOptionalUIAndInstantiate(uiEachLine[i]);
			}

			// スクロールボタン
			if (uiScrollButtonAry != null) {
				foreach (UIRepeatButton btn in uiScrollButtonAry) {
					addOptionalUIAndInstantiate(btn);
				}
			}

			checkShowScrollBar();
		}

		// バッファーの行数をセット
		public void setBufferLineMax(int _maxLine) {
			// Only stores the value; see maxLine.
			maxLine = _maxLine;
		}

		public override void setSize (int _width, int _height)
		{
			// The line buffer is not rebuilt here, so a height change after the lines are built
			// leaves their number unchanged.
			base.setSize (_width, _height);
			uiBackground.setSize(width, height);
			if (dragAreaForScrollWidth == -1) {
				// 利便性を考えてすり抜けをドラッグスクロール領域にする
				uiAreaButton.setSize(width, height);
			}
			else {
				uiAreaButton.setSize(dragAreaForScrollWidth, height);
			}
			if (uiScrollBar != null) {
				// The bar keeps its own width and follows the window height.
				uiScrollBar.setSize(uiScrollBar.getWidth(), height);
				setScrollBarSizeAndPos();
			}

			if (objectsCreatedFlag) {
				locateObjects();
			}

			if (uiEachLine != null) {
				// メッセージウィンドウの幅変更を各ラインに通知する
				for (int i = 0; i < uiEachLine.Length; i++) {
					// Each line is told the new window width.
					uiEachLine[i].messageWindowWidthChanged(width);
				}
			}
		}

		public override void setPosition (int _x, int _y)
		{
			base.setPosition (_x, _y);

			// ここで再配置を呼ばないと意図しない座標になってしまう
			// すぐにリアクションとして出力したい
			locateObjects();
		}

		// オブジェクトに座標を設定する
		private void locateObjects() {
			// 背景
			uiBackground.setPosition(x, y);

			// ドラッグエリア
			uiAreaButton.setPosition (getRightX() - uiAreaButton.getWidth()/2, y);

			// Lines are anchored left and centre (see createUITextArray), so text_x is each line's
			// left edge.
			int text_x = GetEachLineLocateX(messageWindowType);	// テキストX位置
			int text_y = getTopY() + scrollOffset;	// テキストY
			// While the window is suspended, lines and buttons are not moved, but the scroll bar
			// still is.
			if (getSuspendFlag() == false) {
				// テキスト
				if (uiEachLine != null) {
					for (int i = 0; i < uiEachLine.Length; i++) {
						uiEachLine[i].setPosition(text_x, text_y + uiEachLine[i].getHeight()/2);
						text_y += uiEachLine[i].getHeight();
						// 可視範囲外はSuspendにすることで、アクセスを取られないようにする
						if (uiEachLine[i].getY() < (y - height/2) || uiEachLine[i].getY() > (y + height/2)) {
							uiEachLine[i].setSuspendImmediately();
						}
						else {
							uiEachLine[i].resume();
						}

						// 上部か下部にどれだけ
						int roundOutHeight = 0;
						// Measures how far the line sticks out past the top or bottom edge.
						if (getTopY() > uiEachLine[i].getTopY()) {
							roundOutHeight = getTopY() - uiEachLine[i].getTopY();
						}
						else if (getBottomY() < uiEachLine[i].getBottomY()) {
							roundOutHeight = uiEachLine[i].getBottomY() - getBottomY();
						}
						if (uiEachLine[i].getSuspendFlag() == false) {
							float alpha_rate = 1.0f;
							if (roundOutHeight == 0) {
								alpha_rate = 1.0f;
							}
							else {
								// Fades with the overflow: a 28 px line that is 7 px out gets 1 -
								// 7/14 = 0.5. A line whose centre sits exactly on the edge is
								// still resumed, with an alpha of 0.
								alpha_rate = 1.0f - (roundOutHeight / (uiEachLine[i].getHeight()/2f));
							}
							uiEachLine[i].setAlphaColor(alpha_rate);
						}
					}
				}

				// スクロールボタン
				if (uiScrollButtonAry != null) {
					locateScrollButton(getViewingLineMax(), height);
				}
			}

			// スクロールバー
			if (scrollableFlag) {
				int scrollbarPosX = 0;
				// With a window at x = 200, a width of 400 and a 16 px bar, INNER gives 392, so
				// the bar's right edge sits on the window edge. OUT gives 408, so its left edge
				// sits there.
				if (scrollBarOffsetType == SCROLLBAR_OFFSET_TYPE.INNER) {
					scrollbarPosX = (x +  width/2) - uiScrollBar.getWidth()/2;
				}
				else {
					scrollbarPosX = (x +  width/2) + uiScrollBar.getWidth()/2;
				}
				uiScrollBar.setPosition(scrollbarPosX, y);
			}
		}

		// スクロールボタンの位置をセットする
		private void locateScrollButton(int _viewingLine, int windowHeight) {
			// The buttons appear only when at least 4 lines fit in the window.
			if (_viewingLine < SCROLL_BUTTON_DISP_LINE) {
				for (int i = 0; i < uiScrollButtonAry.Length; i++) {
					uiScrollButtonAry[i].setSuspendImmediately();
				}
				return;
			}

			UIRepeatButton btn = null;
			// This local x hides the field x; y is still the window centre.
			int x = getRightX() - 32;
			// 上ボタン
			btn = uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.UP];
			btn.resume();
			// The up button's image sits one image height below the top. Its collision box covers
			// the top half of the window, centred at y - h/4 and h/2 tall; the down button mirrors
			// this.
			btn.SetImagePos(x, y - windowHeight/2 + (int)btn.GetImageSize().y);
			btn.SetColPos(x, y - windowHeight/4);
			btn.SetColSize((int)btn.GetColSize().x, windowHeight/2);
			// 下ボタン
			btn = uiScrollButtonAry[(int)SCROLL_BUTTON_TYPE.DOWN];
			btn.resume();
			btn.SetImagePos(x, y + windowHeight/2 - (int)btn.GetImageSize().y);
			btn.SetColPos(x, y + windowHeight/4);
			btn.SetColSize((int)btn.GetColSize().x, windowHeight/2);
		}


		// テキスト行のX座標を取得する
		private int GetEachLineLocateX(MESSAGE_WINDOW_TYPE _msgWindowType) {
			switch (_msgWindowType) {
			case MESSAGE_WINDOW_TYPE.CHAT_WINDOW:
				// NOTE:UV位置と込で見ないと
				return x - DRAG_AREA_WIDTH;
			default:
				return x;
			}
		}

		// 一行の高さを取得する
		public int getOneLineHeight() {
			return ONE_LINE_HEIGHT;
		}
		
		protected override void updateNormal ()
		{
			bool changedFlag = false;

			// The offset is the value at drag start plus the drag distance. The baseline is
			// refreshed on every frame without a drag, so each drag is relative to where it began.
			if (uiAreaButton.getDraggingFlag()) {
				scrollOffset = lastDraggingOffset + uiAreaButton.getDragY();
				checkScrollOffsetRange();
				setScrollBarSizeAndPos();
				changedFlag = true;
			}
			else {
				lastDraggingOffset = scrollOffset;
			}
			// オフセットが変わった
			if (scrollableFlag && changedFlag) {
				locateObjects();
			}
		}

		private int lastDraggingOffset;

		// 各行の色を変更する
		public void setUITextColor() {
			if (uiEachLine != null) {
				for (int i = 0; i < uiEachLine.Length; i++) {
					uiEachLine[i].getText().setColor(textColor);
				}
			}
		}

		// テキスト作成
		private void createUITextArray() {
			// A buffer of maxLine lines, or height/28 lines; for example, a height of 300 gives 10
			// lines, and a height under 28 gives 0 lines.
			int lineNum;
			if (maxLine == -1) {
				lineNum = height / getOneLineHeight();
			}
			else {
				lineNum = maxLine;
			}
			// The array is rebuilt only when its size changes. The old lines are destroyed, and
			// their text is lost.
			if (uiEachLine == null || uiEachLine.Length != lineNum) {
				// NOTE:これをフルスクラッチと見なすかどうか。多分見なされないだろう
				if (uiEachLine != null) {
					for (int i = 0; i < uiEachLine.Length; i++) {
						uiEachLine[i].setDestroyImmediately();
						uiEachLine[i] = null;
					}
					uiEachLine = null;
				}
				uiEachLine = new UIScrollableMessageEachLineSimple[lineNum];
				for (int i = 0; i < uiEachLine.Length; i++) {
					uiEachLine[i] = new UIScrollableMessageEachLineSimple(uiCanvas);
					uiEachLine[i].setScrollableMessageWindow(this);
					uiEachLine[i].messageWindowWidthChanged(width);
					uiEachLine[i].setIndependentResumeFlag(true);
					// New lines start suspended; locateObjects resumes those that fall inside the
					// window.
					uiEachLine[i].setSuspendImmediately();
					uiEachLine[i].setAnchor(UIAnchor.POSX.LEFT, UIAnchor.POSY.CENTER);

					// いきなり追加はできないので
					// ここでは生成済みの場合だけ
					if (objectsCreatedFlag) {
						addOptionalUIAndInstantiate(uiEachLine[i]);
					}
				}
			}
			// 作成と一緒に色付けしておかないと、入力済みのテキストの色が変わらない
			setUITextColor();
		}
		
		// 空いている行番号を返す
		// 無ければ-1
		private int searhBlankLine() {
			int line_index = -1;
			// Gives the lowest index with no data, or -1 if every line holds data.
			for (int i=0; i < uiEachLine.Length; i++) {
				if (uiEachLine[i].getHasDataFlag() == false) {
					line_index = i;
					break;
				}
			}
			return line_index;
		}

		// スクロールバーのサイズとオフセットを決定する
		private void setScrollBarSizeAndPos() {
			if (scrollableFlag && uiScrollBar != null && uiEachLine != null) {
				int h = height;
				int max_h = 0;
				// The content height adds up the first N lines, where N is the number of lines
				// with data, so lines with data are expected to come first.
				int notNullLineNum = getNotNullLineNumber();
				for (int i=0; i < notNullLineNum ; i++) {
					max_h += uiEachLine[i].getHeight();
				}
				
				// The visible height is min(height, content).
				if (h > max_h) {
					h = max_h;
				}
				
				uiScrollBar.setVisibleRange(h, max_h);

				if (max_h > 0) {
					int max_offset = max_h - h;
					if (max_offset >= 1) {
						// The fraction scrolled: with 280 px of content and a 112 px window, an
						// offset of -84 gives 84/168 = 0.5. When the content fits, the fraction is
						// 0.
						uiScrollBar.setVirticalPosFloat((-scrollOffset)/(float)max_offset);
					}
					else {
						uiScrollBar.setVirticalPosFloat(0);
					}
				}

				checkShowScrollBar();
			}
		}

		// オフセットをセットする
		// データが存在しない場合や、制限値以下に設定しても、おかしくなったりはしない
		public void setScrollOffset(int _offset) {
			// Not clamped and not relocated; the next checkOffsetAndRelocateObject clamps it.
			scrollOffset = _offset;
		}

		// 全行が存在する行数を取得する
		public int getNotNullLineNumber() {
			int line_num = 0;
			for (int i=0; i < uiEachLine.Length; i++) {
				if (uiEachLine[i].getHasDataFlag()) {
					line_num++;
				}
			}
			return line_num;
		}

		// 表示されている一番上の行の行番号取得
		// 1つも表示されていない場合は-1
		public int getViewingHeadIndex() {
			int lineIndex = -1;
			for (int i=0; i < uiEachLine.Length; i++) {
				// Finds the first line that has data and is currently resumed, that is, inside the
				// window.
				if (uiEachLine[i].getHasDataFlag() && uiEachLine[i].getSuspendFlag() == false) {
					lineIndex = i;
					break;
				}
			}
			return lineIndex;
		}

		// バッファーの数を取得する
		public int getMaxLine() {
			return uiEachLine.Length;
		}

		// 何行見える状態か取得する
		public int getViewingLineMax() {
			// Rounded down, so a partial line does not count.
			int viewLine = height/getOneLineHeight();
			return viewLine;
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
				// In auto mode, the bar hides when getVirticalLevelMax() is at most 1 and shows
				// otherwise.
				if (uiScrollBar.getVirticalLevelMax() <= 1) {
					uiScrollBar.setSuspendImmediately();
				}
				else {
					uiScrollBar.resume();
				}
				break;
			}
		}

		// 行のデータ表示用を取得する
		public UIScrollableMessageEachLineSimple getUILine(int index) {
			// There is no bounds check, and the lines must already be built.
			return uiEachLine[index];
		}

		private void checkScrollOffsetRange() {
			// Clamps to [min, 0]: with 280 px of content in a 112 px window, min is -168.
			if (scrollOffset > 0) {
				scrollOffset = 0;
			}
			
			int min = calculateMinLimit();
			
			if (scrollOffset < min) {
				scrollOffset = min;
			}
		}

		public void calculateOffsetOnChangeWindowSize(int _nowViewLine, int _oldViewLine)
		{
			// Moves the offset by the change in line count times 28; for example, going from 4 to
			// 6 lines gives +56, which is then clamped.
			int sabun = _nowViewLine - _oldViewLine;
			int oldOffset = scrollOffset;
			int shinkiOffset = oldOffset + (sabun * getOneLineHeight());
			scrollOffset = shinkiOffset;
			// 移動
			checkOffsetAndRelocateObject();
		}

		// 最終行が表示されているか
		public bool isResumeLastLine() {
			// Returns true when no line has data. Otherwise it looks at the line at index (count -
			// 1), again expecting lines with data to come first.
			int last_index = getNotNullLineNumber()-1;
			if (last_index < 0) {
				return true;
			}

			UIScrollableMessageEachLineSimple line = getUILine(last_index);
			return line.getSuspendFlag() == false;
		}

		// 制限オフセット幅を取得する
		private int calculateMinLimit() {
			int maxSumHeight = 0;
			// Stops at the first line without data, so lines after a gap are not counted.
			for (int i=0; i < uiEachLine.Length; i++) {
				if (uiEachLine[i].getHasDataFlag() == false) {
					break;
				}

				maxSumHeight += uiEachLine[i].getHeight();
			}
			
			// Content shorter than the window gives 0, which means no scrolling.
			int min = maxSumHeight - height;
			if (min < 0) {
				min = 0;
			}
			
			return (-min);
		}

		// スクロールの移動を丁度のポイントで打ち切る
		public void forceEndScroll() {
			// Jumps to the bottom, so the last line of content rests on the window's bottom edge.
			scrollOffset = calculateMinLimit();
			checkOffsetAndRelocateObject();
		}

		// テキスト行にテキストを追加する
		public void addTextAndColor(string _text, Color _color)
		{
			checkEachLineCreated();

			UIScrollableMessageEachLineSimple target_line = null;
			int line_index = searhBlankLine();	// 空き行を検索
			// When the buffer is full, the new text goes into the recycled oldest line, which has
			// moved to the last slot.
			if (line_index == -1) {
				// 行がいっぱいで空きが無いので古い行を上に持ってきてデータを更新する
				target_line = recycleOldestLine();
			}
			else {
				target_line = uiEachLine[line_index];
			}

			target_line.setTextAndColor(_text, _color);

			// 位置変更が必要
			checkOffsetAndRelocateObject();
		}

		// 一番古い行をリサイクルして歩く
		// あくまでレイアウト用なので作成されていないと意味がない
		private UIScrollableMessageEachLineSimple recycleOldestLine() {
			UIScrollableMessageEachLineSimple topLine = uiEachLine[0];
			topLine.deleteData();

			// Rotates the array: [A,B,C] becomes [B,C,A], with A cleared for reuse.
			for (int i = 1; i < uiEachLine.Length; i++) {
				uiEachLine[i-1] = uiEachLine[i];
			}
			uiEachLine[uiEachLine.Length - 1] = topLine;	// 最後の行と入れ替え

			return topLine;
		}

		// テキストの表示位置を変更する
		public void setTextAnchor(UIAnchor.POSX _anchor) {
			// The lines must already be built; this runs over the whole buffer, including empty
			// lines.
			foreach (UIScrollableMessageEachLineSimple line in uiEachLine) {
				line.setTextAnchor(_anchor);
			}
		}

		// 矢印ボタンクリック
		private void onClickScrollButton(SCROLL_BUTTON_TYPE _btnType) {
			// 1行分スクロールする
			int move = 0;
			if (_btnType == SCROLL_BUTTON_TYPE.UP) {
				// UP adds one line height, moving toward 0, the top.
				move = (1 * getOneLineHeight());
			}
			else {
				move = (-1 * getOneLineHeight());
			}
			scrollOffset += move;
			// 移動
			checkOffsetAndRelocateObject();
		}

		// ダブルクリック
		private void onDoubleClickScrollButton(SCROLL_BUTTON_TYPE _btnType) {
			// UP jumps to the top, and DOWN jumps to the bottom limit.
			if (_btnType == SCROLL_BUTTON_TYPE.UP) {
				scrollOffset = 0;
			}
			else {
				scrollOffset = calculateMinLimit();
			}
			// 移動
			checkOffsetAndRelocateObject();
		}


		// 各行のOutLineを設定する
		public void setTextOutLine(bool _enabled, Color _outLineColor) {
			// The lines must already be built, as in setTextAnchor.
			foreach (UIScrollableMessageEachLineSimple eachLine in uiEachLine) {
				UIWrapText ui_text = eachLine.getText();
				ui_text.setOutLine(_enabled);
				ui_text.setOutLineColor(_outLineColor);
			}
		}

		// 状態が変わったらオフセットの確認と再配置を行う
		public void checkOffsetAndRelocateObject()
		{
			// The clamp comes first, so the scroll bar's fraction is computed from an offset
			// inside [min, 0]; relocation comes last, using the final offset.
			checkScrollOffsetRange();
			setScrollBarSizeAndPos();
			locateObjects();
		}

		// メッセージウィンドウのタイプ
		public enum MESSAGE_WINDOW_TYPE {
			DEFAULT,
			CHAT_WINDOW,	// チャットウィンドウ風
			ON_POPUP_WINDOW,
			TRANSPARENT_BACKGROUND,
		}

		/// <summary>
		/// INNER puts the bar inside the window's right edge, and OUT puts it outside.
		/// </summary>
		public enum SCROLLBAR_OFFSET_TYPE {
			INNER,
			OUT,
		}

		public enum SCROLLBAR_TYPE {
			ALWAYS_SHOW,			// 常時表示
			AUTO_SHOW_AND_HIDE,		// 自動で表示・非表示
			ALWAYS_HIDE,			// 常時非表示
		}
		// スクロールボタンのタイプ
		public enum SCROLL_BUTTON_TYPE {
			UP,
			DOWN,
		}

	}
}
