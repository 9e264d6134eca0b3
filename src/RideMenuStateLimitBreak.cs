/*
 * Runs the limit-break mode of the ride menu as a per-frame state machine. Begin fills the ride
 * list. Tapping a list item caches the selected character, its growth and the next limit-break
 * level, and fills the info panel. Update then dispatches on stateId: the material list's confirm
 * button opens a No/Yes popup, Yes opens a trade popup built from the cached costs, and confirming
 * the trade sends the request, shows the connecting icon and disables input. Server replies arrive
 * through OnRecvCharacterRideEvent. A failure shows an alert. A success only updates the owned
 * ride data, and OnRecvInventoryUpdateEvent then hides the icon, restores input and shows the
 * success popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class RideMenuStateLimitBreak : IRideMenuState
    {
        //=============================================
        // 状態
        //=============================================

        private enum StateId
        {
            /// <summary>
            /// None is the value before Begin runs; Update's switch has no case for it, so nothing
            /// is polled until Begin moves to Update.
            /// </summary>
            None = 0,

            Update,
            Confirm,
            Trade,

            /// <summary>
            /// ConnectionToAlert has no case in Update, so while a request is pending nothing is
            /// polled and only the server event handlers can leave this state.
            /// </summary>
            ConnectionToAlert,
            AlertToUpdate,
        };

        //=============================================
        // メンバ変数
        //=============================================

        /// <summary>
        /// 状態
        /// </summary>
        private StateId stateId;

        /// <summary>
        /// コンテキスト
        /// </summary>
        private RideMenuContext context;

        /// <summary>
        /// UIの全コンポーネントのルート
        /// </summary>
        private UIRideMenu uiMenu;

        /// <summary>
        /// Input is disabled here when the request is sent and enabled again by whichever handler
        /// processes the reply.
        /// </summary>
        private UIControllableObserver uiObserver;

        /// <summary>
        /// Set by OnPointerUpRideListItem; the popups, the request and the success message all read
        /// it, so an item must have been selected before the confirm button path runs.
        /// </summary>
        private RideCharacterData selectedRideCharaData;

        /// <summary>
        /// The growth of the selected mount; InitLimitBreakMaterialList uses its limitBreakCount to
        /// pick the next level and as the base for the status diff.
        /// </summary>
        private CharacterRideGrowth selectedRideGrowth;

        /// <summary>
        /// Costs of the next limit break for the selection, set by InitLimitBreakMaterialList; null
        /// when no further level exists or the master data has no entry for the character.
        /// </summary>
        private RideLimitBreakLevelData currentRideLimitBreakLevelData;

        //=============================================
        // パブリクメソッド
        //=============================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RideMenuStateLimitBreak(RideMenuContext inContext, UIRideMenu inUIMenu, UIControllableObserver inUIObserver)
        {
            context = inContext;
            uiMenu = inUIMenu;
            uiObserver = inUIObserver;
        }

        //=============================================
        // プライベートメソッド
        //=============================================

        /// <summary>
        /// 状態遷移
        /// </summary>
        private void TransitionState(StateId newStateId)
        {
            // There are no enter or exit hooks; the new state's handler first runs on the next
            // Update call.
            stateId = newStateId;
        }

        //=============================================
        // IMenuStateインターフェース実装
        //=============================================

        /// <summary>
        /// 開始処理
        /// </summary>
        public void Begin()
        {
            // リスト初期化
            uiMenu.rideDataList.SetListType(UIRideDataList.ListType.LimitBreak);
            // The data list is built after the list type has been set to LimitBreak, then handed
            // to the visible list.
            uiMenu.rideDataList.InitDataList(context.masterDatas, context.saveData, context.userData);
            uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
            uiMenu.uiRideList.SelectItemFirst();
            // The open animation plays only when the list is hidden, so switching into this mode
            // with the list already shown does not replay it.
            if (!uiMenu.uiRideList.IsActive())
            {
                uiMenu.uiRideList.StartOpenAnimation();
            }

            // 状態遷移
            TransitionState(StateId.Update);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            // The state handler runs before the widgets are updated each frame; in
            // ConnectionToAlert only the widgets below run.
            switch (stateId)
            {
                case StateId.Update: StateUpdate(); break;
                case StateId.Confirm: StateConfirm(); break;
                case StateId.Trade: StateTrade(); break;
                case StateId.AlertToUpdate: StateAlertToUpdate(); break;
            }

            // Only active widgets are ticked; the skill list is not ticked here because this mode
            // always hides it.
            if (uiMenu.uiRideList.IsActive())
            {
                uiMenu.uiRideList.Update();
            }
            if (uiMenu.uiRideInfo.IsActive())
            {
                if (uiMenu.uiRideInfo.uiStatusList.IsActive())
                {
                    uiMenu.uiRideInfo.uiStatusList.Update();
                }
                if (uiMenu.uiRideInfo.uiMaterialList.IsActive())
                {
                    uiMenu.uiRideInfo.uiMaterialList.Update();
                }
            }
        }

        /// <summary>
        /// 状態：Update
        /// </summary>
        private void StateUpdate()
        {
            // リミブレ開始ボタンチェック
            if (uiMenu.uiRideInfo.uiMaterialList.GetPushedFlagConfirmButton())
            {
                // 決定SE
                SoundManager.PlaySE(SEList.DecideButton);

                // 確認ポップアップ
                ShowLimitBreakConfirmPopup();

                // 状態遷移
                TransitionState(StateId.Confirm);
            }
        }

        /// <summary>
        /// 状態：Confirm
        /// </summary>
        private void StateConfirm()
        {
            // ボタン結果取得
            int result = uiMenu.uiPopupNoYes.getResult();
            // -1 means no button has been pressed yet, so the popup is polled again next frame.
            if (result == -1)
            {
                return;
            }

            // リミブレ中の透明化を無くす
            uiMenu.uiPopupNoYes.setSuspendImmediately();

            // チェック
            if (result == 0)
            {
                // 状態遷移
                TransitionState(StateId.Update);
                // 0 is the No button; any other non -1 result falls through and is treated as Yes.
                return;
            }

            // トレードポップアップ表示
            ShowLimitBreakTrade();

            // 状態遷移
            TransitionState(StateId.Trade);
        }

        /// <summary>
        /// 状態：Trade
        /// </summary>
        private void StateTrade()
        {
            // ボタン結果取得
            UIFieldTrade.BUTTON_RESULT result = uiMenu.uiTrade.getResult();
            // NONE means the trade popup is still open; it is polled again next frame.
            if (result == UIFieldTrade.BUTTON_RESULT.NONE)
            {
                return;
            }

            // トレードポップアップ透明化スキップ
            uiMenu.uiTrade.setSuspendImmediately();

            // チェック
            if (result == UIFieldTrade.BUTTON_RESULT.NO)
            {
                // 状態遷移
                TransitionState(StateId.Update);
                // Cancelling the trade returns to Update without sending anything.
                return;
            }

            // リミットブレイク リクエスト
            // 素材となるアイテムのuniqueID
            long[] materialUniqueIds = new long[currentRideLimitBreakLevelData.itemCosts.Length];
            // Each cost resolves to the first bag item with that master id. GetItemDataByMstId
            // returning null would throw here, so the trade popup must only be confirmable when
            // every material is held. A cost with itemId 0 (money only) skips this lookup and
            // keeps a unique id of 0.
            for (int i = 0; i < materialUniqueIds.Length; i++)
            {
                RideLimitBreakItemCostData cost = currentRideLimitBreakLevelData.itemCosts[i];
                if (cost.itemId == 0)
                {
                    continue;
                }
                UniqueItemData itemData = context.userData.inventory.bag.GetItemDataByMstId(cost.itemId);
                materialUniqueIds[i] = itemData.uniqueId;
            }
            // The array is parallel to itemCosts, so entry i is the unique id for cost i, or 0 for
            // a money-only cost.
            context.fieldContext.sendBuffer.SendCharacterRideLimitBreak(selectedRideCharaData.id, materialUniqueIds);

            // 通信アイコン表示
            context.fieldContext.connectingIcon.Show();

            // 操作抑止
            uiObserver.setEnableControl(false);

            // 状態遷移
            TransitionState(StateId.ConnectionToAlert);
        }

        /// <summary>
        /// 状態：AlertToUpdate
        /// </summary>
        private void StateAlertToUpdate()
        {
            // ボタン結果取得
            int result = uiMenu.uiPopupOk.getResult();
            // The success or failure alert stays up until a button is pressed; -1 means none has
            // been pressed yet.
            if (result == -1)
            {
                return;
            }

            // 透明化を無くす
            uiMenu.uiPopupOk.setSuspendImmediately();

            // 状態遷移
            TransitionState(StateId.Update);
        }

        /// <summary>
        /// A null item clears the selection display by closing the info panel; the cached selection
        /// fields keep their previous values.
        /// </summary>
        public void OnPointerUpRideListItem(UIRideListItemData itemData)
        {
            if (itemData == null)
            {
                if (uiMenu.uiRideInfo.IsActive())
                {
                    uiMenu.uiRideInfo.StartCloseAnimation();
                }
                return;
            }

            // 選択キャラ
            selectedRideCharaData = itemData.rideCharaData;
            // Both fields are cached before the panel is filled because InitLimitBreakMaterialList
            // reads them rather than itemData.
            selectedRideGrowth = itemData.rideGrowth;

            // 名前
            uiMenu.uiRideInfo.SetTitle(itemData.rideCharaData.name);

            // ステータス
            uiMenu.uiRideInfo.uiStatusList.InitList(itemData.rideGrowth, itemData.hasRide);
            // hasRide tells the status list whether the mount is owned.
            uiMenu.uiRideInfo.uiStatusList.SetActive(true);

            // 経験値バー
            uiMenu.uiRideInfo.uiExpBar.SetActive(false);

            // スキルリスト
            uiMenu.uiRideInfo.uiSkillList.SetActive(false);

            // スキンリスト
            uiMenu.uiRideInfo.uiSkinInfo.SetActive(false);

            // リミットブレイク素材リスト
            if (itemData.hasRide)
            {
                // Only owned mounts can be limit-broken, so only they get a material list.
                InitLimitBreakMaterialList();
            }
            else
            {
                // An unowned mount shows its status but no material list in this mode.
                uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
            }

            if (!uiMenu.uiRideInfo.IsActive())
            {
                uiMenu.uiRideInfo.StartOpenAnimation();
            }
        }

        /// <summary>
        /// List item buttons do nothing in limit-break mode.
        /// </summary>
        public void OnPointerUpRideListItemButton(UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType)
        {
        }

        private void InitLimitBreakMaterialList()
        {
            // The list is hidden when the character has no limit break (maxLimitBreak 0 or less)
            // or is already at its cap. Example: maxLimitBreak 3 with limitBreakCount 3 hides it;
            // with limitBreakCount 2 the target becomes 3.
            if (selectedRideCharaData.maxLimitBreak <= 0 || selectedRideCharaData.maxLimitBreak <= selectedRideGrowth.limitBreakCount)
            {
                // リミットブレイク素材リスト
                uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
            }
            else
            {
                int characterId = selectedRideCharaData.id;
                // The data shown is always for the next step, one above the current count.
                int targetLimitBreakCount = selectedRideGrowth.limitBreakCount + 1;

                // 解放するリミットブレイクのデータ
                RideLimitBreakData rideLimitBreakData = context.masterDatas.masterRideLimitBreakData.GetById(characterId);
                if (rideLimitBreakData != null)
                {
                    // Stays null when the character's table has no entry for the target count,
                    // which hides the material list below.
                    currentRideLimitBreakLevelData = rideLimitBreakData.GetByLimitBreakCount(targetLimitBreakCount);
                }
                else
                {
                    currentRideLimitBreakLevelData = null;
                }

                // 解放後のステータス
                if (currentRideLimitBreakLevelData != null)
                {
                    // The diff is built from a clone so the cached growth is untouched: the
                    // clone's count is raised by one, its stats are recalculated and the current
                    // stats are subtracted. Example: a stat of 100 now and 120 after gives 20 in
                    // the diff.
                    CharacterRideGrowth diffGrowth = selectedRideGrowth.Clone();
                    diffGrowth.limitBreakCount++;
                    diffGrowth.CalcGrowth(selectedRideCharaData.id, context.masterDatas);
                    diffGrowth.Subtract(selectedRideGrowth);
                    uiMenu.uiRideInfo.uiStatusList.SetDiffStatus(diffGrowth);
                }

                // リミットブレイク素材リスト
                if (currentRideLimitBreakLevelData != null)
                {
                    // The material list takes the whole level data, so its confirm button belongs
                    // to this exact level.
                    uiMenu.uiRideInfo.uiMaterialList.InitList(currentRideLimitBreakLevelData);
                    uiMenu.uiRideInfo.uiMaterialList.SetActive(true);
                }
                else
                {
                    uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
                }
            }
        }

        /// <summary>
        /// リミットブレイク開始確認ポップアップ生成
        /// </summary>
        private void ShowLimitBreakConfirmPopup()
        {
            // 素材の名前一覧
            string materialNames = string.Empty;

            // 素材
            for (int i = 0, cnt = currentRideLimitBreakLevelData.itemCosts.Length; i < cnt; i++)
            {
                // Costs with itemId 0 carry no item and are skipped; every other cost adds its
                // item name followed by a newline.
                RideLimitBreakItemCostData cost = currentRideLimitBreakLevelData.itemCosts[i];

                // アイテムのみチェック
                if (cost.itemId != 0)
                {
                    ItemData itemMaterialData = context.masterDatas.masterItemData.GetById(cost.itemId);
                    materialNames += itemMaterialData.name + "\n";
                }
            }

            // メッセージ
            string message;
            // With no item costs, message 512 names only the character; otherwise 513 lists the
            // materials before the character name.
            if (string.IsNullOrEmpty(materialNames))
            {
                // {0}を リミットブレイク状態にしますか？
                message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(512), selectedRideCharaData.name);
            }
            else
            {
                // {0}\nを消費して {1}を リミットブレイク状態にしますか？
                message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(513), materialNames, selectedRideCharaData.name);
            }
            // Message 511 is the shared title of the limit-break confirm, success and failure
            // popups.
            uiMenu.CreatePopupNoYes(context.messageResource.rideMessage.GetMessage(511), message);
        }

        /// <summary>
        /// リミットブレイクトレードポップアップ生成
        /// </summary>
        private void ShowLimitBreakTrade()
        {
            // One trade entry is built per cost, including money-only costs whose itemId stays 0,
            // so the entries line up with itemCosts.
            UniqueItemData[] items = new UniqueItemData[currentRideLimitBreakLevelData.itemCosts.Length];
            for (int i = 0; i < items.Length; i++)
            {
                RideLimitBreakItemCostData cost = currentRideLimitBreakLevelData.itemCosts[i];

                UniqueItemData itemData = new UniqueItemData();
                itemData.itemId = cost.itemId;
                itemData.stack = cost.itemCount;
                items[i] = itemData;
            }

            TradeData costData = new TradeData();
            // The gold cost comes from the level data, not from the item costs.
            costData.gold = currentRideLimitBreakLevelData.money;
            costData.items = items;

            uiMenu.CreateTrade();
            uiMenu.uiTrade.setTradeData(TradeType.CharacterRide, null, costData);
        }

        /// <summary>
        /// 所持アイテム更新通知イベント
        /// </summary>
        public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
        {
            // リスト初期化
            uiMenu.rideDataList.UpdateDataList(context.masterDatas, context.saveData, context.userData);
            // The list is rebuilt from the updated user data and the previous scroll position is
            // restored, so the player's place in the list is kept.
            uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
            uiMenu.uiRideList.SetPrevScrollPosition();

            // The panel is redrawn from the cached selectedRideGrowth as owned, and the material
            // list is recomputed, which moves on to the next level or hides the list at the cap.
            if (uiMenu.uiRideInfo.IsActive())
            {
                // ステータスをリミブレ後に更新
                uiMenu.uiRideInfo.uiStatusList.InitList(selectedRideGrowth, true);

                // リミットブレイク素材リスト
                InitLimitBreakMaterialList();
            }

            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // リミットブレイクに成功したポップアップ表示
            string message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(514), selectedRideCharaData.name);
            // This handler does not check stateId, so every inventory update received in this mode
            // hides the icon, enables input and shows the success popup before moving to
            // AlertToUpdate.
            uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(511), message);

            // 状態遷移
            TransitionState(StateId.AlertToUpdate);
        }

        /// <summary>
        /// キャラライド通信イベント
        /// </summary>
        public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
        {
            // Only LimitBreak replies are handled; replies for other operations are ignored in
            // this mode.
            CharacterRideOperationCode ope = packet.Operation;
            switch (ope)
            {
                case CharacterRideOperationCode.LimitBreak:
                    OnRecvCharacterRideLimitBreak(packet);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// キャラライド通信 リミットブレイク
        /// </summary>
        private void OnRecvCharacterRideLimitBreak(CharacterRideEvent packet)
        {
            // -1 means no failure message was chosen.
            int messageId = -1;

            switch (packet.Result)
            {
                case CharacterRideOperationResult.Success:
                    // 所持キャラライド情報更新
                    context.userData.rideList.FromPacket(packet);
                    // Success returns before hiding the icon or enabling input, so the state stays
                    // ConnectionToAlert and OnRecvInventoryUpdateEvent completes the flow.
                    return;

                case CharacterRideOperationResult.Failure:
                    messageId = 515;
                    break;

                case CharacterRideOperationResult.NotFoundItem:
                    messageId = 516;
                    break;

                case CharacterRideOperationResult.LimitBreakCountOver:
                    messageId = 517;
                    break;
            }

            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // 状態遷移
            if (messageId != -1)
            {
                // A known failure shows its message under title 511 and waits in AlertToUpdate for
                // the player to dismiss it.
                uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(511), context.messageResource.rideMessage.GetMessage(messageId));
                TransitionState(StateId.AlertToUpdate);
            }
            else
            {
                // A result with no case here leaves messageId at -1 and returns straight to Update
                // without a popup.
                TransitionState(StateId.Update);
            }
        }
    }
}
