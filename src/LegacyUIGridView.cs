/*
 * Lays out a list of child controls in a grid, filling rows left to right from the top-left
 * corner. Each frame it moves a selection index across that grid from key input. NeedLayout must
 * be called after views, column count, padding or margins change, because none of the setters
 * re-layout. Control reads key actions through KeyConfig, wraps the cursor at the grid edges, and
 * skips cells whose view is inactive or disabled. It reports a change through padMove before
 * storing the new index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
    /// グリッド形式でビューを配置するビュークラス
    /// </summary>
	public class LegacyUIGridView : LegacyUIView
	{
		/// <summary>
        /// 操作させる時のコールバック
        /// </summary>
        public PadMoveCallback padMove;

        /// <summary>
        /// マージン
        /// </summary>
		private Vector2 _margin;		

		/// <summary>
        /// パディング
        /// </summary>
		private Rect _padding = new Rect(0f, 0f, 0f, 0f);

		/// <summary>
        /// カラム数
        /// </summary>
		private int _column = 1;

		/// <summary>
        /// ビューリスト
        /// </summary>
		private List<LegacyUIControl> _views = new List<LegacyUIControl>();

        /// <summary>
        /// 選択位置
        /// </summary>
        private int _selectIndex = -1;

		/// <summary>
        /// パディングを設定
        /// </summary>
		public void SetPadding(int left, int right, int top, int bottom)
		{
			// The Rect holds four numbers: x is left, width is right, y is top and height is
			// bottom; layout uses only left and top.
			this._padding.x = left;
			this._padding.width = right;
			this._padding.y = top;
			this._padding.height = bottom;
		}

		/// <summary>
        /// パディングを取得
        /// </summary>
		public Rect GetPadding()
		{
			return this._padding;
		}

		/// <summary>
        /// カラムを設定
        /// </summary>
		public void SetColumn(int column)
		{
			// Used as a divisor in NeedLayout and Control, so it is expected to be at least 1.
			this._column = column;
		}

		/// <summary>
        /// カラムを取得
        /// </summary>
		public int GetColumn()
		{
			return this._column;
		}

		/// <summary>
        /// マージンを設定
        /// </summary>
		public void SetMargin(float x, float y)
		{
            this._margin.x = x;
            this._margin.y = y;
		}

		/// <summary>
        /// マージンを取得
        /// </summary>
		public Vector2 GetMargin()
		{
			return this._margin;
		}

        /// <summary>
        /// ビューを追加
        /// </summary>
        public void AddView(LegacyUIControl view)
        {
            // The order of adding is the grid order: index i sits at column i % column and row i /
            // column.
            this._views.Add(view);
        }

        /// <summary>
        /// 選択位置を設定
        /// </summary>
        public virtual void SetSelectIndex(int index)
        {
            // Stores the index without checking it against the view count; -1 means nothing is
            // selected, and Control then picks the first usable view.
            this._selectIndex = index;
        }

        /// <summary>
        /// 選択位置を取得
        /// </summary>
        public int GetSelectIndex()
        {
            return this._selectIndex;
        }

        /// <summary>
        /// 再配置
        /// </summary>
		public void NeedLayout()
		{
			// Positions are offsets from the parent's centre; e.g. a 400x300 parent starts at
			// (-200, 150), and with left padding 10 and top padding 20 the first cell's top-left
			// corner is (-190, 130).
			var parentSizeDelta = GetRectTransform().sizeDelta;
			float x = -parentSizeDelta.x * 0.5f;
			float y = parentSizeDelta.y * 0.5f;

			// 最初の位置を計算
			var basePos = new Vector2(x + this._padding.x, y - this._padding.y);
			var pos = basePos;

			float maxHeight = 0f;
			// 表示位置を追加
			for (int i = 0; i < this._views.Count; ++i)
			{
				// Every entry must be a LegacyUIView, because its RectTransform is needed.
				var view = this._views[i] as LegacyUIView;
				var rect = view.GetRectTransform();

				// 左上を指定する必要があるため、アンカー位置を考慮する
                var sizeDelta = rect.sizeDelta;
				var centerPos = sizeDelta * (0.5f);

				// The anchored position is the view's centre, so half its size is added right and
				// down; e.g. a 100x50 view at (-190, 130) is placed at (-140, 105), after which
				// pos returns to the row's top edge at x -90.
				pos.x += centerPos.x;
				pos.y -= centerPos.y;

				rect.anchoredPosition = pos;

				pos.x += centerPos.x;
				pos.y += centerPos.y;

				// The tallest view in the current row decides how far the next row drops.
				if (maxHeight < sizeDelta.y)
				{
					maxHeight = sizeDelta.y;
				}

				// The last column of each row wraps; e.g. with 3 columns, indices 2, 5 and 8 end
				// their rows.
				if (i % this._column == this._column - 1)
				{
					pos.x = x + this._padding.x;    // 端に戻る
					pos.y -= maxHeight + this._margin.y;   // 一行分下げる
					maxHeight = 0f;
				}
				else
				{
					// margin.x separates neighbours in a row; margin.y separates rows.
					pos.x += this._margin.x; // 右に移動
				}
			}
		}

		/// <summary>
        /// 更新
        /// </summary>
		private void Update()
		{
			Control();
		}
		

		/// <summary>
        /// 操作による選択処理を行う
        /// </summary>
        private void Control()
        {
			if (!IsUserInteractionEnabled())
			{
				return;
			}

            var column = GetColumn();
            var now = GetSelectIndex();
            var add = 0;
            var sub = 0;
            // Holding MenuDecide acts as a mode switch: with more than one column the cursor moves
            // only while it is held, and with one column holding it blocks movement.
            var isDecideHold = KeyConfig.ActionHold(KeyActionType.MenuDecide);

            //キーアクションでカーソル移動
            if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementUp))
            {
                // Up and down change the row; left and right change the column. Up wins over down,
                // and left over right, when both are pressed.
                sub = -1;
            }
            else if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementDown))
            {
                sub = 1;
            }

            if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft))
            {
                add = -1;
            }
            else if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight))
            {
                add = 1;
            }

            if (column <= 1)
            {
                if (isDecideHold)
                {
                    return;
                }
                // 横1列だけのスクロールバーとレイアウトで、カーソルを左右キーで動かさない仕様になっている場合
                add = 0;
            }
            else if (!isDecideHold)
            {
                return;
            }

            if (sub == 0 && add == 0)
            {
                return;
            }

			// E.g. 7 views in 3 columns, selection 6, right pressed: cells 7 and 8 are empty and
			// skipped, then the column wraps to 0 and index 6 is found again, so the selection
			// does not change.
			if (now != -1)
			{
				// The row count rounds up so a last partial row is included; with 7 views in 3
				// columns there are 3 rows.
				var row = (this._views.Count + column - 1) / column;
				var i = now;

				// Moves wrap at the edges and repeat at most once per grid cell, skipping empty cells
				// and inactive or disabled views; if none qualifies the selection stays put.
				for (int count = 0; count < row * column; ++count)
				{
                    // Column and row are moved separately, so a diagonal press changes both in one
                    // step.
                    var tmpAdd = i % column + add;
                    var tmpSub = i / column + sub;

                    if (tmpAdd < 0)
                    {
                        tmpAdd = column - 1;
                    }
                    else if(tmpAdd >= column)
                    {
                        tmpAdd = 0;
                    }

                    if (tmpSub < 0)
                    {
                        tmpSub = row - 1;
                    }
                    else if (tmpSub >= row)
                    {
                        tmpSub = 0;
                    }

                    i = tmpAdd + tmpSub * column;

					if (i < this._views.Count && this._views[i].IsActive() && this._views[i].IsEnabled())
					{
						now = i;
						break;
					}
				}
			}
			else
			{
				// With nothing selected, any accepted direction key picks the first active,
				// enabled view and does not move on from it.
				for (int i = 0; i < this._views.Count; ++i)
				{
					if (this._views[i].IsActive() && this._views[i].IsEnabled())
					{
						now = i;
						break;
					}
				}
			}

			// padMove runs before the index is stored, so inside the callback GetSelectIndex still
			// returns the previous value.
			if (now != this._selectIndex)
			{
                if (this.padMove != null)
                {
                    this.padMove(now);
                }
				SetSelectIndex(now);
			}
		}

		#region Callback Delegate

		/// <summary>
		/// 操作で選択位置が変わった時に発生するコールバック
		/// </summary>
		public delegate void PadMoveCallback(int index);

		#endregion
	}
}
