/*
 * Shop banner block made of a banner carousel, a gem icon and a gem count text, all under one
 * parent and moved together through SetPositionInternal. A pointer-up on a carousel item records
 * its category and view id and raises a pushed flag that Update clears, so callers poll
 * GetPushedFlag between those calls. StartOpenAnimation slides the group in from 400 units to the
 * left over one second. Two enable settings combine to dim or restore the group's colors.
 */
using UnityEngine;

namespace Briletro {
    public class LegacyUIShopBanner {
        private enum AnimStateId {
            None,
            Open,
            Close,
        }

        private const float OpenAnimDuration = 1.0f;
        private const float CloseAnimDuration = 0.15f;

        /// <summary>
        /// Base color of the gem text. The disabled color is this value multiplied by
        /// UIGlobal.DISABLED_COLOR.
        /// </summary>
        private Color _shopGemTextColor = new Color32(0xD9, 0xD9, 0xD9, 0xFF);

        private AnimStateId _animState = AnimStateId.None;
        private float _currentTime = 0.0f;
        private Vector2 _animOffset = new Vector2();
        /// <summary>
        /// Resting position in a y-down space. SetPositionInternal negates y when applying it.
        /// </summary>
        private Vector2 _rootPosition = new Vector2();
        private LegacyUIShopBannerCarousel _uiShopButton = null;
        private LegacyUIRawImage _uiShopGemImage = null;
        private CustomText _uiShopGemText = null;

        private bool _pushed = false;

        private ShopBannerCategory _selectedBannerCategory;
        private int _selectedViewId = 0;
        private bool _enableControl = true;

        public LegacyUIShopBanner(RectTransform parent, LegacyUICreator uiCreator, SaveData saveData) {
            Object tex = UIResource.getResource(UIPreset.GetCommonTexture());

            _uiShopButton = new LegacyUIShopBannerCarousel(saveData);
            _uiShopButton.CreateObjects(parent, uiCreator);
            _uiShopButton.pointerUpCallBack = OnPointerUpBanner;

            _uiShopGemImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal,uiCreator);
            _uiShopGemImage.SetParent(parent);
            _uiShopGemImage.SetAnchor(RectTransformAnchor.CenterRight);
            _uiShopGemImage.SetImage(tex);
            _uiShopGemImage.SetUVPixel(928, 472, 32,32);
            _uiShopGemImage.SetSize(32,32);

            _uiShopGemText = uiCreator.CreateText();
            _uiShopGemText.transform.SetParent(parent, false);
            _uiShopGemText.rectTransform.SetAnchor(RectTransformAnchor.CenterRight);
            _uiShopGemText.alignment = TextAnchor.LowerRight;
            _uiShopGemText.color = _shopGemTextColor;
            _uiShopGemText.SetFontSize(22);
        }

        public void Destroy() {
            if (_uiShopGemText != null) {
                GameObject.DestroyImmediate(_uiShopGemText.gameObject);
                _uiShopGemText = null;
            }

            if (_uiShopGemImage != null) {
                _uiShopGemImage.Destroy();
                _uiShopGemImage = null;
            }

            if (_uiShopButton != null) {
                _uiShopButton.Destroy();
                _uiShopButton = null;
            }
        }

        /// <summary>
        /// The carousel updates first and then _pushed is reset, so GetPushedFlag sees a push only
        /// from the callback until the next Update.
        /// </summary>
        public void Update() {
            _uiShopButton.Update();
            _pushed = false;
            UpdateAnimation();
        }

        public bool GetPushedFlag() {
            return _pushed;
        }

        public void SetGemCount(int count) {
            _uiShopGemText.text = count.ToString();
        }

        public ShopBannerCategory GetSelectedBannerCategory() {
            return _selectedBannerCategory;
        }

        public int GetSelectedViewId() {
            return _selectedViewId;
        }

        public void UpdateBannerList(MasterShopBannerData masterShopBannerData, long targetTime) {
            _uiShopButton.UpdateItemList(masterShopBannerData, targetTime);
        }

        public void SetActive(bool b) {
            // Turning on from hidden rewinds the carousel to item 0. Turning off drops any pending
            // push.
            if (b) {
                if (!IsActive()) {
                    _uiShopButton.MoveByIndex(0);
                }
            } else {
                _pushed = false;
            }
            _uiShopButton.SetActive(b);
            _uiShopGemImage.SetActive(b);
            _uiShopGemText.SetActive(b);
        }

        public bool IsActive() {
            return _uiShopButton.IsActive();
        }

