/*
 * Wraps a Unity ScrollRect as a scroll view that owns a list of view items and keeps a
 * BoxCollider2D the same size as its RectTransform. Awake caches the components that every other
 * method reads, so it has to run before any of them. A pointer press records where the scroll
 * content sits. Drags compare how far the content has moved against a small threshold. On release
 * the listener hears about the press only if that threshold was never passed, so a scroll is not
 * reported as a tap.
 */
namespace Briletro
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

	public class LegacyUIHVScrollView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{

        public enum ScrollDirection
        {
            Fix,
            Vertical,
            Horizontal,
            Free
        }

        /// <summary>
        /// DragThresholdSqr (5 squared, 25) lets OnDrag compare sqrMagnitude directly, without
        /// taking a square root.
        /// </summary>
        private struct configure
        {
			public const float DragThreshold = 5f;
			public const float DragThresholdSqr = DragThreshold * DragThreshold;
        };

        //////////////////////////////////////////////////////////////

        private LegacyUITableViewListener _tableViewListener;
        private RectTransform _rectTransform;
        private ScrollRect _scrollRect;
        private readonly List<LegacyUIRoomingViewItem> _items = new List<LegacyUIRoomingViewItem>();
        private BoxCollider2D _collider;
        private ScrollDirection _scrollDirection;

        public RectTransform RectTransform { get { return _rectTransform; } }
        public ScrollDirection ScrollDirc { get { return _scrollDirection; } }
        //////////////////////////////////////////////////////////////

        public void SetTableViewListener(LegacyUITableViewListener listener)
        {
            _tableViewListener = listener;
        }

        /// <summary>
        /// Expects RectTransform, ScrollRect and BoxCollider2D on this GameObject. The collider is
        /// switched on, and Free enables scrolling on both axes.
        /// </summary>
        public void Awake()
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
            _scrollRect = gameObject.GetComponent<ScrollRect>();
            _collider = gameObject.GetComponent<BoxCollider2D>();
            _collider.enabled = true;

			SetScrollDirection(ScrollDirection.Free);
        }

        /// <summary>
        /// Item GameObjects are removed first, then this object goes with DestroyImmediate, at once
        /// rather than at frame end.
        /// </summary>
        public void Destroy()
        {
            ClearItems();
            Object.DestroyImmediate(gameObject);
        }

        public RectTransform GetContentRectTransform()
        {
            return _scrollRect.content;
        }

        /// <summary>
        /// Destroys each item's GameObject immediately, then empties the list so no destroyed
        /// references stay in it.
        /// </summary>
        public void ClearItems()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                Object.DestroyImmediate(_items[i].gameObject);
            }
            _items.Clear();
        }

        public void AddItem(LegacyUIRoomingViewItem item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Returns the live list itself, so callers see and change the same items that ClearItems
        /// later destroys.
        /// </summary>
        public List<LegacyUIRoomingViewItem> GetItems()
        {
            return _items;
        }

        /// <summary>
        /// Fix turns both ScrollRect axes off, Free turns both on, and Vertical or Horizontal turns
        /// on only its own axis.
        /// </summary>
        public void SetScrollDirection(ScrollDirection scrollDirection)
        {
            _scrollDirection = scrollDirection;
            _scrollRect.vertical = _scrollDirection == ScrollDirection.Free || _scrollDirection == ScrollDirection.Vertical;
            _scrollRect.horizontal = _scrollDirection == ScrollDirection.Free || _scrollDirection == ScrollDirection.Horizontal;
        }

        public void SetScrollSize(float width, float height)
        {
            _scrollRect.content.sizeDelta = new Vector2(width, height);
        }

        public Vector2 GetScrollSize()
        {
            return _scrollRect.content.sizeDelta;
        }

        /// <summary>
        /// The collider gets the same size so the hit area follows the visible rectangle.
        /// </summary>
        public void SetSize(float _width, float _height)
        {
            _rectTransform.sizeDelta = new Vector2(_width, _height);
            _collider.size = new Vector2(_width, _height);
        }

        public Vector2 GetSize()
        {
            return _rectTransform.sizeDelta;
        }

        public void SetPosition(float x, float y)
        {
            _rectTransform.anchoredPosition = new Vector2(x, y);
        }

        public Vector2 GetPosition()
        {
            return _rectTransform.anchoredPosition;
        }

        //////////////////////////////////////////////////////////////

		//Refer to Unity:ScrollRect.
		private bool isDragging;
		private Vector2 downScrollPosition;

		/// <summary>
		/// The listener is called with view index -1. The drag flag is reset and the content
		/// position stored so the next OnDrag measures from this press.
		/// </summary>
		public void OnPointerDown(PointerEventData e)
		{
			if (_tableViewListener != null)
			{
				_tableViewListener.OnPointerDown(e, -1);
			}
			downScrollPosition = _scrollRect.content.anchoredPosition;
			isDragging = false;
		}

		/// <summary>
		/// A press that became a drag is swallowed, so scrolling never reaches the listener as a
		/// release.
		/// </summary>
		public void OnPointerUp(PointerEventData e)
		{
			if (isDragging)
			{
				return;
			}
            if (_tableViewListener != null)
            {
                _tableViewListener.OnPointerUp(e, -1);
            }
        }

		/// <summary>
		/// Movement is measured on the content's anchored position, not on the pointer. Once
		/// isDragging turns true it stays true until the next OnPointerDown. On a locked axis the
		/// cross component is zeroed first. Example: a delta of (3, 4) gives 25, which is not above
		/// 25, so it is still a tap; (3, 5) gives 34 and becomes a drag.
		/// </summary>
		public void OnDrag(PointerEventData e)
		{
			if (isDragging)
			{
				return;
			}
			Vector2 delta = downScrollPosition - _scrollRect.content.anchoredPosition;
			if (_scrollDirection == ScrollDirection.Vertical)
			{
				delta.x = 0f;
			}
			if (_scrollDirection == ScrollDirection.Horizontal)
			{
				delta.y = 0f;
			}
			isDragging = delta.sqrMagnitude > configure.DragThresholdSqr;
		}

        public Vector2 GetScrollPosition()
        {
            return GetContentRectTransform().anchoredPosition;
        }

        public void SetScrollPosition(Vector2 position)
        {
            GetContentRectTransform().anchoredPosition = position;
        }

        /// <summary>
        /// Only the collider is toggled; the ScrollRect component stays enabled.
        /// </summary>
        public void SetEnableControl(bool b)
        {
            _collider.enabled = b;
        }

        public void SetMovementType(ScrollRect.MovementType type)
        {
            _scrollRect.movementType = type;
        }

    }
}
