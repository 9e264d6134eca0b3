/*
 * Builds and fills one row of a mission list: a background, an icon, the name and explanation, the
 * progress fraction, the reward text, the time remaining, a mission-type tag, a claim button and a
 * received stamp. A row gets its UI objects either from CreateObjects, which builds them under its
 * own RectTransform, or from Duplicate, which binds to an existing GameObject whose children are
 * in the same order. SetData then fills the row from a UIMissionItemData and starts loading the
 * icon. Update must be called every frame until that load finishes. GetPushedButtonFlag reports
 * whether a pointer event landed on the claim button.
 */
using System;
using System.Text;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// Row view used by a table view; it takes its rectTransform, gameObject and _parent from
    /// LegacyUITableViewItemBase.
    /// </summary>
    public class LegacyUIMissionItem : LegacyUITableViewItemBase
    {
        /*
         * ButtonType
         */
        public enum ButtonType
        {
            /// <summary>
            /// Invisible is the first member, so it is the enum's default value and the value
            /// _buttonType holds before SetButtonType is first called.
            /// </summary>
            Invisible,
            Get,
        }

        /*
         * public変数
         */

        // 横幅
        public const int Width = 512;
        // 高さ
        public const int Height = 136;
        // Resourceの管理
        private UIResourceManager _uiResourceManager;
        // ミッションの情報
        public UIMissionItemData missionData;

        // Resource
        private FieldMessageResource _message;

        // ボタンの種類
        private ButtonType _buttonType;

        // 後ろにひかれてる黒い奴
        private LegacyUIRawImage _baseImage;
        // 達成状況の後ろにひかれてるやつ
        private LegacyUIRawImage _achieveBaseImage;
        // 達成状況の後ろに引かれてる
        private LegacyUIRawImage _achieveImage;
        // 達成状況
        private CustomText _achieveText;
        // ビットたち
        private LegacyUIRawImage _rewardBaseImage;
        // もらえるやつ
        private CustomText _rewardText;
        // アイコン
        private LegacyUIRawImage _iconImage;
        // Resourceの読み込み状況確認
        private IResource _loadingResource;
        // 横にひかれてる重要そうな線
        private LegacyUIRawImage _lineImage;
        // ミッションの名前
        private CustomText _nameText;
        // ミッションの説明
        private CustomText _explanationText;
        // ボタンの見出し
        private CustomText _buttonText;
        // ボタン
        private LegacyUIRawImage _button;
        // 受け取り済み
        private LegacyUIRawImage _receivedImage;
        // 制限時間
        private CustomText _limitTimeText;
        // 制限時間の後ろにひかれるやつ
        private LegacyUIRawImage _limitTimeBaseImage;
        // ミッションの種類
        private LegacyUIRawImage _missionTypeImage;

        /*
         * コンストラクタ
         */
        public LegacyUIMissionItem(UIResourceManager uiResourceManager, FieldMessageResource message)
        {
            // Calls no base constructor with a parent, so no RectTransform is set up here;
            // Duplicate is the shown method that assigns gameObject and rectTransform later.
            _uiResourceManager = uiResourceManager;
            _message = message;
        }

        /*
         * コンストラクタ
         */
        public LegacyUIMissionItem(RectTransform parent, UIResourceManager uiResourceManager, FieldMessageResource message)
            : base(parent)
        {
            _uiResourceManager = uiResourceManager;
            _message = message;

            // The top-left anchor lets the table view place the row by offsets from its parent's
            // top-left corner.
            rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
        }

        /*
         * 生成
         */
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            // Every nine-patch part below cuts its region from this common texture. The achieve,
            // received and mission-type images use the localized texture from the next line.
            var tameiki_time = UIResource.getResource(UIPreset.GetCommonTexture());
            var achieveTexture = UIResource.getResource(UIPreset.GetLocalizeTexture());
            var NormalTextColor = UIPreset.GetNormalTextColor();

            // The order of creation fixes each child's sibling index, since SetParent appends.
            // That sets the draw order and the child indices Duplicate reads, so keep the two
            // methods in the same order.
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _baseImage.SetParent(rectTransform);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(tameiki_time);
            _baseImage.SetUVPixel(Width, 88, 56, 56);
            _baseImage.SetNinePatchBorder(24f, 24f, 24f, 24f);
            // The background is 4 pixels taller than the row (512 x 140) while the row itself is
            // sized 512 x 136 at the end of this method.
            _baseImage.SetSize(Width, Height + 4);

            _rewardBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _rewardBaseImage.SetParent(rectTransform);
            _rewardBaseImage.SetAnchor(RectTransformAnchor.Center);
            _rewardBaseImage.SetImage(tameiki_time);
            _rewardBaseImage.SetUVPixel(832, 328, 16, 24);
            _rewardBaseImage.SetNinePatchBorder(0f, 0f, 8, 0f);
            _rewardBaseImage.SetSize(308, 24);
            // With Height 136 the y offset is -(68 - 14) = -54, placing the strip near the bottom
            // of the centre-anchored row; the achieve strip below uses the same y.
            _rewardBaseImage.SetPosition(82, -(Height / 2 - 14));

            _achieveBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _achieveBaseImage.SetParent(rectTransform);
            _achieveBaseImage.SetAnchor(RectTransformAnchor.Center);
            _achieveBaseImage.SetImage(tameiki_time);
            _achieveBaseImage.SetUVPixel(800, 328, 24, 24);
            _achieveBaseImage.SetNinePatchBorder(8, 0f, 8, 0f);
            _achieveBaseImage.SetSize(176, 24);
            _achieveBaseImage.SetPosition(-152f, -(Height / 2 - 14));

            _lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _lineImage.SetParent(rectTransform);
            _lineImage.SetAnchor(RectTransformAnchor.Center);
            _lineImage.SetImage(tameiki_time);
            _lineImage.SetUVPixel(536, 496, 24, 8);
            _lineImage.SetNinePatchBorder(8, 0f, 8, 0f);
            _lineImage.SetSize(396, 8);
            _lineImage.SetPosition(48, 17f);

            _button = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _button.SetParent(rectTransform);
            _button.SetAnchor(RectTransformAnchor.BottomRight);
            _button.SetImage(tameiki_time);
            _button.SetUVPixel(584, 400, 56, 48);
            _button.SetNinePatchBorder(24f, 0f, 24f, 0f);
            _button.SetSize(104, 48);
            _button.SetPosition(-76, 56f);

            _limitTimeBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _limitTimeBaseImage.SetParent(rectTransform);
            _limitTimeBaseImage.SetAnchor(RectTransformAnchor.CenterBottom);
            _limitTimeBaseImage.SetImage(tameiki_time);
            _limitTimeBaseImage.SetUVPixel(800, 328, 24, 24);
            _limitTimeBaseImage.SetNinePatchBorder(8, 0f, 8, 0f);
            _limitTimeBaseImage.SetSize(200, 24);
            _limitTimeBaseImage.SetPosition(-115, -13f);

            // No texture is set here; SetData clears it and SetIconImage fills it once the icon
            // resource has loaded.
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _iconImage.SetParent(rectTransform);
            _iconImage.SetAnchor(RectTransformAnchor.Center);
            _iconImage.SetSize(96, 96);
            _iconImage.SetPosition(-196f, 10f);

            _achieveImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _achieveImage.SetParent(rectTransform);
            _achieveImage.SetAnchor(RectTransformAnchor.Center);
            _achieveImage.SetImage(achieveTexture);
            _achieveImage.SetUVPixel(512, 208, 80, 24);
            _achieveImage.SetSize(80, 24);
            // -(136 / 2 - 8 - 12 + 2) = -(68 - 18) = -50, four pixels above the achieve strip at
            // -54.
            _achieveImage.SetPosition(-200f, -(Height / 2 - 8 - 12 + 2));


            _receivedImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _receivedImage.SetParent(rectTransform);
            _receivedImage.SetAnchor(RectTransformAnchor.Right);
            _receivedImage.SetImage(achieveTexture);
            _receivedImage.SetUVPixel(880, 328, 136, 136);
            _receivedImage.SetSize(100, 100);
            _receivedImage.SetPosition(-75, 0);

            // ミッションの種類
            _missionTypeImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            _missionTypeImage.SetParent(rectTransform);
            _missionTypeImage.SetAnchor(RectTransformAnchor.TopLeft);
            _missionTypeImage.SetImage(achieveTexture);
            _missionTypeImage.SetSize(96, 24);
            // Only size and position are set here; SetData picks the UV region from the Daily or
            // Weekly flag.
            _missionTypeImage.SetPosition(157, -12);

            // タイトル
            _nameText = uiCreator.CreateClipRectText();
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            _nameText.alignment = TextAnchor.UpperLeft;
            _nameText.color = NormalTextColor;
            _nameText.SetFontSize(22);
            _nameText.rectTransform.sizeDelta = new Vector2(0, 22);
            // sizeDelta.y is 22, so the y is -(25 + 11) = -36: the text's centre sits 25 pixels
            // plus half its height below the row's top edge.
            _nameText.rectTransform.anchoredPosition = new Vector2(119, -(25 + _nameText.rectTransform.sizeDelta.y / 2));

            // 説明
            _explanationText = uiCreator.CreateClipRectText();
            _explanationText.transform.SetParent(rectTransform, false);
            _explanationText.rectTransform.SetAnchor(RectTransformAnchor.TopLeft);
            _explanationText.alignment = TextAnchor.UpperLeft;
            _explanationText.color = NormalTextColor;
            _explanationText.SetFontSize(22);
            _explanationText.rectTransform.sizeDelta = new Vector2(0, 22 * 3);
            // Three lines of 22 pixels give a height of 66, so the y is -(61 + 33) = -94, which
            // keeps the text's top edge 61 pixels below the row's top.
            _explanationText.rectTransform.anchoredPosition = new Vector2(119, -(61 + _explanationText.rectTransform.sizeDelta.y / 2));

            // ボタン
            _buttonText = uiCreator.CreateClipRectText();
            _buttonText.transform.SetParent(rectTransform, false);
            _buttonText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            _buttonText.alignment = TextAnchor.MiddleCenter;
            _buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _buttonText.SetOutlineEnabled(true);
            _buttonText.SetFontSize(22);
            // The label's visibility is switched together with _button in SetButtonType.
            _buttonText.rectTransform.anchoredPosition = new Vector2(-76, 56);

            // 達成状況
            _achieveText = uiCreator.CreateClipRectText();
            _achieveText.transform.SetParent(rectTransform, false);
            _achieveText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            _achieveText.alignment = TextAnchor.MiddleCenter;
            _achieveText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _achieveText.SetOutlineEnabled(true);
            _achieveText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _achieveText.SetFontSize(22);
            _achieveText.rectTransform.sizeDelta = new Vector2(0, 22);
            // White with a black outline; SetData later overwrites the white fill colour with
            // white or the disabled grey.
            _achieveText.rectTransform.anchoredPosition = new Vector2(-362, 18);
            // ビット
            _rewardText = uiCreator.CreateClipRectText();
            _rewardText.transform.SetParent(rectTransform, false);
            _rewardText.rectTransform.SetAnchor(RectTransformAnchor.BottomRight);
            // Right alignment makes the reward text, however long, end at the same x (-18 from the
            // right).
            _rewardText.alignment = TextAnchor.MiddleRight;
            _rewardText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _rewardText.SetOutlineEnabled(true);
            _rewardText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _rewardText.SetFontSize(22);
            _rewardText.rectTransform.sizeDelta = new Vector2(0, 22);
            _rewardText.rectTransform.anchoredPosition = new Vector2(-18, 18);

            // 制限時間
            _limitTimeText = uiCreator.CreateClipRectText();
            _limitTimeText.transform.SetParent(rectTransform, false);
            _limitTimeText.rectTransform.SetAnchor(RectTransformAnchor.CenterBottom);
            _limitTimeText.alignment = TextAnchor.MiddleCenter;
            _limitTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _limitTimeText.SetFontSize(16);
            _limitTimeText.rectTransform.sizeDelta = new Vector2(0, 16);
            _limitTimeText.rectTransform.anchoredPosition = new Vector2(-115, -13f);

            // サイズ指定
            SetSize(Width, Height);
        }

        /*
         * 複製
         */
        public void Duplicate(RectTransform parent, GameObject res)
        {
            // Binds this row to an existing GameObject instead of creating objects. res must have
            // the same child order that CreateObjects produces (ten raw images, then six texts),
            // or components are bound to the wrong fields or GetComponent returns null.
            _parent = parent;
            gameObject = res;
            rectTransform = res.GetComponent<RectTransform>();
            // worldPositionStays false keeps the object's local layout relative to the new parent.
            rectTransform.SetParent(parent, false);

            int childCount = 0;
            var rectTransformParent = res.transform;
            // childCount is post-incremented, so each line reads the next sibling index, from 0 to
            // 15.
            _baseImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _rewardBaseImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _achieveBaseImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _lineImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _button = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _limitTimeBaseImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());

            _iconImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _achieveImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _receivedImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());
            _missionTypeImage = new LegacyUIRawImage(rectTransformParent.GetChild(childCount++).GetComponent<RawImage>());

            _nameText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
            _explanationText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
            _buttonText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
            _achieveText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
            _rewardText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
            // Only references are rebound; missionData and _buttonType are not restored, so
            // SetData must be called before the row's state is used.
            _limitTimeText = rectTransformParent.GetChild(childCount++).GetComponent<CustomText>();
        }

        /*
         * 毎フレームの処理
         */
        public void Update()
        {
            //Resourceがロード中なら描画この時点でする
            if (_loadingResource != null)
            {
                // _loadingResource is non-null only between SetData starting an icon load and
                // SetIconImage finding it ready; until then this polls once per frame.
                SetIconImage();
            }
        }

        /*
         * アイコン画像をセット
         */
        private void SetIconImage()
        {
            //画像l読み込みの確認
            if (_loadingResource.IsReady())
            {
                // Callers must check _loadingResource for null first: Update does, and SetData
                // sets it just before calling.
                _iconImage.SetImage(_loadingResource.GetResource());
                _iconImage.SetActive(true);
                // Clearing the reference stops Update from polling and shows that the icon is in
                // place.
                _loadingResource = null;
            }
        }

        /*
         * TableViewが使っているTransformを取得
         */
        public RectTransform GetTransform()
        {
            // Returns the same RectTransform the row was built or bound on, so the table view can
            // position it.
            return rectTransform;
        }

        /*
         * サイズを指定
         */
        public override void SetSize(float _width, float _height)
        {
            // Forwards unchanged to the base implementation.
            base.SetSize(_width, _height);
        }

        /*
         * 種類をセット
         */
        public void SetButtonType(ButtonType type)
        {
            // Values other than the two cases change nothing visible but are still stored in
            // _buttonType.
            switch (type)
            {
                case ButtonType.Invisible:
                    {
                        // Hiding the button also makes GetPushedButtonFlag return false without a
                        // hit test, because that test keys off _buttonType.
                        _button.SetActive(false);
                        _buttonText.gameObject.SetActive(false);
                        break;
                    }

                case ButtonType.Get:
                    {
                        // Resets the button to the same region and borders used in CreateObjects
                        // before it is shown.
                        _button.SetUVPixel(584, 400, 56, 48);
                        _button.SetNinePatchBorder(24, 0, 24, 0);

                        _buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
                        _buttonText.text = _message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_BUTTON_GET);

                        _button.SetActive(true);
                        _buttonText.gameObject.SetActive(true);
                        break;
                    }
            }

            // Stored after the visuals change, so GetButtonType and GetPushedButtonFlag reflect
            // the last call.
            _buttonType = type;
        }

        /*
         * スロット内ボタンの種類取得
         */
        public ButtonType GetButtonType()
        {
            // Returns Invisible, the enum default, if SetButtonType has never been called.
            return _buttonType;
        }

        /*
         * ミッションの情報をセット
         */
        public void SetData(UIMissionItemData data)
        {
            // データをセットする
            missionData = data;

            // 名前
            _nameText.text = data.progressData.missionData.name;
            // 説明
            _explanationText.text = data.progressData.missionData.explanation;


            // ボタン
            if (data.progressData.count >= data.progressData.targetCount)
            {
                // Reached only when progress is at or past the target. Received gives the hidden
                // button plus stamp, otherwise the Get button. Below the target the button and
                // stamp are both hidden, even when received is set.
                if (data.progressData.received)
                {
                    // 受け取り済み
                    SetButtonType(ButtonType.Invisible);
                    _receivedImage.SetActive(true);
                }
                else
                {
                    // 受け取れる
                    SetButtonType(ButtonType.Get);
                    _receivedImage.SetActive(false);
                }
            }
            else
            {
                // 受け取れない
                SetButtonType(ButtonType.Invisible);
                _receivedImage.SetActive(false);
            }

            // 制限時間
            int day = data.limitMinute / 60 / 24;
            // For limitMinute = 1565: 1565 / 60 = 26 hours, so day = 26 / 24 = 1, hour = 26 % 24 =
            // 2, minutes = 1565 % 60 = 5. Integer division drops seconds and partial units.
            int hour = (data.limitMinute / 60) % 24;
            int minutes = data.limitMinute % 60;
            // With a day count of zero the shorter message without a day field is used. The day,
            // hour and minute strings go into TextUtil.Replace in that order.
            if (day > 0)
            {
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME_DAY), day.ToString(), hour.ToString(), minutes.ToString());
            }
            else
            {
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_QUEST_LIST_LIMIT_TIME), hour.ToString(), minutes.ToString());
            }

            // ミッションの種類
            if (data.progressData.missionData.IsFlag(MissionAchievementFlag.Daily))
            {
                // Daily is tested first, so a mission with both flags shows the Daily region.
                _missionTypeImage.SetUVPixel(896, 224, 96, 24);
            }
            else if (data.progressData.missionData.IsFlag(MissionAchievementFlag.Weekly))
            {
                _missionTypeImage.SetUVPixel(896, 248, 96, 24);
            }

            // ミッションの状態ごとの色の変換
            if (data.progressData.count >= data.progressData.targetCount && data.progressData.received)
            {
                // 受け取り済みだったらグレー
                _iconImage.SetColor(UIGlobal.DISABLED_COLOR);
                _baseImage.SetColor(UIGlobal.DISABLED_COLOR);
                _lineImage.SetColor(UIGlobal.DISABLED_COLOR);
                _achieveBaseImage.SetColor(UIGlobal.DISABLED_COLOR);
                _achieveImage.SetColor(UIGlobal.DISABLED_COLOR);
                _rewardBaseImage.SetColor(UIGlobal.DISABLED_COLOR);
                _missionTypeImage.SetColor(UIGlobal.DISABLED_COLOR);
                _limitTimeText.color = UIGlobal.DISABLED_COLOR;
                _achieveText.color = UIGlobal.DISABLED_COLOR;
                _rewardText.color = UIGlobal.DISABLED_COLOR;
            }
            else
            {
                // The colours are set back to white in every other case, so a reused row does not
                // keep the grey from an earlier SetData.
                _iconImage.SetColor(Color.white);
                _baseImage.SetColor(Color.white);
                _lineImage.SetColor(Color.white);
                _achieveBaseImage.SetColor(Color.white);
                _achieveImage.SetColor(Color.white);
                _rewardBaseImage.SetColor(Color.white);
                _missionTypeImage.SetColor(Color.white);
                _limitTimeText.color = Color.white;
                _achieveText.color = Color.white;
                _rewardText.color = Color.white;
            }

            // アイコン
            string filename = TextUtil.GetAchieveIconFilename(GetIconId(data.progressData.missionData.missionCategory));
            // Loading starts asynchronously; _loadingResource stays set until SetIconImage sees it
            // ready.
            _loadingResource = _uiResourceManager.startLoading(filename);
            // Clears any icon left from a previous mission so it is not shown while the new one
            // loads.
            _iconImage.SetImage(null);
            // Checks once at once, so an already-loaded resource shows without waiting for the
            // next Update.
            SetIconImage();

            // 達成状況
            _achieveText.text = TextUtil.CommonFraction(data.progressData.count, data.progressData.targetCount);

            // ビット
            _rewardText.text = CreateRewardText(data);

            // The background is switched on after every field is filled.
            _baseImage.SetActive(true);
        }

        // 報酬の取得状況
        private string CreateRewardText(UIMissionItemData _data)
        {
            // Each reward's formatted message is appended straight after the last, with no
            // separator added here. If no reward applies, the result is an empty string.
            var textBuilder = new StringBuilder();
            var rewardData = _data.progressData.questRewardData;

            // 蛇ノ目
            if (rewardData.rewardGold != 0)
            {
                // Each currency amount is added only when it is non-zero; negative amounts still
                // pass this check.
                textBuilder.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ZELL), rewardData.rewardGold.ToString()));
            }

            // ビット
            if (rewardData.rewardGem != 0)
            {
                textBuilder.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_GEM), rewardData.rewardGem.ToString()));
            }

            // 仮ビット
            if (rewardData.rewardKariGold != 0)
            {
                textBuilder.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_KARI_GOLD), rewardData.rewardKariGold.ToString()));
            }

            // 報酬アイテムたち
            if (_data.rewardItemDatas != null)
            {
                // rewardItemDatas and rewardData.rewardItemNums are parallel arrays.
                // rewardItemNums must be at least as long as rewardItemDatas for every non-null
                // entry.
                for (int i = 0; i < _data.rewardItemDatas.Length; ++i)
                {
                    var item = _data.rewardItemDatas[i];
                    // Null entries are skipped but i still advances, so later items keep their
                    // matching counts.
                    if (item != null)
                    {
                        textBuilder.Append(TextUtil.Replace(_message.questMenuMessage.GetMessage(QuestMenuMsgNo.QUEST_MENU_MSG_ACHIEVE_LIST_REWARD_ITEM), item.name, rewardData.rewardItemNums[i].ToString()));
                    }
                }
            }

            return textBuilder.ToString();
        }

        // ミッションの種類に応じたアイコンidの配列
        private int GetIconId(MissionAchievementMissionCategory category)
        {
            // Categories not listed in the switch return 0, as do the three listed with 0. Several
            // categories share an id, and the result goes to TextUtil.GetAchieveIconFilename in
            // SetData.
            int dataIndex = 0;
            switch (category)
            {
                case MissionAchievementMissionCategory.BattleCount:
                    {
                        dataIndex = 12;
                        break;
                    }

                case MissionAchievementMissionCategory.HarvestCount:
                    {
                        dataIndex = 19;
                        break;
                    }

                case MissionAchievementMissionCategory.LikeCount:
                    {
                        dataIndex = 10;
                        break;
                    }

                case MissionAchievementMissionCategory.ItemSynthesisCount:
                    {
                        dataIndex = 19;
                        break;
                    }

                case MissionAchievementMissionCategory.BondContribution:
                    {
                        dataIndex = 0;
                        break;
                    }

                case MissionAchievementMissionCategory.Chat:
                    {
                        dataIndex = 0;
                        break;
                    }

                case MissionAchievementMissionCategory.ScreenShot:
                    {
                        dataIndex = 0;
                        break;
                    }

                case MissionAchievementMissionCategory.ReceiveAssistant:
                    {
                        dataIndex = 8;
                        break;
                    }

                case MissionAchievementMissionCategory.DailyAllComplete:
                    {
                        dataIndex = 18;
                        break;
                    }

                case MissionAchievementMissionCategory.PresentCount:
                    {
                        dataIndex = 9;
                        break;
                    }

                case MissionAchievementMissionCategory.BuildUpWeapon:
                    {
                        dataIndex = 14;
                        break;
                    }

                case MissionAchievementMissionCategory.BuidUpPartner:
                    {
                        dataIndex = 9;
                        break;
                    }

                case MissionAchievementMissionCategory.BuidUpSkill:
                    {
                        dataIndex = 16;
                        break;
                    }

                case MissionAchievementMissionCategory.PvP:
                    {
                        dataIndex = 12;
                        break;
                    }

                case MissionAchievementMissionCategory.LimitBreak:
                    {
                        dataIndex = 16;
                        break;
                    }

                case MissionAchievementMissionCategory.QuestEvent:
                    {
                        dataIndex = 12;
                        break;
                    }
            }

            return dataIndex;
        }

        /*
         * ボタンが押されたかどうか
         */
        public bool GetPushedButtonFlag(PointerEventData e)
        {
            // Returns false when the button is hidden or the press is outside it.
            bool isPushed = false;

            // ボタンが表示されていたら
            if (_buttonType != ButtonType.Invisible)
            {
                // スクリーン座標を有効なカメラからRectに収めているか確認
                if (_button.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
                {
                    isPushed = true;
                }
            }

            return isPushed;
        }
    }
}
