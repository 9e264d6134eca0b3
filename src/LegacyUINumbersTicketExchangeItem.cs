/*
 * Draws one row of a table that lists number tickets for exchange: the row is either a header
 * naming a match group or an entry showing four digits, a held-times line, a state image and an
 * exchange button. Parts are made in a fixed order by CreateObjects, or rebound to the children of
 * an existing GameObject by Duplicate, which reads them back by that same child order. SetData
 * then fills the row from its data and sets which parts are visible, while
 * SetActiveForExchangeButton and GetPushedButtonFlag control and hit-test the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUINumbersTicketExchangeItem : LegacyUITableViewItemBase
    {
        // ===================
        // constant
        // ===================
        public const int Width = 512;
        /// <summary>
        /// Width and Height are applied by the SetSize call at the end of CreateObjects.
        /// </summary>
        public const int Height = 72;

        // ===================
        // public field
        // ===================
        public UINumbersTicketExchangeItemData data;

        // ===================
        // private
        // ===================
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _lineImage;
        private LegacyUIRawImage _buttonImage;
        private LegacyUIRawImage _stateImage;
        private CustomText _nameText;
        private CustomText _headerText;
        private CustomText _heldTimeText;
        private CustomText _buttonText;

        // ===================
        // public method
        // ===================
        public LegacyUINumbersTicketExchangeItem()
            : base()
        {
        }

        /// <summary>
        /// 引数ありコンストラクタ（親を設定する）
        /// </summary>
        public LegacyUINumbersTicketExchangeItem(RectTransform parent)
            : base(parent)
        {
            rectTransform.SetAnchor(RectTransformAnchor.Left | RectTransformAnchor.Top);
        }

        /// <summary>
        /// 各UIパーツの作成
        /// </summary>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            // アイテム画像の読み込み
            UnityEngine.Object commonTexture = UIResource.getResource(UIPreset.GetCommonTexture());
            UnityEngine.Object localizeTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());

            // テキストカラー取得
            Color textColor = UIPreset.GetNormalTextColor();

            // ベース画像のセット
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(commonTexture);
            _baseImage.SetUVPixel(512, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            // The base image spans 488 of the 512-wide row and is centred, leaving 12 on each
            // side.
            _baseImage.SetSize(488f, 72f);

            // ライン画像のセット
            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(commonTexture);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8.0f, 0.0f, 8.0f, 0.0f);
            _lineImage.SetSize(488f, 8f);
            _lineImage.SetPosition(0f, -12f);

            // ボタン画像のセット
            _buttonImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _buttonImage.SetParent(rectTransform);
            _buttonImage.SetAnchor(RectTransformAnchor.Right);
            _buttonImage.SetImage(commonTexture);
            _buttonImage.SetUVPixel(584, 400, 56, 48);
            _buttonImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            _buttonImage.SetSize(104f, 48f);
            _buttonImage.SetPosition(-76f, 0f);

            // ステート画像のセット
            _stateImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _stateImage.SetParent(rectTransform);
            _stateImage.SetAnchor(RectTransformAnchor.Center);
            _stateImage.SetImage(localizeTexture);
            _stateImage.SetSize(64f, 24f);
            _stateImage.SetPosition(-196f, 24f);

            // 名前テキストのセット
            _nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _nameText.alignment = TextAnchor.MiddleRight;
            // Each part is parented in the same order, which places base, line, button, state,
            // name, header, held-time and button text at child indices 0 to 7; Duplicate depends
            // on this order.
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.color = textColor;
            _nameText.SetFontSize(22);
            Vector2 nameTextSize = new Vector2(264f, 22f);
            _nameText.rectTransform.sizeDelta = nameTextSize;
            // The y offset is -11 + 22 * 0.5 = 0, so the name text is centred vertically and
            // aligned right inside its 264 width.
            _nameText.rectTransform.anchoredPosition = new Vector2(-14, -11f + nameTextSize.y * 0.5f);

            // ヘッダテキストのセット
            _headerText = uiCreator.CreateClipRectText();
            _headerText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _headerText.alignment = TextAnchor.MiddleLeft;
            _headerText.transform.SetParent(rectTransform, false);
            _headerText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _headerText.SetFontSize(22);
            Vector2 headerTextSize = new Vector2(0f, 22f);
            _headerText.rectTransform.sizeDelta = headerTextSize;
            // With a width of 0 the x offset is -244 + 0 = -244, and y is -3 + 22 * 0.5 = 8, which
            // places the header above the line image at y -12.
            _headerText.rectTransform.anchoredPosition = new Vector2(-244 + headerTextSize.x * 0.5f, -3f + nameTextSize.y * 0.5f);

            // 抽選回数のセット
            _heldTimeText = uiCreator.CreateClipRectText();
            _heldTimeText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _heldTimeText.alignment = TextAnchor.MiddleLeft;
            _heldTimeText.transform.SetParent(rectTransform, false);
            _heldTimeText.color = textColor;
            _heldTimeText.SetFontSize(22);
            Vector2 heldTimeTextSize = new Vector2(264f, 22f);
            _heldTimeText.rectTransform.sizeDelta = heldTimeTextSize;
            // Held-time text sits at x -80 and y -11 + 11 = 0, in the same vertical position as
            // the name text.
            _heldTimeText.rectTransform.anchoredPosition = new Vector2(-80f, -11f + heldTimeTextSize.y * 0.5f);

            // ボタンテキストのセット
            _buttonText = uiCreator.CreateClipRectText();
            _buttonText.transform.SetParent(rectTransform, false);
            _buttonText.rectTransform.SetAnchor(RectTransformAnchor.Right);
            _buttonText.alignment = TextAnchor.MiddleCenter;
            _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _buttonText.SetOutlineEnabled(true);
            _buttonText.SetFontSize(22);
            _buttonText.text = string.Empty;
            _buttonText.rectTransform.anchoredPosition = new Vector2(-76f, 0f);

            // Sets the row size last, after every part has been created.
            SetSize(Width, Height);
        }

        /// <summary>
        /// GameObjectを複製する
        /// </summary>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            // Binds this item to a GameObject that already holds the eight parts, without creating
            // new ones.
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            rectTransform.SetParent(parent, false);

            int child = 0;
            Transform targetTransform = res.transform;
            // Children are read by increasing index, so the source GameObject must have the layout
            // built by CreateObjects, with the base image first and the button text eighth.
            _baseImage = new LegacyUIRawImage(targetTransform.GetChild(child++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(targetTransform.GetChild(child++).GetComponent<RawImage>());
            _buttonImage = new LegacyUIRawImage(targetTransform.GetChild(child++).GetComponent<RawImage>());
            _stateImage = new LegacyUIRawImage(targetTransform.GetChild(child++).GetComponent<RawImage>());
            _nameText = targetTransform.GetChild(child++).GetComponent<CustomText>();
            _headerText = targetTransform.GetChild(child++).GetComponent<CustomText>();
            _heldTimeText = targetTransform.GetChild(child++).GetComponent<CustomText>();
            _buttonText = targetTransform.GetChild(child++).GetComponent<CustomText>();
        }

        /// <summary>
        /// データセットアップ
        /// </summary>
        public void SetData(UINumbersTicketExchangeItemData inData, FieldMessageResource message)
        {
            data = inData;

            // ヘッダか？
            if (!data.isHeader)
            {
                // The number array is read at indices 0 to 3 and joined without separators; for
                // example {1, 0, 7, 3} shows as "1073".
                _nameText.text = data.number[0].ToString() + data.number[1].ToString() + data.number[2].ToString() + data.number[3].ToString();
                _heldTimeText.text = TextUtil.Replace(message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_HELD_TIME_NAME), data.heldTimes.ToString());

                // あたっている時の処理
                if (data.isHit)
                {
                    // A hit row is either already exchanged, greyed out with no button, or still
                    // exchangeable, tinted and showing the exchange button.
                    if (data.isExchange)
                    {
                        // 交換済み
                        _stateImage.SetUVPixel(736, 744, 64, 24);
                        _baseImage.SetColor(UIGlobal.GRAYOUT_COLOR);
                        _buttonImage.SetActive(false);
                        _buttonText.SetActive(false);
                    }
                    else
                    {
                        // 当選済み
                        _stateImage.SetUVPixel(322, 288, 64, 24);
                        _buttonText.text = message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_EXCHANGE_BUTTON);
                        _baseImage.SetColor(new Color32(255, 234, 117, 255));
                        _buttonImage.SetActive(true);
                        _buttonText.SetActive(true);
                    }
                    _stateImage.SetActive(true);
                }
                else
                {
                    // あたってない時の処理
                    _baseImage.SetColor(UIGlobal.NORMAL_TEXT_COLOR_WHITE);
                    _buttonImage.SetActive(false);
                    _buttonText.SetActive(false);
                    _stateImage.SetActive(false);
                }
                // Every branch sets the visibility of all eight parts, and each entry branch also
                // sets the base colour, so calling SetData again with different data leaves no
                // state from the previous call.
                _baseImage.SetActive(true);
                _nameText.SetActive(true);
                _heldTimeText.SetActive(true);
                _lineImage.SetActive(false);
                _headerText.SetActive(false);
            }
            else
            {
                string headerText;
                if (1 <= (int)data.digitType && (int)data.digitType <= 4)
                {
                    // Digit types 1 to 4 map to message numbers 324 to 327: type 1 gives 324 and
                    // type 4 gives 327.
                    headerText = message.casinoMessage.GetMessage(324 + ((int)data.digitType - 1));
                }
                else if (data.digitType == NumbersMatchDigitType.NotMatch)
                {
                    headerText = message.casinoMessage.GetMessage(CasinoMsgNo.NUMBERS_EXCHANGE_LIST_LINEUP_DIGIT_MISS);
                }
                else
                {
                    // Any other digit type gives an empty header while the line image is still
                    // shown.
                    headerText = string.Empty;
                }
                _headerText.text = headerText;
                _lineImage.SetActive(true);
                _headerText.SetActive(true);
                _baseImage.SetActive(false);
                _buttonImage.SetActive(false);
                _nameText.SetActive(false);
                _heldTimeText.SetActive(false);
                _buttonText.SetActive(false);
                _stateImage.SetActive(false);
            }
        }

        /// <summary>
        /// 交換ボタンのアクティブ化を設定する
        /// </summary>
        /// <param name="b">アクティブ化のフラグ</param>
        public void SetActiveForExchangeButton(bool b)
        {
            // Button image and text are changed only when the requested state differs from the
            // image's current state, and always together.
            if (b != _buttonImage.IsActive())
            {
                _buttonImage.SetActive(b);
                _buttonText.SetActive(b);
            }
        }

        /// <summary>
        /// ボタンが押されたか
        /// </summary>
        public bool GetPushedButtonFlag(UnityEngine.EventSystems.PointerEventData e)
        {
            // Returns false when there is no data, when the ticket is already exchanged, or when
            // the button is hidden; only after all three checks pass is the press position tested.
            if (data == null)
            {
                return false;
            }

            if (data.isExchange == true)
            {
                return false;
            }

            // ボタンがアクティブになっていない場合は問答無用でリターン
            if (_buttonImage.IsActive() == false)
            {
                return false;
            }

            // Uses the camera of the press event, so the test matches the camera that received the
            // pointer.
            if (_buttonImage.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
            {
                return true;
            }
            return false;
        }
    }
}