        public RectTransform GetRectTransform() {
            return _uiShopButton.GetRectTransform();
        }

        public void SetPosition(float x, float y) {
            _rootPosition = new Vector2(x, y);
            SetPositionInternal(_rootPosition);
        }

        public Vector2 GetSize() {
            return _uiShopButton.GetSize();
        }

        /// <summary>
        /// Stores the banner's own setting, which TotalizedEnableStatedChanged combines with an
        /// outside state.
        /// </summary>
        public void SetEnableControl(bool b) {
            _enableControl = b;
            _uiShopButton.SetEnableControl(b);
            SetEnableControlColorInternal(b);
        }

        public void TotalizedEnableStatedChanged(bool enable) {
            // Enabled only when both the outside state and _enableControl are true. For example,
            // after SetEnableControl(false), passing true keeps the banner dimmed. _enableControl
            // itself is not changed.
            if (enable) {
                enable = _enableControl;            
            }

            _uiShopButton.SetEnableControl(enable);
            SetEnableControlColorInternal(enable);
        }

        public void StartOpenAnimation() {
            _animOffset = new Vector2(-400, 0);
            _animState = AnimStateId.Open;
            _currentTime = 0.0f;
            // Draws the start position before showing the group, so the first visible frame is
            // already offset. SetPosition must run before this, because the slide ends at
            // _rootPosition.
            UpdateOpenAnimation(0.0f);
            SetActive(true);
        }

        public void StartCloseAnimation() {
            SetActive(false);
        }

        void SetPositionInternal(Vector2 drawPos) {
            // textPos is drawPos shifted by half the banner size. Example: drawPos (0,100) and a
            // 400x80 banner give textPos (200,140), placing the banner at (0,-100), the icon at
            // (60,-125) and the text at (172,-139).
            Vector2 textPos = drawPos + _uiShopButton.GetSize() * 0.5f;
            _uiShopButton.SetPosition(drawPos.x, -drawPos.y);
            _uiShopGemImage.SetPosition(textPos.x - 140, -(textPos.y - _uiShopGemImage.GetSize().y*0.5f + 1));
            _uiShopGemText.SetPosition(textPos.x - 28, -(textPos.y - 1));
        }

        void SetEnableControlColorInternal(bool b) {
            Color drawColor = Color.white;
            if (b) {
                _uiShopButton.SetColor(drawColor);
                _uiShopGemImage.SetColor(drawColor);
                _uiShopGemText.color = _shopGemTextColor;
            } else {
                // Each element keeps its own base color multiplied by DISABLED_COLOR.
                _uiShopButton.SetColor(drawColor * UIGlobal.DISABLED_COLOR);
                _uiShopGemImage.SetColor(drawColor * UIGlobal.DISABLED_COLOR);
                _uiShopGemText.color = _shopGemTextColor * UIGlobal.DISABLED_COLOR;
            }
        }

        void UpdateAnimation() {
            switch (_animState) {
                    case AnimStateId.Open:
                    {
                        _currentTime += Time.deltaTime;
                        // Clamping gives exactly step 1 on the last frame, so the banner ends on
                        // its target even when the elapsed time passes the duration.
                        float step = Mathf.Clamp(_currentTime / OpenAnimDuration, 0, 1);
                        UpdateOpenAnimation(step);
                        if (_currentTime >= OpenAnimDuration) {
                            _animState = AnimStateId.None;
                        }
                    }
                    break;
                    case AnimStateId.Close:
                    {
                        _currentTime += Time.deltaTime;
                        float step = Mathf.Clamp(_currentTime / CloseAnimDuration, 0, 1);
                        UpdateCloseAnimation(step);
                        if (_currentTime >= CloseAnimDuration) {
                            // The close path hides the group once its slide finishes.
                            SetActive(false);
                            _animState = AnimStateId.None;
                        }
                    }
                    break;
            }
        }

        void UpdateOpenAnimation(float t) {
            // The position is recomputed from _rootPosition every frame, so a SetPosition call
            // during the slide changes where it ends.
            SetPositionInternal(MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.BackEaseOut(t)));
        }

        void UpdateCloseAnimation(float t) {
            SetPositionInternal(MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t)));
        }

        void OnPointerUpBanner(UIShopBannerCarouselItemData data) {
            // Category and view id stay until the next press. Only _pushed is cleared each frame.
            _pushed = true;
            _selectedBannerCategory = data.bannerCategory;
            _selectedViewId = data.viewId;
        }
    }
}
