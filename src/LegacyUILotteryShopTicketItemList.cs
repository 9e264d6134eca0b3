/*
 * Drives the lottery ticket list screen: a slide-in window with a sort button and a vertical
 * scrolling list of tickets. It owns a separate LegacyUIListBase rather than inheriting one, and
 * forwards layout, enabling and animation calls to that list, the window and an animation object.
 * UpdateItemList turns ticket parameters into row data, sorts them by the current sort type and
 * rebuilds the list, whose reusable views are filled through UpdateItem. Update must be called to
 * poll the sort button; Destroy releases the list and the animation object and sets both fields to
 * null.
 */
namespace Briletro
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    /// <summary>
    /// ロト屋チケットリストが呼び出したソートボタン押下イベントデリゲートをオーバーライドすることにより
    /// プレイヤーがソート項目のソートボタンを押下したときの処理を行います。
    /// </summary>
	public class LegacyUILotteryShopTicketItemList : IUIAnimationLoop, LegacyUITableViewListener
    {
        //-----------------------------------------------------
        // 定数・変数宣言
        //-----------------------------------------------------
        public delegate void OnPointerUpSortButtonCallBack();

        private const int Width = 552;
        private const int Height = 636;

        // スクロールエリア
        private const int ScrollAreaWidth = 512;
        private const int ScrollAreaHeight = 512;

        // ボタンインデックス
        private const int ButtonIndexSort = 0;		// ソート.
        private const int ButtonIndexMax = 1;

        /// <summary>
        /// Invoked from Update when the sort button is pushed; if null, the push still plays the
        /// sound and nothing else happens.
        /// </summary>
        public LegacyUILotteryShopTicketItemList.OnPointerUpSortButtonCallBack pointerUpSortButtonCallBack;

        // フィールドメッセージへの参照
        private FieldMessageResource _message;

        // ユーザインタフェース作成
        private LegacyUICreator _uiCreator;

        // アニメーション用オブジェクト
        private LegacyUIAnimationObjectNew _animObject;

        // ウィンドウ
        private LegacyUIMenuWindow _window;

        // スクロールエリア
        private LegacyUIListBase<UILotteryShopTicketItemData, LegacyUILotteryShopTicketItem> _scrollArea;

        // 操作可能か
        private bool _enableControl = true;

        // ソートの種類
        private LotteryShopTicketSortType _sortType = LotteryShopTicketSortType.TicketPurchaseTimeDesc;

        //-----------------------------------------------------
        // 構築・破棄・更新
        //-----------------------------------------------------
        /// <summary>
        /// e-0900_ロト屋チケットリスト画面を初期化する。
        /// </summary>
        /// <param name="parent">親の矩形。</param>
        /// <param name="message">フィールドメッセージ。</param>
        /// <param name="uiCreator">ユーザインタフェース作成。</param>
        public LegacyUILotteryShopTicketItemList(
            RectTransform parent,
            FieldMessageResource message,
            LegacyUICreator uiCreator)
        {
            this._message = message;
            this._uiCreator = uiCreator;

            // アニメーション用オブジェクト
            this._animObject = new LegacyUIAnimationObjectNew(parent, string.Empty);
            // The animation object is the screen's root: it starts hidden, slides in from the
            // left, and registers this IUIAnimationLoop as its loop object.
            this._animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromLeft);
            this._animObject.SetAnchor(RectTransformAnchor.BottomLeft);
            this._animObject.SetActive(false);
            this._animObject.SetLoopObject(this);
            // Window and list are parented to this transform, so they move, show and hide with the
            // animation object.
            RectTransform transform = this._animObject.GetTransform();

            // ウィンドウ
            this._window = new LegacyUIMenuWindow(transform, uiCreator);

            // スクロールエリア
            this._scrollArea = new LegacyUIListBase<UILotteryShopTicketItemData, LegacyUILotteryShopTicketItem>(
                transform,
                string.Empty);
            // The 512 by 72 pair matches LegacyUILotteryShopTicketItem's Width and Height, so the
            // 512-high viewport shows about seven rows (512 / 72 ≈ 7.1).
            this._scrollArea.CreateScrollAreaObject(
                LegacyUIScrollbar.ScrollDirection.Vertical,
                512,
                72,
                512,
                512,
                this,
                uiCreator);
            // The list calls back into UpdateItem to fill a view, and reuse lets the eight views
            // created next be refilled as the list scrolls.
            this._scrollArea.updateItemCallBack = this.UpdateItem;
            this._scrollArea.SetReuse(true);
            // Eight views cover the roughly seven visible rows plus one partly scrolled in; they
            // must exist before UpdateItemList fills the list.
            this.CreateMenuItems(8, uiCreator);

            // ボタン作成
            this.CreateButtons();

            // サイズ
            this.SetSize(552.0f, 636.0f);
        }

        /// <summary>
        /// オブジェクトを破棄する。
        /// </summary>
        public void Destroy()
        {
            // The null checks make a second call do nothing; the list is destroyed before the
            // animation object that parents it.
            if (this._scrollArea != null)
            {
                // スクロールエリアを破棄する。
                this._scrollArea.Destroy();
                this._scrollArea = null;
            }
            
            if (this._animObject != null)
            {
                // アニメーション用オブジェクトを破棄する。
                this._animObject.Destroy();
                this._animObject = null;
            }
        }

        /// <summary>
        /// アニメーションを更新する。
        /// </summary>
        public void Update()
        {
            // リストタッチ座標更新.
            this._scrollArea.Update();

            // 並び替えボタン.
            if (this._window.GetButton(ButtonIndexSort).GetPushedFlag())		
            {
                // The button is polled rather than handled by an event, so a push is noticed only
                // while Update is being called; the sound plays whether or not a callback is set.
                SoundManager.PlaySE(1004);

                // 並び替え画面の処理へ
                if (this.pointerUpSortButtonCallBack != null)
                {
                    this.pointerUpSortButtonCallBack();
                }
            }
        }

        //-----------------------------------------------------
        // 描画
        //-----------------------------------------------------

        /// <summary>
        /// 格納中のデータを破棄した後、
        /// 新しいデータをリスト表示する。
        /// </summary>
        /// <param name="list">アイテムリスト</param>
        public void UpdateItemList(AlstLotteryParameter[] list)
        {
            // Clearing first makes each call a full replacement of the shown tickets.
            this._scrollArea.ClearData();

            int numItems;

            // アイテムリスト判定.
            if(list != null)									
            {
                // The count shown in the window is the number of parameters passed in, one row per
                // parameter.
                numItems = list.Length;
                for (int i = 0; i < list.Length; i++)
                {
                    UILotteryShopTicketItemData itemData = new UILotteryShopTicketItemData(list[i]);
                    this._scrollArea.AddData(itemData);
                }

                // 並び替え.
                this.Sort();
            }
            else {
                // A null list counts as zero tickets: no data is added, no sort runs and the count
                // shows 0.
                numItems = 0;
            }

            // Sorting has already run at this point, so the list is built from data in _sortType
            // order.
            this.CreateList();

            // タイトル描画.
            this._window.SetTitle(this._message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_TICKET_TITLE));	
            // SetCount receives the ticket count as text, for example "12" for twelve tickets.
            this._window.SetCount(numItems.ToString());
        }

        /// <summary>
        /// ソートの種類を設定する。
        /// </summary>
        /// <param name="sortType">ソートの種類。</param>
        public void SetSortType(LotteryShopTicketSortType sortType)
        {
            // Only stored here; the shown order changes on the next UpdateItemList, which calls
            // Sort.
            this._sortType = sortType;
        }

        /// <summary>
        /// ソートの種類を取得する。
        /// </summary>
        /// <returns>ソートの種類。</returns>
        public LotteryShopTicketSortType GetSortType()
        {
            return this._sortType;
        }

        /// <summary>
        /// 表示するかを設定する。
        /// </summary>
        /// <param name="b">表示するか。</param>
        public void SetActive(bool b)
        {
            // Shows or hides the whole screen, since window and list are children of the animation
            // object.
            this._animObject.SetActive(b);
        }

        /// <summary>
        /// 位置を設定する。
        /// </summary>
        /// <param name="x">横位置。</param>
        /// <param name="y">縦位置。</param>
        public void SetPosition(float x, float y)
        {
            this._animObject.SetPosition(x, y);
        }

        /// <summary>
        /// サイズを設定する。
        /// </summary>
        /// <param name="width">横サイズ。</param>
        /// <param name="height">縦サイズ。</param>
        public void SetSize(float width, float height)
        {
            // Root and window take the same size; the constructor's call gives both 552 by 636.
            this._animObject.SetSize(width, height);
            this._window.SetSize(width, height);
        }

        /// <summary>
        /// サイズを取得する。
        /// </summary>
        /// <returns>サイズ。</returns>
        public Vector2 GetSize()
        {
            return this._animObject.GetSize();
        }

        /// <summary>
        /// 操作を有効にするかを設定する。
        /// </summary>
        /// <param name="b">有効にするか。</param>
        public void SetEnableControl(bool b)
        {
            // The requested state is kept so TotalizedEnableStatedChanged can fall back to it.
            this._enableControl = b;
            this._scrollArea.SetEnableControl(b);
            this._window.SetEnableControl(b);
        }

        /// <summary>
        /// 操作の有効状態の変更時に呼び出される。
        /// </summary>
        /// <param name="enable">変更先の有効状態。</param>
        public void TotalizedEnableStatedChanged(bool enable)
        {
            // An outer enable cannot override a local disable: true becomes the stored flag and
            // false always disables, so after SetEnableControl(false) a call with true keeps the
            // screen disabled.
            if (enable)
            {
                enable = this._enableControl;
            }

            // Applies to list and window only, leaving _enableControl as the caller last set it.
            this._scrollArea.SetEnableControl(enable);
            this._window.SetEnableControl(enable);
        }

        /// <summary>
        /// 開閉アニメーションを開始する。
        /// </summary>
        public void StartOpenAnimation()
        {
            this._animObject.StartOpenAnimation();
            // Control is switched on as soon as the opening slide starts, not when it finishes.
            this.SetEnableControl(true);
        }

        /// <summary>
        /// 開閉アニメーションを開始する。
        /// </summary>
        public void StartCloseAnimation()
        {
            this._animObject.StartCloseAnimation();
            // Control is switched off as soon as closing starts, so neither rows nor the sort
            // button respond during the slide.
            this.SetEnableControl(false);
        }

        /// <summary>
        /// ループアニメーションを更新する。
        /// </summary>
        /// <param name="t">値。(0.0 to 1.0)</param>
        public void UpdateLoopAnimation(float t)
        {
            // The loop value, from 0 to 1, is passed straight to the list.
            this._scrollArea.UpdateLoopAnimation(t);
        }

        /// <summary>
        /// アニメーション中であるか確認する。
        /// </summary>
        /// <returns>
        /// アニメーション中であるかどうかを返す。
        /// true  : アニメーション中。
        /// false : アニメーション中ではない。
        /// </returns>
        public bool IsAnimation()
        {
            return this._animObject.IsAnimation();
        }

        /// <summary>
        /// 項目を更新する。
        /// </summary>
        /// <param name="startIndex">表示用でのインデックス。</param>
        /// <param name="allIndex">データでのインデックス。</param>
        public void UpdateItem(int startIndex, int allIndex)
        {
            // startIndex picks one of the reusable views and allIndex the ticket data, so one view
            // shows different tickets as the list scrolls.
            LegacyUILotteryShopTicketItem menuItem = this._scrollArea.GetItem(startIndex);
            UILotteryShopTicketItemData data = this._scrollArea.GetData(allIndex);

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
        /// <param name="uiCreator">ユーザインタフェース作成。</param>
        public void CreateMenuItems(int num, LegacyUICreator uiCreator)
        {
            // スクロールアイテムは作成後に変更できないので
            // 先に設定しておく。
            this._scrollArea.CreateMenuItems(num);

            // スクロールアイテム
            RectTransform parent = this._scrollArea.GetContentRectTransform();

            // スクロールアイテムの数だけ作成する。
            for (int i = 0; i < num; i++)
            {
                LegacyUILotteryShopTicketItem menuItem;
                // Only view 0 is built from scratch and later views clone it, which needs view 0
                // registered by AddScrollItem before the loop reaches i == 1, as the end of each
                // pass does.
                if (i < 1)
                {
                    // 最初の1つはUI作成機能で生成。
                    menuItem = new LegacyUILotteryShopTicketItem(parent);

                    // UIを作成。
                    menuItem.CreateObjects(uiCreator);
                }
                else
                {
                    // 2つ目以降は最初の1つを複製。
                    GameObject res = GameObject.Instantiate(this._scrollArea.GetItem(0).gameObject);
                    // Duplicate binds this empty row to the clone and moves it under the content
                    // parent.
                    menuItem = new LegacyUILotteryShopTicketItem();

                    // 複製先にセットアップ。
                    menuItem.Duplicate(parent, res);
                }

                this._scrollArea.AddScrollItem(menuItem);
            }
        }

        /// <summary>
        /// ボタンを作成する。
        /// </summary>
        private void CreateButtons()
        {
            // Only one button is made, addressed by ButtonIndexSort, which Update polls.
            this._window.CreateButtons(1);

            this._window.SetButton(
                ButtonIndexSort,
                LegacyUIMenuWindow.ButtonType.Normal,
                this._message.fieldMessage.GetMessage(602));	// [並び替え]

            this._window.SetButtonSize(ButtonIndexSort, 152f);
            this._window.SetButtonPosition(ButtonIndexSort, 160f);
        }

        /// <summary>
        /// リストを作成する。
        /// </summary>
        private void CreateList()
        {
            // Runs after the data is added and sorted, so the list is built from the final order.
            this._scrollArea.InitList();
            this._scrollArea.ShowEmptyText(this._message.lotteryShopMenuMessage.GetMessage(LotteryShopMenuMsgNo.LOTTERY_SHOP_MENU_MSG_TICKET_EMPTY), this._uiCreator);
        }

        /// <summary>
        /// 並び替えを行う。
        /// </summary>
        private void Sort()
        {
            // Each sort type selects a comparer; a value matching none of the four cases leaves
            // the tickets in the order they were passed in.
            switch (this.GetSortType())
            {
                case LotteryShopTicketSortType.TicketPurchaseTimeAsc:
                    this._scrollArea.SortData(UILotteryShopTicketItemSort.CompareByTicketPurchaseTimeAsc);
                    break;

                // This is the starting sort type of _sortType, used until SetSortType changes it.
                case LotteryShopTicketSortType.TicketPurchaseTimeDesc:
                    this._scrollArea.SortData(UILotteryShopTicketItemSort.CompareByTicketPurchaseTimeDesc);
                    break;

                case LotteryShopTicketSortType.TicketNumberAsc:
                    this._scrollArea.SortData(UILotteryShopTicketItemSort.CompareByTicketNumberAsc);
                    break;

                case LotteryShopTicketSortType.TicketNumberDesc:
                    this._scrollArea.SortData(UILotteryShopTicketItemSort.CompareByTicketNumberDesc);
                    break;
            }
        }
    }
}
