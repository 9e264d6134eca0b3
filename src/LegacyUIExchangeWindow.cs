/*
 * Runs the exchange page of the shop menu: it lays out the exchange products three to a row in a
 * vertical table view, adds a scrollbar, up and down arrows and a preview button, and each frame
 * keeps them in step with the scroll position and the shop state. CreateObjects must run before
 * the page is prepared, because InitializePage and createItem build every widget through the
 * stored creator. Entering the prepare state builds the page and entering the hide state tears it
 * down, while Update does nothing unless the page is flagged as showing. Presses are reported by
 * setting the parent activity's product data or preview event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro
{
    /// <summary>
    /// Acts as its own table view listener, so the table view calls back into OnPointerUp and the
    /// other handlers here.
    /// </summary>
    public class LegacyUIExchangeWindow : MenuPageViewModelBase, LegacyUITableViewListener
    {
        /********** MEMBER FIELDS **********/
        private LegacyUICreator uiCreator = null;
        /// <summary>
        /// Holds one row item per group of up to three products, in display order; it is rebuilt by
        /// createItem and emptied by DestroyResource.
        /// </summary>
        private List<LegacyUIShopWindowItem> itemList = new List<LegacyUIShopWindowItem>();
        //=============== スクロールバー
        private LegacyUIScrollbar itemScrollBar;
        private LegacyUIRawImage upperArrowImage;
        private LegacyUIRawImage lowerArrowImage;
        /// <summary>
        /// True only when the content is taller than the view; Update shows the arrows only when
        /// this is set.
        /// </summary>
        private bool hasScrollArrow = false;
        public LegacyUIRawImageButton previewButton;

        /********** PUBLIC METHODS **********/
        public LegacyUIExchangeWindow()
        {
        }

        public void CreateObjects(LegacyUICreator uiCreator)
        {
            this.uiCreator = uiCreator;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void InitializePage()
        {
            // テーブルビューの作成
            this.ScrollViewObject = uiCreator.CreateTableView();
            this.ScrollViewObject.transform.SetParent(this.transform, false);
            this.ScrollView = this.ScrollViewObject.GetComponent<LegacyUITableView>();
            this.ScrollView.SetScrollDirection(LegacyUITableView.ScrollDirection.Vertical);
            // Each row is 504 by 232 and the view is 510 tall, so about two rows are visible at
            // once.
            this.ScrollView.SetItemSize(504, 232);
            this.ScrollView.SetSize(504, 510);
            this.ScrollView.SetTableViewListener(this);
            this.ItemContentRectTransform = this.ScrollView.GetContentRectTransform();
            
            //=============== 消しゴム特別プレビューボタンの作成
            var common00material = UIResource.getResource(UIPreset.GetCommonTexture());
            previewButton = new LegacyUIRawImageButton(uiCreator);
            previewButton.SetParent(transform);
            previewButton.baseImage.SetImage(common00material);
            previewButton.baseImage.SetUVPixel(512, 88, 56, 56);
            previewButton.baseImage.SetNinePatchBorder(24, 24, 24, 24);
            // At the 0.5 scale set below, the 704 by 80 image shows as 352 by 40, which matches
            // the collider size.
            previewButton.baseImage.SetSize(704, 80);
            previewButton.SetText(ParentActivity.FieldContext.messageResource.shopMessage.GetMessage(93));
            previewButton.SetFontSize(22);
            previewButton.baseImage.SetScale(0.5f);
            previewButton.SetPosition(-60, -284);
            previewButton.SetColliderSize(352, 40);
            //消しゴム特別プレビューデータがない場合は表示しない
            if(!ParentActivity.ShopMenu.gachaAvatarDic.ContainsKey(shopEvent.EventID.EXCHANGE_ERASER))
            {
                previewButton.SetActive(false);
            }
            //=============== 引換え商品の配置
            createItem(uiCreator);
        }
        
        public void UpdateItem(int showIndex, int allIndex)
        {

        }

        public void OnPointerDown(PointerEventData e, int viewIndex)
        {

        }

        public void OnPointerUp(PointerEventData e, int viewIndex)
        {
            if (ParentActivity.ShopMenu.isBusy())
            {
                return;
            }
            // Every active item is checked, so if more than one reports a press, the last one in
            // list order wins.
            for (int i = 0; i < itemList.Count; ++i)
            {
                if (!itemList[i].gameObject.activeSelf)
                {
                    continue;
                }
                var pushedData = itemList[i].GetPushedButtonFlag(e);
                if (pushedData != null)
                {
                    // Product data flagged NeedsSuspend is not passed on, so pressing it leaves
                    // the current selection unchanged.
                    if (!pushedData.NeedsSuspend)
                    {
                        ParentActivity.WebShopProductData = pushedData;
                    }
                }
            }
        }

        protected override void onPrepareStateEntered()
        {
            // The page is rebuilt on each entry, so items, scroll position and arrows start fresh
            // every time the page is shown.
            InitializePage();
            ParentActivity.ShopMenu.SetState(WebShopMenu.StateId.SelectChange);
            IsShowingThisPage = true;
            base.onPrepareStateEntered();
        }

        protected override void onHideStateEntered()
        {
            // Items and the preview button are released first, and clearing IsShowingThisPage then
            // stops Update from touching them.
            DestroyResource();
            ReleaseItems();
            IsShowingThisPage = false;
            base.onHideStateEntered();
        }

        protected override void onPlayableStateEntered()
        {
            if (!ParentActivity.FooterButtonGroupRectTransform.gameObject.activeSelf)
            {
                ParentActivity.FooterButtonGroupRectTransform.gameObject.SetActive(true);
            }
            ParentActivity.SetActiveUiTalkWindow(true);

            base.onPlayableStateEntered();
        }

        void Update()
        {
            if (!IsShowingThisPage)
            {
                return;
            }
            
            for (int i = 0; i < itemList.Count; ++i)
            {
                itemList[i].Update();
            }


            #region スクロールバーの更新

            if (this.ScrollView != null)
            {
                // The scrollbar is synced only when there is something to scroll; with two rows,
                // 464 is not more than 510, so it is left alone.
                if (this.ScrollView.GetContentSize().y > this.ScrollView.GetSize().y)
                {
                    itemScrollBar.SetScrollPosition(ScrollView.GetContentRectTransform().anchoredPosition.y);
                }
            }

            // A normalized y of 1 is the top, so the up arrow hides at the top and the down arrow
            // hides at 0, the bottom.
            if (hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y >= 1.0f && upperArrowImage != null)
            {
                upperArrowImage.SetActive(false);
            }
            else if (hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y < 1.0f && upperArrowImage != null)
            {
                upperArrowImage.SetActive(true);
            }

            if (hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y <= 0.0f && lowerArrowImage != null)
            {
                lowerArrowImage.SetActive(false);
            }
            else if (hasScrollArrow && this.ScrollView != null && this.ScrollView.GetScrollPosition().y > 0.0f && lowerArrowImage != null)
            {
                lowerArrowImage.SetActive(true);
            }
            #endregion

            // Scrolling is locked while the age check is open and unlocked in any state other than
            // ConfirmChange or AgeCheck; in ConfirmChange the current setting is kept.
            if (ParentActivity.ShopMenu.GetStateId() == WebShopMenu.StateId.AgeCheck && ScrollView.GetEnableControl())
            {
                ScrollView.SetEnableControl(false);
            }
            if (ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.ConfirmChange && ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.AgeCheck && !ScrollView.GetEnableControl())
            {
                ScrollView.SetEnableControl(true);
            }

            //消しゴム特別プレビューボタンが押されたか
            if (previewButton != null && previewButton.GetPushedFlag() && ParentActivity.ShopMenu.GetStateId() != WebShopMenu.StateId.ConfirmBuyShop && !ParentActivity.ShopMenu.isBusy())
            {
                ParentActivity.ClickedPreviewButton = shopEvent.EventID.EXCHANGE_ERASER;
            }
        }

        private void createItem( LegacyUICreator uiCreator )
        {
            // アトラスからマテリアルを取得
            var common00material = UIResource.getResource(UIPreset.GetCommonTexture());

            // Both lists are emptied before rebuilding, so calling this again does not duplicate
            // rows.
            itemList.Clear();

            ScrollView.ClearItems();
            ScrollView.SetPosition(2, -2);
            // A normalized position of (0, 1) is used here to mean the top of the list.
            this.ScrollView.SetScrollNormalizedPosition(new Vector2(0.0f, 1.0f)); // スクロール位置を一番上へ

            // A single buffer of three slots is filled and reused for each row; the slots are
            // reset to null after each row is built.
            WebShopProductData[] productsArray = new WebShopProductData[3];
            int windowProductCounter = 0;

            for (int i = 0; i < ParentActivity.ExchangeProductDataList.Length; i++)
            {
                productsArray[windowProductCounter] = ParentActivity.ExchangeProductDataList[i];
                windowProductCounter++;

                // A row is closed when three products are gathered or the last product is reached;
                // for example, 7 products give rows [0,1,2], [3,4,5] and [6,null,null].
                if ((windowProductCounter == 3) || i == (ParentActivity.ExchangeProductDataList.Length - 1))
                {
                    windowProductCounter = 0;
                    LegacyUIShopWindowItem item = null;
                    item = new LegacyUIShopWindowItem(ScrollView.GetContentRectTransform(), productsArray, ParentActivity.FieldContext.messageResource.shopMessage, ParentActivity.ShopMenu.saveData, uiCreator);
                    itemList.Add(item);
                    ScrollView.AddItem(item);

                    for (int j = 0; j < 3; j++)
                    {
                        productsArray[j] = null;
                    }
                }
            }
            // The height is 232 times the row count rounded up; for example, 7 products give 7/3+1
            // = 3 rows, which is 696. An empty list gives height 0 and no rows.
            ScrollView.SetContentSize(504, 232 * (ParentActivity.ExchangeProductDataList.Length % 3 == 0 ? ParentActivity.ExchangeProductDataList.Length / 3 : ParentActivity.ExchangeProductDataList.Length / 3 + 1));

            //=============== 縦スクロールバーの作成
            if (itemScrollBar == null)
            {
                itemScrollBar = new LegacyUIScrollbar(this.transform, LegacyUIScrollbar.ScrollDirection.Vertical, uiCreator);
            }
            itemScrollBar.SetSize(8, this.ScrollView.GetSize().y);
            // The content height is clamped to be at least the view height, so short content such
            // as 464 is treated as 510 and the bar fills its track.
            itemScrollBar.SetScrollAreaSize(this.ScrollView.GetSize().y, Mathf.Clamp(ScrollView.GetContentSize().y, ScrollView.GetSize().y, ScrollView.GetContentSize().y));
            // This places the bar just right of the list: 504/2 + 8/2 + 6 = 262.
            itemScrollBar.SetPosition(this.ScrollView.GetSize().x / 2 + itemScrollBar.GetSize().x / 2 + 6, 0);

            //=============== 縦の矢印画像を作る
            //アップロゥー
            if (upperArrowImage == null)
            {
                upperArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            }
            upperArrowImage.SetParent(transform);
            // The arrows start hidden, and Update reveals them from the scroll position once
            // hasScrollArrow is set.
            upperArrowImage.SetActive(false);
            upperArrowImage.SetAnchor(RectTransformAnchor.Center);
            upperArrowImage.SetImage(common00material);
            upperArrowImage.SetUVPixel(496, 16, 16, 8);
            upperArrowImage.SetSize(16, 8);
            upperArrowImage.SetPosition(0, 261);

            //ダウンロゥー
            if (lowerArrowImage == null)
            {
                lowerArrowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            }
            lowerArrowImage.SetParent(transform);
            lowerArrowImage.SetActive(false);
            lowerArrowImage.SetAnchor(RectTransformAnchor.Center);
            lowerArrowImage.SetImage(common00material);
            // The down arrow reuses the up arrow's texture region and is flipped vertically by the
            // negative y scale.
            lowerArrowImage.GetRectTransform().localScale = new Vector2(1.0f, -1.0f);
            lowerArrowImage.SetUVPixel(496, 16, 16, 8);
            lowerArrowImage.SetSize(16, 8);
            lowerArrowImage.SetPosition(0, -261);

            // 上矢印下矢印が必要かどうか
            hasScrollArrow = (ScrollView.GetSize().y < ScrollView.GetContentSize().y);

            // This starts the table view with one column and one entry per row item.
            ScrollView.Init(1, itemList.Count);
        }

        public override void Relase()
        {
            // Only the items and the preview button are released here before the base release
            // runs.
            DestroyResource();
            base.Relase();
        }

        private void DestroyResource()
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                // Each item is released before its slot is nulled and the list is cleared, so no
                // released item stays reachable.
                itemList[i].Release();
                itemList[i] = null;
            }
            itemList.Clear();
            if (previewButton != null)
            {
                // previewButton is nulled after being destroyed, so Update's null check skips
                // preview handling until the page is built again.
                previewButton.Destroy();
                previewButton = null;
            }
        }
    }
}
