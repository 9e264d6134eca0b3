/*
 * A single row of a quest list: it builds or rebinds its child images and texts, fills them from a
 * UIQuestItemData, and reports taps on its action button. CreateObjects builds the children from
 * scratch. Duplicate takes over an existing hierarchy instead and must find the children in the
 * order CreateObjects added them. After either one, SetData fills the row and SetButtonType
 * chooses the button face. GetPushedFlag then uses the stored button type and the button's rect to
 * tell whether a pointer event hit the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Briletro
{
    /// <summary>
    /// Derives from the table-view item base, which supplies the rectTransform, gameObject and
    /// _parent fields that the constructors, CreateObjects and Duplicate set up.
    /// </summary>
    public class LegacyUIQuestListItem : LegacyUITableViewItemBase
    {
        /// <summary>
        /// Order and Cancel each give the button its own sprite, outline colour and label.
        /// Invisible hides it and makes GetPushedFlag return false.
        /// </summary>
        public enum ButtonType
        {
            Invisible = 0,
            Order,
            Cancel,
        }

        /// <summary>
        /// These match the SetSize(512, 136) call at the end of CreateObjects.
        /// </summary>
        public const int Width = 512;
        public const int Height = 136;

        /// <summary>
        /// Only SetData assigns this, so it holds the data the row was last filled with.
        /// </summary>
        public UIQuestItemData questData;

        /// <summary>
        /// The message source for the button labels, limit-time strings and sequence strings. It is
        /// set only by the constructors, so Duplicate relies on the one passed in at construction.
        /// </summary>
        private FieldMessageResource _message;

        /// <summary>
        /// Written by SetButtonType and read by GetPushedFlag and GetButtonType.
        /// </summary>
        private ButtonType _buttonType;

        /// <summary>
        /// The child widgets below are created by CreateObjects or rebound by Duplicate. Every
        /// method after those two assumes one of them has already run.
        /// </summary>
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _progressBaseImage;
        private LegacyUIRawImage _progressImage;
        private CustomText _progressText;
        private LegacyUIRawImage _lineImage;
        private CustomText _nameText;
        private CustomText _explanationText;
        private CustomText _buttonText;
        private LegacyUIRawImage _button;
        private CustomText _limitTimeText;
        private LegacyUIRawImage _limitTimeBaseImage;
        private CustomText _questSequenceText;
        private LegacyUIRawImage _keyQuestIconImage;
        private LegacyUIRawImage _keyQuestImage;
        private LegacyUIRawImage _questCategoryImage;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message"></param>
        public LegacyUIQuestListItem(FieldMessageResource message)
        {
            // This constructor does not pass a parent to the base class, so the row has no layout
            // until CreateObjects or Duplicate runs.
            _message = message;
        }

        public LegacyUIQuestListItem(RectTransform parent, FieldMessageResource message) : base(parent)
        {
            _message = message;

            // A top-left anchor lets the table view place each row by offsets from the parent's
            // top-left corner.
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
        }

        /// <summary>
        /// UIオブジェクトを作る
        /// </summary>
        /// <param name="uiCreator">UI作成クラス</param>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            // Most frames come from the shared common texture. The progress label, category banner
            // and key-quest label come from the localized texture, because those images carry
            // language-specific content.
            Object commonTextureImage = UIResource.getResource(UIPreset.GetCommonTexture());
            Object localTextureImage = UIResource.getResource(UIPreset.GetLocalizeTexture());

            // The creation order of these children matters. Duplicate later reads them back by
            // sibling index in exactly this order, and Unity UI draws later siblings on top, so
            // the texts created after the images render above them.
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(this.rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(commonTextureImage);
            // Each UV call picks a pixel rectangle of the atlas. The nine-patch borders keep the
            // corners fixed while the frame stretches to 512x140.
            _baseImage.SetUVPixel(512, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24, 24, 24, 24);
            _baseImage.SetSize(512, 140);

            _progressBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _progressBaseImage.SetParent(this.rectTransform);
            _progressBaseImage.SetAnchor(RectTransformAnchor.Center);
            _progressBaseImage.SetImage(commonTextureImage);
            _progressBaseImage.SetUVPixel(800, 328, 24, 24);
            _progressBaseImage.SetNinePatchBorder(8, 0, 8, 0);
            _progressBaseImage.SetSize(220, 24);
            _progressBaseImage.SetPosition(-118, -54);

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(this.rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(commonTextureImage);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0, 8, 0);
            _lineImage.SetSize(488, 8);
            _lineImage.SetPosition(0, 17);

            _button = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _button.SetParent(this.rectTransform);
            // Anchored bottom-right, so the offset (-76, 56) is measured from the row's
            // bottom-right corner. The button text below uses the same anchor and offset so the
            // label sits on the button.
            _button.SetAnchor(RectTransformAnchor.BottomRight);
            _button.SetImage(commonTextureImage);
            _button.SetUVPixel(584, 400, 56, 48);
            _button.SetNinePatchBorder(24, 0, 24, 0);
            _button.SetSize(104, 48);
            _button.SetPosition(-76, 56);

            // The key-quest marker, the limit-time backing and both banners start hidden. SetData
            // turns them on only when the data calls for them.
            _keyQuestIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _keyQuestIconImage.SetParent(rectTransform);
            _keyQuestIconImage.SetAnchor(RectTransformAnchor.TopLeft);
            _keyQuestIconImage.SetImage(commonTextureImage);
            _keyQuestIconImage.SetUVPixel(416, 288, 24, 24);
            _keyQuestIconImage.SetSize(24, 24);
            _keyQuestIconImage.SetPosition(24, -34);
            _keyQuestIconImage.SetActive(false);

            _limitTimeBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _limitTimeBaseImage.SetParent(this.rectTransform);
            _limitTimeBaseImage.SetAnchor(RectTransformAnchor.TopRight);
            _limitTimeBaseImage.SetImage(commonTextureImage);
            _limitTimeBaseImage.SetUVPixel(800, 328, 24, 24);
            _limitTimeBaseImage.SetNinePatchBorder(8, 0, 8, 0);
            _limitTimeBaseImage.SetSize(200, 24);
            _limitTimeBaseImage.SetPosition(-115, -13);
            _limitTimeBaseImage.SetActive(false);

            // The progress label image sits at the left end of the progress backing: (-176, -50)
            // against the bar's centre at (-118, -54).
            _progressImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _progressImage.SetParent(rectTransform);
            _progressImage.SetAnchor(RectTransformAnchor.Center);
            _progressImage.SetImage(localTextureImage);
            _progressImage.SetUVPixel(512, 208, 80, 24);
            _progressImage.SetSize(80,24);
            _progressImage.SetPosition(-176,-50);

            // No UV is set here because SetData chooses the source rectangle by quest category
            // before showing this image.
            _questCategoryImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _questCategoryImage.SetParent(rectTransform);
            _questCategoryImage.SetAnchor(RectTransformAnchor.TopLeft);
            _questCategoryImage.SetImage(localTextureImage);
            _questCategoryImage.SetSize(184, 24);
            _questCategoryImage.SetPosition(106, -12);
            _questCategoryImage.SetActive(false);

            _keyQuestImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _keyQuestImage.SetParent(rectTransform);
            _keyQuestImage.SetAnchor(RectTransformAnchor.TopLeft);
            _keyQuestImage.SetImage(localTextureImage);
            _keyQuestImage.SetUVPixel(896, 176, 96, 24);
            _keyQuestImage.SetSize(96,24);
            _keyQuestImage.SetPosition(244,-12);
            _keyQuestImage.SetActive(false);

            // The dark body-text colour is shared by the name, explanation and sequence texts. The
            // overlay texts use white with an outline instead.
            var textColor = UIPreset.GetNormalTextColor();

            _nameText = uiCreator.CreateClipRectText();
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            _nameText.alignment = TextAnchor.UpperLeft;
            _nameText.color = textColor;
            _nameText.SetFontSize(22);
            var sizeNameText = new Vector2(374, 22);
            _nameText.rectTransform.sizeDelta = sizeNameText;
            // Half the size is added to the 42 and 23 margins to get the position. With the 374x22
            // size this gives an anchored position of (229, -34).
            _nameText.rectTransform.anchoredPosition = new Vector2(42 + sizeNameText.x * 0.5f, -(23 + sizeNameText.y * 0.5f));

            _explanationText = uiCreator.CreateClipRectText();
            _explanationText.transform.SetParent(rectTransform, false);
            _explanationText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            _explanationText.alignment = TextAnchor.UpperLeft;
            _explanationText.color = textColor;
            _explanationText.SetFontSize(22);
            // Only the height is fixed here, at 66, which is room for three 22-point lines. The y
            // offset works out to -(2 + 33) + 11 = -24.
            _explanationText.rectTransform.sizeDelta = new Vector2(0, 66);
            _explanationText.rectTransform.anchoredPosition = new Vector2(-236, -( 2 + _explanationText.rectTransform.sizeDelta.y / 2 ) + 11);

            _buttonText = uiCreator.CreateClipRectText();
            _buttonText.transform.SetParent(rectTransform, false);
            _buttonText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            _buttonText.alignment = TextAnchor.MiddleCenter;
            _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _buttonText.SetOutlineEnabled(true);
            _buttonText.SetFontSize(22);
            _buttonText.rectTransform.anchoredPosition = new Vector2(-76, 56);

            _progressText = uiCreator.CreateClipRectText();
            _progressText.transform.SetParent(rectTransform, false);
            _progressText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            _progressText.alignment = TextAnchor.MiddleCenter;
            _progressText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _progressText.SetOutlineEnabled(true);
            _progressText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _progressText.SetFontSize(22);
            _progressText.rectTransform.sizeDelta = new Vector2(0, 22);
            // The progress count is placed from the bottom-right corner. This puts it over the
            // progress backing, which is positioned from the centre.
            _progressText.rectTransform.anchoredPosition = new Vector2(-334, 18);

            _limitTimeText = uiCreator.CreateClipRectText();
            _limitTimeText.transform.SetParent(rectTransform, false);
            _limitTimeText.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            _limitTimeText.alignment = TextAnchor.MiddleCenter;
            _limitTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _limitTimeText.SetOutlineEnabled(true);
            _limitTimeText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _limitTimeText.SetFontSize(16);
            _limitTimeText.rectTransform.sizeDelta = new Vector2(0, 16);
            _limitTimeText.rectTransform.anchoredPosition = new Vector2(-115, -13);

            _questSequenceText = uiCreator.CreateClipRectText();
            _questSequenceText.transform.SetParent(rectTransform, false);
            _questSequenceText.rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            _questSequenceText.alignment = TextAnchor.UpperLeft;
            _questSequenceText.color = textColor;
            _questSequenceText.SetFontSize(22);
            var sizeQuestSequenceText = new Vector2(132, 22);
            _questSequenceText.rectTransform.sizeDelta = sizeQuestSequenceText;
            // Mirrors the name text's maths from the top-right corner: -(22 + 66) = -88
            // horizontally and -(23 + 11) = -34 vertically.
            _questSequenceText.rectTransform.anchoredPosition = new Vector2(-(22 + sizeQuestSequenceText.x * 0.5f), -(23 + sizeQuestSequenceText.y * 0.5f));


            // Applied last, after every child exists, so the row's final size is 512x136.
            SetSize(512, 136);
        }

        /// <summary>
        /// X番目のオブジェクトを調べて、UIオブジェクトを設定
        /// 入力順をしっかり設定する必要がある
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="res"></param>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            // Instead of creating objects, this adopts an existing hierarchy, such as a copy of a
            // row built by CreateObjects. It sets the base fields by hand because no base
            // constructor ran for it.
            this._parent = parent;
            this.gameObject = res;
            this.rectTransform = res.GetComponent<RectTransform>();
            this.rectTransform.SetParent(parent, false);

            // Children are read by one running index: nine RawImages first, then six CustomTexts.
            // If any child is added, removed or reordered in CreateObjects, it has to change here
            // too, or the wrong component or a null is bound.
            var index = 0;
            var tra = res.transform;
            // Each RawImage is wrapped in a new LegacyUIRawImage. The texts are used directly as
            // their CustomText components.
            _baseImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _progressBaseImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _button = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _keyQuestIconImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _limitTimeBaseImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _progressImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _questCategoryImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());
            _keyQuestImage = new LegacyUIRawImage(tra.GetChild(index++).GetComponent<RawImage>());

            _nameText = tra.GetChild(index++).GetComponent<CustomText>();
            _explanationText = tra.GetChild(index++).GetComponent<CustomText>();
            _buttonText = tra.GetChild(index++).GetComponent<CustomText>();
            _progressText = tra.GetChild(index++).GetComponent<CustomText>();
            _limitTimeText = tra.GetChild(index++).GetComponent<CustomText>();
            _questSequenceText = tra.GetChild(index++).GetComponent<CustomText>();
        }

        /// <summary>
        /// 一番上のトランスフォームを返す
        /// </summary>
        /// <returns></returns>
        public RectTransform GetTransform()
        {
            // Returns the row's root transform, which is the one the table view positions.
            return this.rectTransform;
        }

        /// <summary>
        /// 縦横サイズ設定
        /// </summary>
        public override void SetSize(float _width, float _height)
        {
            // Forwards to the base sizing. An override is a hook for subclasses and callers.
            base.SetSize(_width, _height);
        }

        /// <summary>
        /// 「新着」の文字
        /// ※デザインから削除
        /// </summary>
        /// <param name="b"></param>
        public void SetNew(bool b)
        {
        }

        /// <summary>
        /// ボタンタイプを設定
        /// </summary>
        public void SetButtonType(ButtonType type)
        {
            // The switch updates only the visuals. The type is stored afterwards either way, so a
            // value that matches no case keeps the previous look but is still recorded.
            switch (type)
            {
                // Hiding both the frame and its text makes the row show no button. GetPushedFlag
                // also ignores presses while the type is Invisible.
                case ButtonType.Invisible:
                    _button.SetActive(false);
                    _buttonText.gameObject.SetActive(false);
                    break;
                case ButtonType.Order:
                    // Order and Cancel differ only in the atlas column (584 or 640), the label
                    // outline colour and the message. Both cases reset the border and reactivate
                    // the button in case Invisible hid it earlier.
                    _button.SetUVPixel(584, 400, 56, 48);
                    _button.SetNinePatchBorder(24, 0, 24, 0);
                    _buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                    _buttonText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_BUTTON_ORDER);
                    _button.SetActive(true);
                    _buttonText.gameObject.SetActive(true);
                    break;
                case ButtonType.Cancel:
                    _button.SetUVPixel(640, 400, 56, 48);
                    _button.SetNinePatchBorder(24, 0, 24, 0);
                    _buttonText.SetOutlineColor(new Color32(17, 2, 109, 255));
                    _buttonText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_BUTTON_CANCEL);
                    _button.SetActive(true);
                    _buttonText.gameObject.SetActive(true);
                    break;
            }

            // This stored value is what GetPushedFlag tests.
            _buttonType = type;
        }

        /// <summary>
        /// ボタンタイプを取得
        /// </summary>
        /// <returns></returns>
        public ButtonType GetButtonType()
        {
            return _buttonType;
        }

        public RectTransform GetButtonTransform()
        {
            // Exposes the button's rect so callers can use the same area that GetPushedFlag
            // hit-tests.
            return _button.GetRectTransform();
        }

        /// <summary>
        /// クエストアイテムのデータを設定
        /// </summary>
        public void SetData(UIQuestItemData data)
        {
            // Expects data and data.questData to be non-null. Every widget is rewritten on each
            // call, so a reused row never shows the previous quest's values.
            _nameText.text = data.questData.questTitleName;

            string s = string.Empty;

            bool isProgress = false;
            // The counter is shown only when the denominator is positive. For example, numerator 3
            // and denominator 5 shows the fraction built from 3 and 5, while a denominator of 0
            // hides the text, backing and label together.
            if (data.denominator > 0)
            {
                isProgress = true;
                _progressText.text = TextUtil.CommonFraction(data.numerator, data.denominator);
            }

            // The explanation falls back to an empty string when there is no progress entry. This
            // clears any journal text left from an earlier quest.
            if (data.progress != null)
                s = data.progress.journal;

            // All three progress elements share one flag, so they show and hide together.
            _progressText.gameObject.SetActive(isProgress);
            _progressBaseImage.SetActive(isProgress);
            _progressImage.SetActive(isProgress);

            _explanationText.text = s;

            // Days take priority. With 1 day, 2 hours and 5 minutes, the day message gets all
            // three values. With 0 days, 2 hours and 0 minutes, the hour/minute message gets 2 and
            // 0. When all three are zero, the text is cleared and its backing hidden.
            if (data.limitDay > 0)
            {
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME_DAY), data.limitDay.ToString(), data.limitHour.ToString(), data.limitMinute.ToString());
                _limitTimeBaseImage.SetActive(true);
            }
            else if (data.limitHour > 0 || data.limitMinute > 0)
            {
                // This case is reached only when limitDay is 0 or less and at least one of hour or
                // minute is positive.
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME), data.limitHour.ToString(), data.limitMinute.ToString());
                _limitTimeBaseImage.SetActive(true);
            }
            else
            {
                // Only the backing is hidden. The text object stays active with empty content.
                _limitTimeText.text = string.Empty;
                _limitTimeBaseImage.SetActive(false);
            }

            // The step counter appears only for offered quests that have a progress list. It needs
            // at least one entry, because the last entry supplies the total.
            if (data.isOffer && data.progressList != null)
            {
                // The total is the sequence number of the last progress entry, not the count of
                // entries.
                int lastSequence = data.progressList[data.progressList.Count - 1].sequence;
                if (data.questData.clearBitNum > 0)
                {
                    // 進行度表示は%数で表示するので、クリア条件用のシーケンスを加算する
                    lastSequence++;
                }
                // For example, if the last entry's sequence is 3 and clearBitNum is positive, the
                // total becomes 4. Sequence 2 then shows the 2-and-4 message, while sequence 4 or
                // higher clears the text.
                if (data.sequence < lastSequence)
                    _questSequenceText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_SEQUENCE), data.sequence.ToString(), lastSequence.ToString());
                else
                    _questSequenceText.text = string.Empty;
            }
            else
                _questSequenceText.text = string.Empty;

            // Each known category picks a 368x48 atlas row: y 320, 368 or 416, each 48 apart. It
            // is drawn into the 184x24 rect set in CreateObjects. Any other category hides the
            // banner.
            switch (data.questData.questCategory)
            {
                case QuestCategory.Main:
                    _questCategoryImage.SetUVPixel(512, 320, 368, 48);
                    _questCategoryImage.SetActive(true);
                    break;
                case QuestCategory.Sub:
                    _questCategoryImage.SetUVPixel(512, 368, 368, 48);
                    _questCategoryImage.SetActive(true);
                    break;
                case QuestCategory.Job:
                    _questCategoryImage.SetUVPixel(512, 416, 368, 48);
                    _questCategoryImage.SetActive(true);
                    break;
                default:
                    _questCategoryImage.SetActive(false);
                    break;
            }

            // The icon and the text label follow the same flag, so they always appear together.
            _keyQuestIconImage.SetActive(data.keyQuest);
            _keyQuestImage.SetActive(data.keyQuest);

            // Stored last, after every widget has been updated from data.
            this.questData = data;
        }

        /// <summary>
        /// アルファ値の設定
        /// </summary>
        public void SetAlpha(float alpha)
        {
            // Images use SetAlphaColor. Texts are given a new Color that keeps their current RGB
            // and replaces only the alpha, so the white outline texts and the dark body texts keep
            // their tints.
            _baseImage.SetAlphaColor(alpha);
            _lineImage.SetAlphaColor(alpha);
            _nameText.color = new Color(_nameText.color.r, _nameText.color.g, _nameText.color.b, alpha);
            _explanationText.color = new Color(_explanationText.color.r, _explanationText.color.g, _explanationText.color.b, alpha);
            _button.SetAlphaColor(alpha);
            _keyQuestImage.SetAlphaColor(alpha);
            _questCategoryImage.SetAlphaColor(alpha);
            _progressBaseImage.SetAlphaColor(alpha);
            _progressImage.SetAlphaColor(alpha);
            _progressText.color = new Color(_progressText.color.r, _progressText.color.g, _progressText.color.b, alpha);
            _questSequenceText.color = new Color(_questSequenceText.color.r, _questSequenceText.color.g, _questSequenceText.color.b, alpha);
            _keyQuestIconImage.SetAlphaColor(alpha);
        }

        /// <summary>
        /// ボタンを押したかどうか
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool GetPushedFlag(PointerEventData e)
        {
            var b = false;

            // A press counts only when a button is shown and the event position falls inside the
            // button rect. The rect is tested with the press event's camera so the result matches
            // camera-rendered canvases.
            if (_buttonType != ButtonType.Invisible && RectTransformExtension.RectangleContainsScreenPoint(_button.GetRectTransform(), e.position, e.pressEventCamera))
                b = true;

            return b;
        }
    }
}
