/*
 * Builds and fills one row of a scrolling bonus list; a row shows either a header for an amount
 * threshold or one bonus effect listed under it. A row gets its child elements in one of two ways.
 * CreateObjects builds the five children from scratch, while Duplicate wraps a clone of a built
 * row and finds the same children by their index. SetData then picks the header or effect layout
 * from the row data and writes the matching message text, and SetHeader switches which children
 * are visible. Duplicate depends on CreateObjects adding the children in the order background,
 * line, badge, effect text, header text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUINumbersExchangeBonusItem : LegacyUITableViewItemBase
    {
        /// <summary>
        /// 横幅
        /// </summary>
        public const int Width = 512;

        /// <summary>
        /// 縦幅
        /// </summary>
        public const int Height = 72;

        /// <summary>
        /// 元データ
        /// </summary>
        public UINumbersExchangeBonusItemData data;

        /// <summary>
        /// Row background, visible only in the effect layout.
        /// </summary>
        private LegacyUIRawImage _baseImage;

        /// <summary>
        /// Thin strip near the header text, visible only in the header layout.
        /// </summary>
        private LegacyUIRawImage _lineImage;

        /// <summary>
        /// Badge on effect rows, visible only when the bound data has isReach set.
        /// </summary>
        private LegacyUIRawImage _achieveImage;

        /// <summary>
        /// Effect text is shown in effect rows; the header text below is shown in header rows.
        /// </summary>
        private CustomText _bonusEffectText;

        private CustomText _headerText;

        /// <summary>
        /// Used for cloned rows, which get their game object and transform later from Duplicate.
        /// </summary>
        public LegacyUINumbersExchangeBonusItem()
        {
        }

        /// <summary>
        /// プレハブ複製用のコンストラクタ
        /// </summary>
        /// <param name="parent">親のRectTransform</param>
        public LegacyUINumbersExchangeBonusItem(RectTransform parent) : base(parent)
        {
            // The row is anchored top-left in its parent, while each child created below is
            // anchored to the row's centre.
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
        }

        /// <summary>
        /// The order in which children are added here is the child-index order that Duplicate reads
        /// back. Adding, removing or reordering an element here must be matched there.
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            Object resMenuCommon = UIResource.getResource(UIPreset.GetCommonTexture());
            Object localize = UIResource.getResource(UIPreset.GetLocalizeTexture());
            Color fontColor = UIPreset.GetNormalTextColor();

            // アイテムの背景
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(resMenuCommon);
            // The nine-patch borders let this small slice of the common texture stretch to the 488
            // by 72 size set below.
            _baseImage.SetUVPixel(512, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24f, 0f, 24f, 0f);
            _baseImage.SetSize(488f, 72f);

            // アイテムヘッダーラインのほう
            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(resMenuCommon);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
            _lineImage.SetSize(488f, 8f);
            _lineImage.SetPosition(0f, -12f);

            // 達成フラグ
            _achieveImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _achieveImage.SetParent(rectTransform);
            _achieveImage.SetAnchor(RectTransformAnchor.Center);
            _achieveImage.SetImage(localize);
            _achieveImage.SetUVPixel(328, 312, 64, 24);
            _achieveImage.SetSize(64f, 24f);
            _achieveImage.SetPosition(-196f, 24f);

            // ボーナス効果用テキスト
            _bonusEffectText = uiCreator.CreateClipRectText();
            _bonusEffectText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _bonusEffectText.alignment = TextAnchor.MiddleLeft;
            _bonusEffectText.transform.SetParent(rectTransform, false);
            _bonusEffectText.color = fontColor;
            _bonusEffectText.SetFontSize(22);

            // The offsets add half the size, so with a centred pivot the left edge lands at x =
            // -160 and the bottom at y = -11. The centre works out to (-160 + 132, -11 + 11) =
            // (-28, 0).
            var size = new Vector2(264, 22f);
            _bonusEffectText.rectTransform.sizeDelta = size;
            _bonusEffectText.rectTransform.anchoredPosition = new Vector2(-160f + size.x * 0.5f, -11f + size.y * 0.5f);

            // ヘッダー表示用テキスト
            _headerText = uiCreator.CreateClipRectText();
            _headerText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _headerText.alignment = TextAnchor.MiddleLeft;
            _headerText.transform.SetParent(rectTransform, false);
            _headerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _headerText.SetFontSize(22);
            // Width is zero, so the half-size shift adds nothing on x and the position works out
            // to (-244, -3 + 11) = (-244, 8).
            size = new Vector2(0, 22f);
            _headerText.rectTransform.sizeDelta = size;
            _headerText.rectTransform.anchoredPosition = new Vector2(-244f + size.x * 0.5f, -3f + size.y * 0.5f);

            // Fixes the row at 512 by 72; the list also passes Height to its scroll area as the
            // row pitch.
            SetSize(Width, Height);
        }

        /// <summary>
        /// Rebinds this wrapper to a clone instead of building new children. Child indices 0 to 4
        /// must match the order used in CreateObjects.
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            this._parent = parent;

            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            // Reparents without keeping world position, so the clone keeps its local layout inside
            // the list content.
            rectTransform.SetParent(parent, false);

            int jj = 0;

            Transform trans = res.transform;
            _baseImage = new LegacyUIRawImage(trans.GetChild(jj++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(trans.GetChild(jj++).GetComponent<RawImage>());
            _achieveImage = new LegacyUIRawImage(trans.GetChild(jj++).GetComponent<RawImage>());
            _bonusEffectText = trans.GetChild(jj++).GetComponent<CustomText>();
            _headerText = trans.GetChild(jj++).GetComponent<CustomText>();
        }

        /// <summary>
        /// Rows whose bonusType is None become headers showing amountCondition. Any other type
        /// becomes an effect row showing value, with the badge following data.isReach.
        /// </summary>
        public void SetData(UINumbersExchangeBonusItemData inData, FieldMessageResource message)
        {
            data = inData;

            switch (data.bonusType)
            {
                case NumbersBonusEffectType.None:
                    // SetHeader runs after data is assigned because it reads data.isReach.
                    SetHeader(true);
                    _headerText.text = TextUtil.Replace(message.casinoMessage.GetMessage(343), data.amountCondition.ToString());
                    break;
                default:
                    SetHeader(false);
                    // Message id is 345 plus the byte value of the effect type minus 1, wrapped to
                    // a byte, so each effect type maps to its own message.
                    _bonusEffectText.text = TextUtil.Replace(message.casinoMessage.GetMessage(345 + (byte)((byte)data.bonusType - 1)), data.value.ToString());
                    break;
            }
        }

        /// <summary>
        /// true shows only the line and the header text. false shows the background and the effect
        /// text, plus the badge when the row is reached.
        /// </summary>
        private void SetHeader(bool b)
        {
            if (!b)
            {
                _achieveImage.SetActive(data.isReach);
            }
            else
            {
                _achieveImage.SetActive(false);
            }
            _baseImage.SetActive(!b);
            _bonusEffectText.SetActive(!b);
            _lineImage.SetActive(b);
            _headerText.SetActive(b);
        }
    }
}
