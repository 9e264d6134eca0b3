/*
 * Represents one row of the lottery ticket list: the ticket number on the left and its local
 * purchase time on the right, over a nine-patch background. The first row is built by
 * CreateObjects; further rows are clones rebound by Duplicate, which finds the same three parts by
 * child order. SetData then fills either kind of row, converting the stored UTC ticks to local
 * time before formatting.
 */
namespace Briletro
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// ロト屋チケットアイテム。
    /// </summary>
    public class LegacyUILotteryShopTicketItem : LegacyUITableViewItemBase
    {
        public const int Width = 512;
        public const int Height = 72;

        // チケットデータ。
        public UILotteryShopTicketItemData data;

        // 背景画像
        private LegacyUIRawImage _baseImage;

        // 番号テキスト
        private CustomText _nameText;

        // 購入日時テキスト
        private CustomText _purchaseTimeText;

        /// <summary>
        /// 項目を生成する。
        /// </summary>
        public LegacyUILotteryShopTicketItem()
        {
        }

        /// <summary>
        /// 項目を生成する。
        /// </summary>
        /// <param name="parent">親の矩形</param>
        public LegacyUILotteryShopTicketItem(RectTransform parent)
            : base(parent)
        {
            this.rectTransform.SetAnchor(RectTransformAnchor.Left);
        }

        /// <summary>
        /// オブジェクトを作成します。
        /// </summary>
        /// <param name="uiCreator">ユーザインタフェース作成</param>
        public void CreateObjects(LegacyUICreator uiCreator)
        {
            UnityEngine.Object tex = UIResource.getResource(UIPreset.GetCommonTexture());
            Color normalTextColor = UIPreset.GetNormalTextColor();

            // 背景画像
            this._baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            this._baseImage.SetParent(this.rectTransform);
            this._baseImage.SetAnchor(RectTransformAnchor.Center);
            this._baseImage.SetImage(tex);
            // A 56-pixel square of the common texture stretches between 24-unit left and right
            // borders, and the 488 width leaves 12 units on each side of the 512-wide row.
            this._baseImage.SetUVPixel(512, 88, 56, 56);
            this._baseImage.SetNinePatchBorder(24.0f, 0.0f, 24.0f, 0.0f);
            this._baseImage.SetSize(488.0f, 72.0f);

            // 番号テキスト
            this._nameText = uiCreator.CreateClipRectText();
            this._nameText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            this._nameText.alignment = TextAnchor.MiddleLeft;
            this._nameText.transform.SetParent(this.rectTransform, false);
            this._nameText.color = normalTextColor;
            this._nameText.SetFontSize(22);

            Vector2 nameTextSize = new Vector2(264, 22);
            this._nameText.rectTransform.sizeDelta = nameTextSize;
            // The offsets place the text's left edge at −216 and bottom at −11: the centre becomes
            // (−216 + 132, −11 + 11) = (−84, 0), so the text spans −216 to 48 and is vertically
            // centred.
            this._nameText.rectTransform.anchoredPosition = new Vector2(
                -216 + (nameTextSize.x * 0.5f),
                -11 + (nameTextSize.y * 0.5f));

            // 購入日時テキスト
            this._purchaseTimeText = uiCreator.CreateClipRectText();
            this._purchaseTimeText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            this._purchaseTimeText.alignment = TextAnchor.MiddleRight;
            this._purchaseTimeText.transform.SetParent(this.rectTransform, false);
            this._purchaseTimeText.color = normalTextColor;
            this._purchaseTimeText.SetFontSize(22);

            Vector2 purchaseTimeSize = new Vector2(264, 22);
            this._purchaseTimeText.rectTransform.sizeDelta = purchaseTimeSize;
            // Same size as the number text but shifted so it spans −48 to 216 with its centre at
            // (84, 0); right alignment keeps the time flush with the right end.
            this._purchaseTimeText.rectTransform.anchoredPosition = new Vector2(
                -48 + (purchaseTimeSize.x * 0.5f),
                -11 + (purchaseTimeSize.y * 0.5f));


            this.SetSize(512.0f, 72.0f);
        }

        /// <summary>
        /// オブジェクトを複製する。
        /// </summary>
        /// <param name="parent">親の矩形。</param>
        /// <param name="res">複製元。</param>
        public void Duplicate(RectTransform parent, GameObject res)
        {
            // Called on a row made with the parameterless constructor, which has no objects of its
            // own until this binds the clone.
            this._parent = parent;
            this.gameObject = res;
            this.rectTransform = res.GetComponent<RectTransform>();
            // Passing false keeps the clone's local layout values when it moves under the new
            // parent.
            this.rectTransform.SetParent(parent, false);

            // Indexes 0, 1 and 2 must match the order CreateObjects attached the background,
            // number text and time text; changing that order on either side binds the wrong
            // components.
            int childIndex = 0;
            Transform resTransform = res.transform;
            this._baseImage = new LegacyUIRawImage(resTransform.GetChild(childIndex++).GetComponent<RawImage>());
            this._nameText = resTransform.GetChild(childIndex++).GetComponent<CustomText>();
            this._purchaseTimeText = resTransform.GetChild(childIndex++).GetComponent<CustomText>();
        }

        /// <summary>
        /// データを設定する。
        /// </summary>
        /// <param name="data">チケットデータ。</param>
        /// <param name="message">フィールドメッセージ。</param>
        public void SetData(UILotteryShopTicketItemData data, FieldMessageResource message)
        {
            // データ保持。
            this.data = data;

            // 番号テキスト
            this._nameText.text = data.number.ToString();

            // 購入日時テキスト
            this.SetPurchaseTime(ServerTime.UtcTicksToLocalTime(data.purchaseTimeTick), message);
        }

        /// <summary>
        /// 購入日時を設定する。
        /// </summary>
        /// <param name="purchaseTime">購入日時(ローカル時間)。</param>
        /// <param name="message">フィールドメッセージ。</param>
        private void SetPurchaseTime(System.DateTime purchaseTime, FieldMessageResource message)
        {
            // Seconds are dropped; the purchase-time message is filled with a year-month-day
            // string and an hour-minute string.
            int year = purchaseTime.Year;
            int month = purchaseTime.Month;
            int day = purchaseTime.Day;
            int hour = purchaseTime.Hour;
            int minute = purchaseTime.Minute;

            this._purchaseTimeText.text = TextUtil.Replace(
                message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_TICKET_PURCHASE_TIME),
                TextUtil.GetTimeStringYMD(year, month, day),
                TextUtil.GetTimeStringHM(hour, minute));
        }
    }
}
