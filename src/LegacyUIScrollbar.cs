/*
 * Standalone scrollbar that owns a "Scrollbar" GameObject under the given parent, with a thumb
 * image inside it. The owner's RectTransform is the track. Call SetSize first, then
 * SetScrollAreaSize to size the thumb from the view/content ratio, then SetScrollPosition whenever
 * the content moves. Horizontal bars turn the thumb 270 degrees about Z but still measure the
 * track by its height.
 */
using UnityEngine;

namespace Briletro {
    /**
     * スクロールビュー用のバー
     */
    public class LegacyUIScrollbar {
        public enum ScrollDirection {
            Vertical,
            Horizontal,
        }

        private ScrollDirection _scrollDirection;
        private GameObject _gameObject = null;
        private RectTransform _rectTransform = null;
        private LegacyUIRawImage _scrollbar = null;

        private float _viewSize;
        private float _contentSize;

        public LegacyUIScrollbar(Transform parent, ScrollDirection scrollDirection,  LegacyUICreator uiCreator) {
            _scrollDirection = scrollDirection;

            _gameObject = new GameObject("Scrollbar");
            _gameObject.transform.SetParent(parent, false);
            _rectTransform = _gameObject.AddComponent<RectTransform>();

            Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

            _scrollbar = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal,  uiCreator);
            _scrollbar.SetParent(_rectTransform);
            _scrollbar.SetImage(tex);
            _scrollbar.SetUVPixel(720, 208, 8, 8);// whitePixel
            
            if (_scrollDirection == ScrollDirection.Horizontal) {
                // Z軸の回転
                _scrollbar.GetRectTransform().Rotate(0, 0, 270);
            }
        }

        /// <summary>
        /// A second call does nothing. The other methods use the GameObject and must not run after
        /// this.
        /// </summary>
        public void Destroy() {
            if (_gameObject != null) {
                GameObject.DestroyImmediate(_gameObject);
                _gameObject = null;
            }
        }

        public void SetAnchor(RectTransformAnchor anchor) {
            _rectTransform.SetAnchor(anchor);
        }

        public void SetPosition(float x, float y) {
            _rectTransform.anchoredPosition = new Vector2(x, y);
        }

        public void SetSize(float width, float height) {
            _rectTransform.sizeDelta = new Vector2(width, height);
        }

        public Vector2 GetSize() {
            return _rectTransform.sizeDelta;
        }

        /**
         * スクロール可能な領域のサイズ設定
         */ 
        public void SetScrollAreaSize(float viewSize, float contentSize) {
            // Reads the current track size, so SetSize must come first. A track of 8x200 with view
            // 300 and content 900 gives an 8x66.7 thumb.
            _viewSize = viewSize;
            _contentSize = contentSize;
            float visibleRatio = _viewSize / _contentSize;

            Vector2 sizeDelta = _rectTransform.sizeDelta;
            _scrollbar.SetSize(sizeDelta.x, sizeDelta.y * visibleRatio);
        }

        /**
         * スクロールバーのスクロール位置を決める
         * scrollPositionは0以上で指定
         */
        public void SetScrollPosition(float scrollPosition) {
            // Both branches start with the thumb centered at the track's near end (offsetPos) and
            // add travel clamped to the free track length. Vertical example: track 200, thumb 50,
            // content y 120 give travel 30, offset -75 and thumb y 45.
            if (_scrollDirection == ScrollDirection.Horizontal) {
                float offsetPos = -_rectTransform.sizeDelta.y / 2 + _scrollbar.GetSize().y / 2;
                float positionY = -( _scrollbar.GetSize().y / _rectTransform.sizeDelta.y) * scrollPosition;
                // In the horizontal case scrollPosition is the content's x, which goes negative
                // as the view scrolls right, so the negated value is the thumb's travel.
                positionY = Mathf.Clamp(positionY, 0, _rectTransform.sizeDelta.y - _scrollbar.GetSize().y);
                // With the same sizes, scroll -120 gives travel 30 and x = -75 + 30 = -45, moving
                // the thumb right from its left end.
                _scrollbar.SetPosition(offsetPos + positionY, 0);
            } else {
                float offsetPos = -_rectTransform.sizeDelta.y / 2 + _scrollbar.GetSize().y / 2;
                float positionY = (_scrollbar.GetSize().y / _rectTransform.sizeDelta.y) * scrollPosition;
                positionY = Mathf.Clamp(positionY, 0, _rectTransform.sizeDelta.y - _scrollbar.GetSize().y);
                _scrollbar.SetPosition(0, -(positionY + offsetPos));
            }
        }

        public void SetActive(bool b) {
            _gameObject.SetActive(b);
        }

        /// <summary>
        /// Replaces the constructor's thumb image with another texture region and tints it black,
        /// so call it after construction.
        /// </summary>
        public void SetImproveImage() {
            Object tex = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
            _scrollbar.SetImage(tex);
            _scrollbar.SetUVPixel(100, 225, 5, 5);
            _scrollbar.SetColor(Color.black);
        }
    }
}
