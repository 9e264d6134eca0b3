/*
 * Builds a scrolling window that lists lottery-shop rewards under group header rows.
 * UpdateItemList flattens the lineup into one data entry per header and per reward kind, then
 * CreateList hands that data to the base list, which fills a small pool of row views through
 * UpdateItem. The constructor sizes the window, explanation text, scroll area and scrollbar before
 * LocateObjects places the arrows and scrollbar from those sizes. Whether the list responds to
 * input combines the flag set by SetEnableControl with the state passed to
 * TotalizedEnableStatedChanged.
 */
namespace Briletro
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// ロト屋景品リストビュー。
    /// </summary>
    public class LegacyUILotteryShopRewardItemList :
        LegacyUIListBase<UILotteryShopRewardItemData, LegacyUILotteryShopRewardItem>,
        LegacyUITableViewListener
    {
        private const int Width = 552;
        private const int Height = 636;

        // スクロールエリア
        private const int ScrollAreaWidth = 512;
        private const int ScrollAreaHeight = 448;

        // フィールドメッセージへの参照
        private FieldMessageResource _message;

        // ユーザインタフェース作成
        private LegacyUICreator _uiCreator;

        // ウィンドウ
        private LegacyUIMenuWindow _window;

        // ロト屋景品説明テキスト
        private CustomText _lotteryShopRewardExplanationText;

        // 操作可能か
        private bool _enableControl = true;

        /// <summary>
        /// ロト屋景品リストビューを初期化する。
        /// </summary>
        /// <param name="uiCanvas">親のキャンバス。</param>
        /// <param name="message">フィールドメッセージ。</param>
        /// <param name="uiCreator">ユーザインタフェース作成。</param>
        public LegacyUILotteryShopRewardItemList(
            UICanvas uiCanvas,
            FieldMessageResource message,
            LegacyUICreator uiCreator)
            : base(uiCanvas.canvasTransform, string.Empty)
        {
            this._message = message;
            this._uiCreator = uiCreator;

            // 自身
            this.SetAnchor(RectTransformAnchor.BottomLeft);

            // ウィンドウ
            this._window = new LegacyUIMenuWindow(this._rectTransform, uiCreator);

            // ロト屋景品説明テキスト
            this._lotteryShopRewardExplanationText = uiCreator.CreateText();
            this._lotteryShopRewardExplanationText.transform.SetParent(this._rectTransform, false);
            this._lotteryShopRewardExplanationText.rectTransform.SetAnchor(RectTransformAnchor.Top);
            this._lotteryShopRewardExplanationText.alignment = TextAnchor.UpperCenter;
            this._lotteryShopRewardExplanationText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            this._lotteryShopRewardExplanationText.SetFontSize(22);
            // Anchored to the top and centred horizontally, the explanation sits 69 units below
            // the list's top edge.
            this._lotteryShopRewardExplanationText.SetPosition(0.0f, -69.0f);

            // スクロールエリア
            this.CreateScrollAreaObject(
                ScrollAreaWidth,
                72,
                ScrollAreaWidth,
                ScrollAreaHeight,
                this,
                uiCreator);
            this._scrollArea.SetPosition(0.0f, -32.0f);
            // Only eight row views are made; UpdateItem maps a view slot to any data index, so the
            // views are refilled rather than one being made per entry.
            this.CreateMenuItems(8);

            // スクロールバー
            this._scrollbar.SetSize(8, 448);

            // サイズ
            this.SetSize(552.0f, 636.0f);

            // アニメーション
            this.SetAnimationType(AnimationType.Left);

            // オブジェクト再配置
            this.LocateObjects();
        }

        /// <summary>
        /// 格納中のデータを破棄した後、
        /// 新しいデータをリスト表示する。
        /// </summary>
        /// <param name="lotteryShopItemLineupData">ロト屋景品リストデータ。</param>
        /// <param name="masterDatas">マスターデータ群。</param>
        public void UpdateItemList(LotteryShopItemLineupData lotteryShopItemLineupData, MasterDatas masterDatas)
        {
            // Clearing first makes each call a full replacement rather than an append.
            this.ClearData();

            // These starting values are overwritten at i == 0 before any comparison uses them.
            var currentRankType = AlstLotteryRankType.First;
            // The first item always gets a header row, whatever group it is in.
            var currentMatchDigitType = AlstLotteryMatchDigitType.Five;
            // items must not be null; an empty array leaves the data empty when CreateList runs.
            for (int i = 0; i < lotteryShopItemLineupData.items.Length; i++)
            {
                LotteryShopItemData lotteryShopItemData = lotteryShopItemLineupData.items[i];

                // A header is added only when rank or match-digit type differs from the previous
                // entry, so grouping relies on the lineup order: groups A, A, B give two headers,
                // while A, B, A give three.
                if (i == 0 ||
                    currentRankType != lotteryShopItemData.rankType ||
                    currentMatchDigitType != lotteryShopItemData.matchDigitType)
                {
                    currentRankType = lotteryShopItemData.rankType;
                    currentMatchDigitType = lotteryShopItemData.matchDigitType;

                    // Header entries carry only the group and RewardItemType.None, with no stack
                    // or item data.
                    UILotteryShopRewardItemData item = new UILotteryShopRewardItemData();
                    item.rewardType = currentRankType;
                    item.digitType = currentMatchDigitType;
                    item.rewardItemType = UILotteryShopRewardItemData.RewardItemType.None;
                    this.AddData(item);
                }

                // Each reward kind with a positive amount becomes its own row in the fixed order
                // gem, KariGold, zell, item; an entry with gem 100 and zell 500 yields a gem row
                // and then a Gold row under the current header.
                if (lotteryShopItemData.rewardGem > 0)
                {
                    UILotteryShopRewardItemData item = new UILotteryShopRewardItemData();
                    item.stack = lotteryShopItemData.rewardGem;
                    item.rewardItemType = UILotteryShopRewardItemData.RewardItemType.Gem;
                    this.AddData(item);
                }

                if (lotteryShopItemData.rewardKariGold > 0)
                {
                    UILotteryShopRewardItemData item = new UILotteryShopRewardItemData();
                    item.stack = lotteryShopItemData.rewardKariGold;
                    item.rewardItemType = UILotteryShopRewardItemData.RewardItemType.KariGold;
                    this.AddData(item);
                }

                // Zell amounts are shown as RewardItemType.Gold.
                if (lotteryShopItemData.rewardZell > 0)
                {
                    UILotteryShopRewardItemData item = new UILotteryShopRewardItemData();
                    item.stack = lotteryShopItemData.rewardZell;
                    item.rewardItemType = UILotteryShopRewardItemData.RewardItemType.Gold;
                    this.AddData(item);
                }

                // A nonzero rewardItemId adds an item row whose count comes from itemNum; the
                // master record and icon are looked up here, so UpdateItem needs no master data
                // later.
                if (lotteryShopItemData.rewardItemId != 0)
                {
                    UILotteryShopRewardItemData item = new UILotteryShopRewardItemData();
                    ItemData itemData = masterDatas.masterItemData.GetById(lotteryShopItemData.rewardItemId);
                    item.itemData = itemData;
                    item.stack = lotteryShopItemData.itemNum;
                    // overLimit is fixed at 0 for every item row.
                    item.overLimit = 0;
                    item.buildup = lotteryShopItemData.buildUp;
                    item.rewardItemType = UILotteryShopRewardItemData.RewardItemType.Item;
                    item.itemIconType = LegacyUIUtil.GetItemIcon(itemData, masterDatas);
                    this.AddData(item);
                }
            }

            this.CreateList();
        }

        /// <summary>
        /// タイトルを設定する。
        /// </summary>
        /// <param name="title">タイトル。</param>
        public void SetTitle(string title)
        {
            this._window.SetTitle(title);
        }

        /// <summary>
        /// ロト屋景品説明を設定する。
        /// </summary>
        /// <param name="explanation">説明。</param>
        public void SetExplanation(string explanation)
        {
            this._lotteryShopRewardExplanationText.text = explanation;
        }

        /// <summary>
        /// サイズを設定する。
        /// </summary>
        /// <param name="width">横サイズ。</param>
        /// <param name="height">縦サイズ。</param>
        public override void SetSize(float width, float height)
        {
            // Does not call the base method, so only this rect and the window are resized; the
            // constructor's call gives both 552 by 636.
            this._rectTransform.sizeDelta = new Vector2(width, height);
            this._window.SetSize(width, height);
        }

        /// <summary>
        /// 操作を有効にするかを設定する。
        /// </summary>
        /// <param name="b">有効にするか。</param>
        public override void SetEnableControl(bool b)
        {
            // The requested state is stored so TotalizedEnableStatedChanged can fall back to it.
            this._enableControl = b;
            base.SetEnableControl(b);
            this._window.SetEnableControl(b);
        }

        /// <summary>
        /// 操作の有効状態の変更時に呼び出される。
        /// </summary>
        /// <param name="enable">変更先の有効状態。</param>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            // An outer enable cannot override a local disable: true becomes the stored flag while
            // false always disables, so after SetEnableControl(false) a call with true keeps the
            // list disabled.
            if (enable)
            {
                enable = this._enableControl;
            }

            // Calls the base method instead of this class's override so _enableControl stays as
            // the caller last set it.
            base.SetEnableControl(enable);
            this._window.SetEnableControl(enable);
        }

        /// <summary>
        /// 項目を更新する。
        /// </summary>
        /// <param name="startIndex">表示用でのインデックス。</param>
        /// <param name="allIndex">データでのインデックス。</param>
        public override void UpdateItem(int startIndex, int allIndex)
        {
            // startIndex picks one of the reusable views and allIndex the data entry, so one view
            // shows different entries as the list scrolls.
            LegacyUILotteryShopRewardItem menuItem = this.GetItem(startIndex);
            UILotteryShopRewardItemData data = this.GetData(allIndex);

            menuItem.SetData(data, this._message);
        }

        /// <summary>
        /// ポインタが押下されたときに呼び出される。
        /// </summary>
        /// <param name="e">ポインタイベントデータ。</param>
        /// <param name="viewIndex">表示している項目内のインデックス。</param>
        public void OnPointerDown(PointerEventData e, int viewIndex)
        {
        }

        /// <summary>
        /// ポインタが離されたときに呼び出される。
        /// </summary>
        /// <param name="e">ポインタイベントデータ。</param>
        /// <param name="viewIndex">表示している項目内のインデックス。</param>
        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
        }

        /// <summary>
        /// メニュー項目を作成する。
        /// </summary>
        /// <param name="num">作成数。</param>
        public override void CreateMenuItems(int num)
        {
            // スクロールアイテムは作成後に変更できないので
            // 先に設定しておく。
            base.CreateMenuItems(num);

            // スクロールアイテム
            RectTransform parent = this._scrollArea.GetContentRectTransform();

            // スクロールアイテムの数だけ作成する。
            for (int i = 0; i < num; i++)
            {
                LegacyUILotteryShopRewardItem menuItem;
                // Only view 0 is built from scratch and later views clone it, which needs view 0
                // registered by AddScrollItem before the loop reaches i == 1, as the end of each
                // pass does.
                if (i < 1)
                {
                    // 最初の1つはUI作成機能で生成。
                    menuItem = new LegacyUILotteryShopRewardItem(parent);

                    // UIを作成。
                    menuItem.CreateObjects(this._uiCreator);
                }
                else
                {
                    // 2つ目以降は最初の1つを複製。
                    GameObject res = GameObject.Instantiate(this.GetItem(0).gameObject);
                    // Duplicate binds this new view to the clone and moves it under the content
                    // parent.
                    menuItem = new LegacyUILotteryShopRewardItem();

                    // 複製先にセットアップ。
                    menuItem.Duplicate(parent, res);
                }

                this.AddScrollItem(menuItem);
            }
        }

        /// <summary>
        /// すべてのオブジェクトを配置し直す。
        /// </summary>
        protected override void LocateObjects()
        {
            // Arrow 0 sits just above the area and arrow 1 just below, each offset from the edge
            // by half its own height; with the area at y −32 and 448 high, arrow 0's centre is −32
            // + 224 + half the arrow height.
            this._scrollArrow[0].SetPosition(
                this._scrollArea.GetPosition().x,
                this._scrollArea.GetPosition().y + (this._scrollArea.GetSize().y / 2) +
                (this._scrollArrow[0].GetSize().y / 2));
            this._scrollArrow[1].SetPosition(
                this._scrollArea.GetPosition().x,
                this._scrollArea.GetPosition().y - (this._scrollArea.GetSize().y / 2) -
                (this._scrollArrow[1].GetSize().y / 2));

            // The bar sits right of the area with a 2-unit gap: for an area centred at x 0, 512
            // wide, and the 8-wide bar, x = 256 + 4 + 2 = 262.
            this._scrollbar.SetPosition(
                this._scrollArea.GetPosition().x + (this._scrollArea.GetSize().x / 2) +
                (this._scrollbar.GetSize().x / 2) + 2,
                this._scrollArea.GetPosition().y);
        }

        /// <summary>
        /// リストを作成する。
        /// </summary>
        private void CreateList()
        {
            // Runs after every AddData call, so the list is built from the complete data set.
            this.InitList();
            this.ShowEmptyText(this._message.lotteryShopMenuMessage.GetMessage(203), this._uiCreator);
        }
    }
}
