/*
 * Builds one tappable bet chip as a medal image button under a given parent, with its tier fixed
 * at construction. Tiers 0 to 3 each have their own medal image. Higher tiers reuse the fourth
 * image and add a "×" sign plus a number equal to the tier value divided by the Bet_100 value. The
 * owning menu switches size, colour, visibility and button state, and calls LoacateObject after
 * orientation changes to rotate the medal and move the label.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUICasinoChip
    {
        private LegacyUIRawImageButton _medal;
        private LegacyUIRawImage _mulSign;// ×の文字
        private NumberRawImage _betRate;

        public RectTransform rectTransform = null;
       
        private CasinoChipBetType _betType;

        private RectTransform _parent;
        private LegacyUICreator _uiCreator;

        /// <summary>
        /// Size of one medal cell in the texture; the tier selects the column and the colour index
        /// selects the row.
        /// </summary>
        private const int Width = 96;
        private const int Height = 96;

        public LegacyUICasinoChip(RectTransform parent, LegacyUICreator uiCreator, CasinoChipBetType chipType, CasinoUIResourceCache casinoResource)
        {
            _parent = parent;
            _uiCreator = uiCreator;
            _betType = chipType;

            _medal = new LegacyUIRawImageButton(LegacyUIRawImage.ImageType.NinePatchClipRect, _uiCreator);
            _medal.SetParent(_parent);
            _medal.SetAnchor(RectTransformAnchor.Center);
            _medal.baseImage.SetImage(casinoResource.GetResource(CasinoUIResourceCache.Type.Casino));
            rectTransform = _medal.GetTransform();
            var medalSize = 96;

            // Tiers above 3 share column 3 and are told apart by the multiplier label built below.
            if((int)_betType <= 3)
            {
                _medal.baseImage.SetUVPixel(Width * (int)_betType, 0, Width, Height);
                _medal.SetSize(medalSize, medalSize);
                _medal.SetColliderSize(medalSize, medalSize);
            }
            else
            {
                _medal.baseImage.SetUVPixel(Width * 3, 0, Width, Height);
                _medal.SetSize(medalSize, medalSize);
                _medal.SetColliderSize(medalSize, medalSize);

                Object localizeResource = casinoResource.GetResource(CasinoUIResourceCache.Type.Localize);

                _mulSign = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
                _mulSign.SetParent(rectTransform);
                _mulSign.SetAnchor(RectTransformAnchor.Center);
                _mulSign.SetImage(localizeResource);
                _mulSign.SetUVPixel(0, 704, 32, 48);
                _mulSign.SetSize(32, 48);
                _mulSign.SetPosition(0, -32);

                // Multiplier shown next to the sign; for example, a tier worth ten times Bet_100
                // shows 10.
                int betRate = CasinoUtility.GetValueByBetType(_betType) / CasinoUtility.GetValueByBetType(CasinoChipBetType.Bet_100);

                _betRate = uiCreator.CreateNumberRawImage();
                _betRate.rectTransform.SetParent(rectTransform, false);
                _betRate.rectTransform.SetAnchor(RectTransformAnchor.Center);
                _betRate.texture = localizeResource as Texture2D;
                UIResource.setGraphicAlphaSplitMaterial(_betRate.texture, true, _betRate);
                _betRate.SetBaseUV(new Vector2(1 * 32, 22 * 32));
                _betRate.SetBaseSize(new Vector2(32, 48));
                _betRate.SetAnchor(NumberRawImageAnchor.Center);
                _betRate.rectTransform.anchoredPosition = new Vector2(0 + 32, -32);
                _betRate.SetValue(betRate);
                // Digit count from log10: a rate of 25 gives (int)1.39 + 1 = 2 digits, so the
                // label width becomes 16 + 16*2 = 48.
                int digit = (int)Mathf.Log10(betRate) + 1;
                _betRate.SetDigit(digit);
                _betRate.rectTransform.sizeDelta = new Vector2(16 + 16 * digit, 48);
            }
        }

        public void SetRotation(float eulerAngle)
        {
            _medal.baseImage.SetRotation(eulerAngle);
        }

        /// <summary>
        /// Landscape restores the unrotated layout set in the constructor. Portrait turns the medal
        /// -90 degrees and moves the sign and number to the left of centre, with the number also
        /// turned -90 degrees.
        /// </summary>
        public void LoacateObject()
        {
            if (Hardware.IsLandscape())
            {
                _medal.baseImage.SetRotation(0);

                if (3 < (int)_betType)
                {
                    _mulSign.SetPosition(0, -32);
                    _betRate.rectTransform.anchoredPosition = new Vector2(0 + 32, -32);
                    _betRate.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }
            else
            {
                _medal.baseImage.SetRotation(-90);

                if (3 < (int)_betType)
                {
                    int betRate = CasinoUtility.GetValueByBetType(_betType) / CasinoUtility.GetValueByBetType(CasinoChipBetType.Bet_100);
                    int digit = (int)Mathf.Log10(betRate) + 1;
                    // Both positions grow with the digit count: for 2 digits the sign goes to
                    // (-38, 16) and the number to (-38, -12).
                    _mulSign.SetPosition(0 - 32 - 6, -16 + 16 * digit);
                    _betRate.rectTransform.anchoredPosition = new Vector2(0 - 32 - 6, -32 - 4 + 12 * digit);
                    _betRate.rectTransform.localEulerAngles = new Vector3(0, 0, -90);
                }
            }
        }

        /// <summary>
        /// Skips SetActive when the active state already matches.
        /// </summary>
        public void SetVisiable(bool b)
        {
            if (_medal.gameObject.activeSelf != b)
                _medal.SetActive(b);
        }

        public void SetButtonEnable(bool b)
        {
            _medal.SetEnableControl(b);
        }

        public bool GetPushedFlag()
        {
            return _medal.GetPushedFlag();
        }

        /// <summary>
        /// Cost is the tier's medal value, regardless of the colour or slot the chip currently
        /// shows.
        /// </summary>
        public int GetCost()
        {
            return CasinoUtility.GetValueByBetType(_betType);
        }

        /// <summary>
        /// Keeps the chip's column and moves to row index; the menu clamps index to 0..3 before
        /// calling.
        /// </summary>
        public void SetColorByIndex(int index)
        {
            if ((int)_betType <= 3)
            {
                _medal.baseImage.SetUVPixel(Width * (int)_betType, Height * index, Width, Height);
            }
            else
            {
                _medal.baseImage.SetUVPixel(Width * 3, Height * index, Width, Height);
            }
        }

        /// <summary>
        /// The centre chip is full size and white, and side chips are half size and greyed.
        /// _mulSign and _betRate are created together, so checking one covers both.
        /// </summary>
        public void SetIsCenter(bool b)
        {
            if (b)
            {
                _medal.SetScale(1, 1);
                _medal.baseImage.SetColor(UIGlobal.IMAGE_COLOR_WHITE);

                if(_mulSign != null){
                    _mulSign.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
                    _betRate.color = UIGlobal.IMAGE_COLOR_WHITE;
                }
            }
            else
            {
                _medal.SetScale(0.5f, 0.5f);
                _medal.baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
                if(_mulSign != null){
                    _mulSign.SetColor(UIGlobal.GRAYOUT_COLOR);
                    _betRate.color = UIGlobal.GRAYOUT_COLOR;
                }
            }
        }
    }
}
