/*
 * Scrollable list of controls laid out in a grid, with touch selection and key-action cursor
 * navigation. Awake builds a masked ScrollRect with a content child and a LegacyUIButton whose
 * down, drag and up callbacks drive touch handling, so every method that touches _scrollRect needs
 * Awake to have run. Callers add views with AddView, place them with NeedLayout, and size the
 * content with SetScrollViewSize, which also fixes the row count used by navigation. Each Update
 * runs Control, which moves _selectIndex through the grid and reports changes through padMove and
 * the virtual SetSelectIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Briletro {
    public class LegacyUIScrollView : LegacyUIView {
        private const float DragThreshold = 5.0f;

        public delegate void PointerUpInsideCallback(LegacyUIView sender, PointerEventData e);
        public delegate void PadMoveCallback(int index);

        public enum ScrollDirection {
            Vertical,
            Horizontal,
        }

        public PointerUpInsideCallback pointerUpInside = null;
        public PadMoveCallback padMove = null;

        private ScrollDirection _scrollDirection;

        /// <summary>
        /// Holds left in x, right in width, top in y and bottom in height. NeedLayout reads only
        /// left and top.
        /// </summary>
        private Rect _padding = new Rect(0, 0, 0, 0);

        private int _column = 1;
        private Vector2 _margin;

        protected ScrollRect _scrollRect = null;
        private BoxCollider2D _collider = null;
        private LegacyUIButton _dragArea = null;

        /// <summary>
        /// isDragging and downScrollPosition last from one press to its release. selectIndex is the
        /// view that was pressed and is kept separate from _selectIndex, the cursor selection.
        /// </summary>
        private bool isDragging = false;
        private Vector2 downScrollPosition = new Vector2();
        private int selectIndex;

        private List<LegacyUIControl> _views = new List<LegacyUIControl>();
        private int _selectIndex = -1;
        /// <summary>
        /// False until the first OnEnable, so only later re-enables reset the scroll position.
        /// </summary>
        private bool _first = false;

        /// <summary>
        /// Set only by SetScrollViewSize when views exist. Control wraps rows against it.
        /// </summary>
        private int _row = 1; // used for PAD calc

        public LegacyUIScrollView() {
        }

        public void SetPadding(int left, int right, int top, int bottom) {
            _padding.x = left;
            _padding.width = right;
            _padding.y = top;
            _padding.height = bottom;
        }

        public Rect GetPadding() {
            return _padding;
        }

        public void SetColumn(int column) {
            _column = column;
        }

        public int GetColumn() {
            return _column;
        }

        public void SetMargin(float x, float y) {
            _margin.x = x;
            _margin.y = y;
        }

        public Vector2 GetMargin() {
            return _margin;
        }

        public void AddView(LegacyUIControl item) {
            RectTransform rect = item.GetRectTransform();
            rect.SetParent(_scrollRect.content.transform, false);
            rect.SetAnchor(RectTransformAnchor.Top);
            _views.Add(item);
        }

        public virtual void SetSelectIndex(int index) {
            _selectIndex = index;
        }

        public int GetSelectIndex() {
            return _selectIndex;
        }

        /**
        * スクロール方向の設定
        * Configure scroll direction
        */
        public void SetScrollDirection(ScrollDirection scrollDirection) {
            // Stretches the content across the axis that does not scroll. SetScrollViewSize
            // re-anchors the content to Top, so calling SetScrollViewSize afterwards replaces this
            // anchor.
            _scrollDirection = scrollDirection;
            if (_scrollDirection == ScrollDirection.Vertical) {
                _scrollRect.vertical = true;
                _scrollRect.horizontal = false;
                (_scrollRect.content.transform as RectTransform).SetAnchor(RectTransformAnchor.StretchHeight);
            } else {
                _scrollRect.vertical = false;
                _scrollRect.horizontal = true;
                (_scrollRect.content.transform as RectTransform).SetAnchor(RectTransformAnchor.StretchWidth);
            }
        }

        /// <summary>
        /// Flows views left to right from the padded top-left corner, placing each at its center.
        /// It wraps after every _column items, moving down by the tallest item in the row plus
        /// margin.y. Example: width 400, left and top padding 10, two columns, 100x50 items and
        /// margin 8 put item 0 at (-140,-35), item 1 at (-32,-35) and item 2 at (-140,-93).
        /// </summary>
        public void NeedLayout() {
            // レイアウトの更新

            Vector2 size = GetRectTransform().sizeDelta;
            float originX = -size.x * 0.5f;
            float originY = 0; // top is zero

            Vector2 drawPos = new Vector2(originX + _padding.x, originY - _padding.y);

            float maxHeight = 0;
            for (int i = 0; i < _views.Count; ++i) {
                LegacyUIView view = _views[i].GetComponent<LegacyUIView>();
                RectTransform rect = view.GetRectTransform();
                var rectSize = rect.sizeDelta;
                Vector2 halfSize = rectSize * 0.5f;

                drawPos.x += halfSize.x;
                drawPos.y -= halfSize.y;
                rect.anchoredPosition = drawPos;

                drawPos.x += halfSize.x;
                drawPos.y += halfSize.y;

                if (maxHeight < rectSize.y) {
                    maxHeight = rectSize.y;
                }

                // This test marks the last item of a row, so _column must be at least 1.
                if (i % _column == _column - 1) {
                    drawPos.x = originX + _padding.x;
                    drawPos.y -= maxHeight + _margin.y;
                    maxHeight = 0;
                } else {
                    drawPos.x += _margin.x;
                }
            }
        }

        public void SetContentSize(Vector2 size) {
            _scrollRect.content.sizeDelta = size;
        }

        public Vector2 GetContentSize() {
            return _scrollRect.content.sizeDelta;
        }

        public Vector2 GetScrollPosition() {
            return _scrollRect.normalizedPosition;
        }

        public RectTransform GetContentRectTransform() {
            return _scrollRect.content;
        }

        /// <summary>
        /// The content size assumes every view is as big as the first one. Rows round up, so 5
        /// views in 2 columns make 3 rows, and 100x50 items with margin 8 give a 208x166 content.
        /// The top-center pivot keeps the content's top edge in place when its height changes.
        /// </summary>
        public void SetScrollViewSize(Vector2 size) {
            RectTransform rect = _scrollRect.transform as RectTransform;
            rect.sizeDelta = size;
            _collider.size = size;

            (_scrollRect.content.transform as RectTransform).SetAnchor(RectTransformAnchor.Top);
            float contentWidth = 0;
            float contentHeight = 0;
            // With no views the content collapses to zero size and _row keeps its previous value.
            if (_views.Count > 0) {
                RectTransform row = _views[0].GetRectTransform();
                _row = _views.Count / _column + (_views.Count % _column > 0 ? 1 : 0);
                contentWidth = _column * row.sizeDelta.x + (_column - 1) * _margin.x;
                contentHeight = _row * row.sizeDelta.y + (_row - 1) * _margin.y;
            }
            _scrollRect.content.sizeDelta = new Vector2(contentWidth, contentHeight);
            _scrollRect.content.pivot = new Vector2(0.5f, 1);
        }

        public void OnPointerDown(LegacyUIView sender, PointerEventData e) {
            // Records the content offset at press time, which OnDrag uses to tell a drag from a
            // tap. It then picks the first view under the press point, or -1 if there is none.
            downScrollPosition = _scrollRect.content.anchoredPosition;
            isDragging = false;

            selectIndex = -1;
            for (int i = 0; i < _views.Count; i++) {
                RectTransform rt = _views[i].GetRectTransform();
                if (rt.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
                    selectIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Marks a drag once the content has moved more than DragThreshold along the scroll axis
        /// since the press. It measures content movement, not pointer movement, and the flag stays
        /// set until the next press.
        /// </summary>
        public void OnDrag(LegacyUIView sender, PointerEventData e) {
            if (!isDragging) {
                float delta;

                if (_scrollDirection == ScrollDirection.Horizontal) {
                    delta = Mathf.Abs(downScrollPosition.x - _scrollRect.content.anchoredPosition.x);
                } else {
                    delta = Mathf.Abs(downScrollPosition.y - _scrollRect.content.anchoredPosition.y);
                }

                if (delta > DragThreshold) {
                    isDragging = true;
                }
            }
        }

        /// <summary>
        /// Fires pointerUpInside only for a tap: no drag, a valid pressed index, and a release
        /// still inside that same view.
        /// </summary>
        void OnClickContent(LegacyUIView sender, PointerEventData e) {
            if (isDragging) {
                return;
            }

            if (pointerUpInside != null && _views.Count > selectIndex && selectIndex >= 0) {
                RectTransform rt = _views[selectIndex].GetRectTransform();
                LegacyUIView view = rt.GetComponent<LegacyUIView>();
                if (rt.RectangleContainsScreenPoint(e.position, e.pressEventCamera)) {
                    pointerUpInside(view, e);
                }
            }
        }

        protected virtual void Awake() {
            GameObject scrollViewRoot = new GameObject();
            scrollViewRoot.layer = 5;
            scrollViewRoot.AddComponent<RectTransform>();
            // RectMask2D clips the content to the view's rect. The BoxCollider2D is resized along
            // with the view in SetScrollViewSize.
            scrollViewRoot.AddComponent<RectMask2D>();
            _collider = scrollViewRoot.AddComponent<BoxCollider2D>();
            scrollViewRoot.transform.SetParent(transform, false);

            GameObject scrollContent = new GameObject("Content");
            scrollContent.AddComponent<RectTransform>();
            scrollContent.transform.SetParent(scrollViewRoot.transform, false);

            _scrollRect = scrollViewRoot.AddComponent<ScrollRect>();
            _scrollRect.content = scrollContent.transform as RectTransform;

            _dragArea = scrollViewRoot.AddComponent<LegacyUIButton>();
            _dragArea.pointerDown = OnPointerDown;
            _dragArea.pointerDragInside = OnDrag;
            _dragArea.pointerUpInside = OnClickContent;
        }

        protected void OnEnable() {
            if (!_first) {
                _first = true;
            } else {
                // normalizedPosition (0,1) is the left/top end, so every re-enable after the first
                // starts at the top of the list.
                _scrollRect.normalizedPosition = new Vector2(0, 1);
            }
        }

        protected virtual void Update() {
            Control();
        }

        /// <summary>
        /// Takes one cursor step per frame from the key actions. Up wins over down and left wins
        /// over right when both are pressed.
        /// </summary>
        void Control() {
            if (!IsUserInteractionEnabled()) {
                return;
            }
            int column = GetColumn();
            int selectIndex = GetSelectIndex();
            int vertical = 0, horizontal = 0;

            bool isAlways = KeyConfig.ActionHold(KeyActionType.MenuDecide);

            if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementUp)) {
                --vertical;
            } else if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementDown)) {
                ++vertical;
            }

            if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementLeft)) {
                --horizontal;
            } else if (KeyConfig.ActionDown(KeyActionType.MenuCursorMovementRight)) {
                ++horizontal;
            }

            // Single-column lists move only while MenuDecide is not held and ignore left and
            // right. Multi-column lists move only while MenuDecide is held.
            if (column <= 1) {
                if (isAlways) {
                    return;
                } else {
                    horizontal = 0;
                }
            } else {
                if (!isAlways) {
                    return;
                }
            }

            if (vertical == 0 && horizontal == 0) {
                return;
            }

            // Steps from the current cell with wraparound on both axes, repeating the same step up
            // to _row times until it lands on an existing, active and enabled view. Example: 2
            // columns, 5 views, index 1, pressing down tries 3 first. If 3 is disabled, the next
            // step reaches 5, which is past the list, and the wrap then returns to 1, so the
            // selection does not change.
            if (selectIndex != -1) {
                int n = selectIndex;
                for (int i = 0; i < _row; ++i) {
                    int x = n % column + horizontal;
                    int y = n / column + vertical;
                    if (x < 0) {
                        x = column - 1;
                    } else if (x >= column) {
                        x = 0;
                    }

                    if (y < 0) {
                        y = _row - 1;
                    } else if (y >= _row) {
                        y = 0;
                    }

                    n = x + y * column;
                    if (n < _views.Count && _views[n].IsActive() && _views[n].IsEnabled()) {
                        selectIndex = n;
                        break;
                    }

                }
            } else {
                // With no selection, any direction picks the first active, enabled view.
                for (int i = 0; i < _views.Count; ++i) {
                    if (_views[i].IsActive() && _views[i].IsEnabled()) {
                        selectIndex = i;
                        break;
                    }
                }
            }

            if (selectIndex != _selectIndex) {
                // padMove runs before SetSelectIndex, so during the callback GetSelectIndex still
                // returns the old index.
                if (padMove != null) {
                    padMove(selectIndex);
                }
                SetSelectIndex(selectIndex);
            }
        }
    }
}
