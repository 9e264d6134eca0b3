/*
 * Scroll view of buttons that adds a selection frame, two scroll arrows and a vertical scrollbar
 * on top of the base list and pad navigation. Setup order matters: the base Awake builds the
 * ScrollRect, then SetSelectFrame, CreateScrollArrows and CreateScrollbar create the images, and
 * InitList sizes the bar from the view and content sizes. Each frame, Update runs the base pad
 * control, shows or hides the arrows from the normalized scroll position, and moves the thumb to
 * follow the content offset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro {
    public class LegacyUIScrollButtons : LegacyUIScrollView {
        /// <summary>
        /// Sized to the child count in Awake. SetSelectIndex indexes it directly, so the entries
        /// must be filled before a selection is made.
        /// </summary>
        public LegacyUIButton[] buttons;

        private RawImage _selectedFrameImage;

        private LegacyUIRawImage _scrollbarBack;
        private LegacyUIRawImage _scrollbar;

        private LegacyUIRawImage[] _scrollArrow = new LegacyUIRawImage[2];


        public LegacyUIScrollButtons() {
        }

        public override void SetSelectIndex(int index) {
            base.SetSelectIndex(index);

            if (_selectedFrameImage == null) {
                return;
            }

            // Index -1 means no selection and hides the frame. Any other index copies that
            // button's anchored position and size onto the frame.
            if (index != -1) {
                LegacyUIView button = buttons[index];
                _selectedFrameImage.rectTransform.anchoredPosition = button.GetPosition();
                _selectedFrameImage.rectTransform.sizeDelta = button.GetSize();
                _selectedFrameImage.gameObject.SetActive(true);
            } else {
                _selectedFrameImage.gameObject.SetActive(false);
            }
        }

        public void SetSelectFrame(RawImage image) {
            _selectedFrameImage = image;
            RectTransformExtension.SetAnchor(image.rectTransform, RectTransformAnchor.Top);
            // Parenting the frame to the content makes it scroll together with the list. The false
            // argument keeps its local layout values.
            image.rectTransform.SetParent(_scrollRect.content, false);
        }

        public void CreateScrollArrows(Object texture, LegacyUICreator uiCreator) {
            for (int i = 0; i < _scrollArrow.Length; i++) {
                LegacyUIRawImage arrow = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal,  uiCreator);
                arrow.SetParent(transform);
                arrow.SetImage(texture);
                arrow.SetUVPixel(328, 192, 40, 16);
                arrow.SetSize(40, 16);
                arrow.SetActive(false);
                _scrollArrow[i] = arrow;
            }
            // Arrow 0 is the top arrow and arrow 1, turned 180 degrees, is the bottom one. Update
            // relies on this order.
            _scrollArrow[1].SetRotation(180);
            _scrollArrow[0].SetAnchor(RectTransformAnchor.Top);
            _scrollArrow[1].SetAnchor(RectTransformAnchor.Bottom);
            _scrollArrow[0].SetPosition(-8, 16);
            _scrollArrow[1].SetPosition(-8, -16);
        }

        public void CreateScrollbar(Object texture, LegacyUICreator uiCreator) {
            _scrollbarBack =  new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch,  uiCreator);
            _scrollbarBack.SetParent(transform);
            _scrollbarBack.SetImage(texture);
            _scrollbarBack.SetUVPixel(328, 168, 8, 24);
            _scrollbarBack.SetNinePatchBorder(0, 8, 0, 8);
            _scrollbarBack.SetActive(false);

            _scrollbar =  new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch,  uiCreator);
            _scrollbar.SetParent(transform);
            _scrollbar.SetImage(texture);
            _scrollbar.SetUVPixel(336, 168, 8, 24);
            _scrollbar.SetNinePatchBorder(0, 8, 0, 8);
            _scrollbar.SetActive(false);
        }

        /// <summary>
        /// Needs CreateScrollArrows and CreateScrollbar to have run, and the content size to be set
        /// first, because it reads those sizes and toggles those images.
        /// </summary>
        public void InitList() {
            // リストの長さが、枠を超えていなければ、スクロールさせない
            if (GetSize().y >= GetContentSize().y) {
                _scrollArrow[0].SetActive(false);
                _scrollArrow[1].SetActive(false);
                _scrollbarBack.SetActive(false);
                _scrollbar.SetActive(false);
            } else {
                _scrollbarBack.SetActive(true);
                _scrollbar.SetActive(true);

                //スクロールバーの割合計算

                float viewsize = GetSize().y;

                float contentsize = GetContentSize().y;

                // Thumb height is the view height times view/content. For example, a 300-high view
                // over 600 of content gets a 150-high thumb.
                float visibleRatio = viewsize / contentsize;

                Vector2 viewAreaSize = GetSize();

                // スクロール枠の左下を原点とした座標に変換して位置決定
                var x = (viewAreaSize.x * 0.5f) + 19;

                //スクロールバーバックの大きさ、位置
                _scrollbarBack.SetSize(8, viewAreaSize.y);

                //スクロールバーの大きさ、位置
                _scrollbar.SetSize(8, viewAreaSize.y * visibleRatio);

                // Both images use x = half the view width + 19, so a 400-wide view gives 219. The
                // back stays centered at y 0, and SetScrollPosition later moves the thumb's y.
                _scrollbarBack.SetPosition(x, 0);

                _scrollbar.SetPosition(x, 0);
            }
        }

        /// <summary>
        /// Maps the content's vertical offset to the thumb's y inside the back. Scaling by
        /// thumb/back, which equals view/content, makes the full content travel cover exactly the
        /// free track. With back 300 and thumb 150, offset 0 gives y 75, so the thumb's top is
        /// flush with the back's top. Offset 300 gives y -75, flush with the bottom.
        /// </summary>
        public void SetScrollPosition(float scrollPosition) {
            RectTransform backRect = _scrollbarBack.GetRectTransform();
            float offsetHeight = -backRect.sizeDelta.y / 2 + _scrollbar.GetSize().y / 2;
            float positionY = (_scrollbar.GetSize().y / backRect.sizeDelta.y) * scrollPosition;

            positionY = Mathf.Clamp(positionY, 0, backRect.sizeDelta.y - _scrollbar.GetSize().y);
            _scrollbar.SetPosition(_scrollbarBack.GetPosition().x, -(positionY + offsetHeight));
        }

        protected override void Awake() {
            base.Awake();
            buttons = new LegacyUIButton[transform.childCount];
        }

        protected override void Update() {
            base.Update();

            // Normalized y is 1 at the top and 0 at the bottom, so the up arrow hides at the top
            // and the down arrow hides at the bottom. CreateScrollArrows must fill the arrow slots
            // before the first Update.
            if (GetContentSize().y > GetSize().y) {
                // スクロールしてれば、上下矢印ON 全部見えていれば、矢印OFF
                if (GetScrollPosition().y >= 1.0f) {
                    _scrollArrow[0].SetActive(false);
                } else {
                    _scrollArrow[0].SetActive(true);
                }

                if (GetScrollPosition().y <= 0.0f) {
                    _scrollArrow[1].SetActive(false);
                } else {
                    _scrollArrow[1].SetActive(true);
                }

                // Passes the raw content offset rather than the normalized position, because
                // SetScrollPosition scales it by the thumb/back ratio itself.
                SetScrollPosition(GetContentRectTransform().anchoredPosition.y);
            } else {
                _scrollArrow[0].SetActive(false);
                _scrollArrow[1].SetActive(false);
            }
        }
    }
}
