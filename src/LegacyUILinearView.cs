/*
 * Positions child RectTransforms in a single row or column inside this view's rect, starting from
 * the top-left corner measured from the rect's center. For each child, the margin at its index is
 * added (x rightward, y downward), the child is centered by half its size, and the cursor then
 * moves past its other half. Children beyond the margins array get no margin, and with no views
 * nothing moves.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// 行列の管理
    /// </summary>
    public class LegacyUILinearView : LegacyUIView
    {
        private LegacyUILinearViewOrientation _orientation;
        private Vector2[] _margins = new Vector2[0];
        private RectTransform[] _views = new RectTransform[0];
        
        /// <summary>
        /// 再レイアウトを行う
        /// </summary>
        public void NeedLayout()
        {
            var size = GetRectTransform().sizeDelta;
            float startX = -size.x * 0.5f;
            float startY = size.y * 0.5f;
            var position = new Vector2(startX, startY);
            if (_orientation == LegacyUILinearViewOrientation.Horizontal)
            {
                // 横方向のViewの並びを行う
                for (int i = 0; i < _views.Length; ++i)
                {
                    var childView = _views[i];
                        var viewSize = childView.sizeDelta;
                        var center = viewSize * 0.5f;
                    // Each child in a row restarts at the top edge, so only x accumulates.
                    // Example: width 200, height 100, two 40x20 children with margin (10, 5) land
                    // at (-70, 35) and (-20, 35).
                    position.y = startY;
                    if (i < _margins.Length)
                    {
                        position.x += _margins[i].x;
                        position.y -= _margins[i].y;
                    }
                    position.x += center.x;
                    position.y -= center.y;
                    childView.anchoredPosition = position;
                    position.x += center.x;
                }
            }
            else if(_orientation == LegacyUILinearViewOrientation.Vertical)
            {
                // 縦方向のViewの並びを行う
                for (int i = 0; i < _views.Length; ++i)
                {
                    var childView = _views[i];
                    var viewSize = childView.sizeDelta;
                    var center = viewSize * 0.5f;
                    // Each child in a column restarts at the left edge, so only y accumulates
                    // downward.
                    position.x = startX;
                    if (i < _margins.Length)
                    {
                        position.x += _margins[i].x;
                        position.y -= _margins[i].y;
                    }
                    position.x += center.x;
                    position.y -= center.y;
                    childView.anchoredPosition = position;
                    position.y -= center.y;
                }
            }
        }
    }
}
