/*
 * Runs the ride mode of the ride menu: unlocking an unowned mount by spending an item, and
 * choosing which owned mount is active or ridden. The unlock follows a per-frame state machine:
 * the material list's confirm button opens a No/Yes popup, Yes opens a trade popup for the unlock
 * item, and confirming it sends the request with input disabled until a reply arrives. The Now and
 * Change buttons on list items send activate or start requests directly, without changing state,
 * and their replies enable input and refresh the list. A successful unlock reply only updates the
 * owned data. OnRecvInventoryUpdateEvent finishes the unlock, but only while the state is
 * ConnectionToAlert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class RideMenuStateRide : IRideMenuState
    {
        //=============================================
        // 状態
        //=============================================

        private enum StateId
        {
            None = 0,

            Update,
            Confirm,
            Trade,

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
        /// Disabled when any request is sent and enabled again by the reply handlers.
        /// </summary>
        private UIControllableObserver uiObserver;

        /// <summary>
        /// Set by tapping a list item or by the Open button; the unlock popup, trade and request
        /// all read it.
        /// </summary>
        private RideCharacterData selectedRideCharaData;

        /// <summary>
        /// Read by the experience bar and the skill list when the panel is refreshed after an
        /// unlock.
        /// </summary>
        private CharacterRideGrowth selectedRideGrowth;

        //=============================================
        // パブリックメソッド
        //=============================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RideMenuStateRide(RideMenuContext inContext, UIRideMenu inUIMenu, UIControllableObserver inUIObserver)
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
            uiMenu.rideDataList.SetListType(UIRideDataList.ListType.Ride);
            // The data list is built after the list type has been set to Ride, then handed to the
            // visible list.
            uiMenu.rideDataList.InitDataList(context.masterDatas, context.saveData, context.userData);
            uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
            uiMenu.uiRideList.SelectItemFirst();
            // The open animation plays only when the list is hidden, so switching modes does not
            // replay it.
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
            // ConnectionToAlert and None have no case, so while a request is pending only the
            // widgets below are ticked.
            switch (stateId)
            {
                case StateId.Update: StateUpdate(); break;
                case StateId.Confirm: StateConfirm(); break;
                case StateId.Trade: StateTrade(); break;
                case StateId.AlertToUpdate: StateAlertToUpdate(); break;
            }

            if (uiMenu.uiRideList.IsActive())
            {
                uiMenu.uiRideList.Update();
            }
            // Unlike limit-break mode, the skill list is ticked too, because owned mounts show it
            // here.
            if (uiMenu.uiRideInfo.IsActive())
            {
                if (uiMenu.uiRideInfo.uiStatusList.IsActive())
                {
                    uiMenu.uiRideInfo.uiStatusList.Update();
                }
                if (uiMenu.uiRideInfo.uiSkillList.IsActive())
                {
                    uiMenu.uiRideInfo.uiSkillList.Update();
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
            // 解放開始ボタンチェック
            if (uiMenu.uiRideInfo.uiMaterialList.GetPushedFlagConfirmButton())
            {
                // 決定SE
                SoundManager.PlaySE(SEList.DecideButton);

                // 確認ポップアップ
                ShowRideOpenConfirmPopup();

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
            // -1 means no button has been pressed yet.
            if (result == -1)
            {
                return;
            }

            // 解放中の透明化を無くす
            uiMenu.uiPopupNoYes.setSuspendImmediately();

            // チェック
            if (result == 0)
            {
                // 状態遷移
                TransitionState(StateId.Update);
                // 0 is No; any other non -1 result is treated as Yes and opens the trade popup.
                return;
            }

            // トレードポップアップ生成
            UniqueItemData itemData = new UniqueItemData();
            // The unlock costs exactly one kind of item in the mount's itemCount; costData.gold is
            // not set.
            itemData.itemId = selectedRideCharaData.itemId;
            itemData.stack = selectedRideCharaData.itemCount;
            TradeData costData = new TradeData();
            costData.items = new UniqueItemData[] { itemData };
            uiMenu.CreateTrade();
            uiMenu.uiTrade.setTradeData(TradeType.CharacterRide, null, costData);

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
            // NONE means the trade popup is still open.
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

            // キャラライド初期解放 リクエスト
            UniqueItemData materialItemData = context.userData.inventory.bag.GetItemDataByMstId(selectedRideCharaData.itemId);
            // The uniqueId of the first bag item with the mount's unlock item id is sent with the
            // character id.
            context.fieldContext.sendBuffer.SendCharacterRideOpen(selectedRideCharaData.id, materialItemData.uniqueId);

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
            // The alert stays up until a button is pressed; -1 means none has been pressed yet.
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
        /// A null item only closes the info panel; the cached selection is kept.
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
            // Cached before the panel is filled because InitExpBar and the skill list read these
            // fields.
            selectedRideGrowth = itemData.rideGrowth;

            // 名前
            uiMenu.uiRideInfo.SetTitle(itemData.rideCharaData.name);

            // ステータスリスト設定
            uiMenu.uiRideInfo.uiStatusList.InitList(itemData.rideGrowth, itemData.hasRide);
            // hasRide tells the status list whether the mount is owned.
            uiMenu.uiRideInfo.uiStatusList.SetActive(true);

            // 解放済みであれば
            if (itemData.hasRide)
            {
                // 経験値バー
                InitExpBar();

                // スキルリスト
                uiMenu.uiRideInfo.uiSkillList.InitList(selectedRideCharaData, selectedRideGrowth);
                // An owned mount shows its experience and skills, and its material list is hidden
                // because there is nothing to unlock.
                uiMenu.uiRideInfo.uiSkillList.SetActive(true);

                // リミットブレイク素材リスト
                uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
            }
            // 未解放であれば
            else
            {
                // 経験値バー
                uiMenu.uiRideInfo.uiExpBar.SetActive(false);

                // スキルリスト
                uiMenu.uiRideInfo.uiSkillList.SetActive(false);

                // リミットブレイク素材リスト
                uiMenu.uiRideInfo.uiMaterialList.InitList(itemData.rideCharaData);
                // An unowned mount's material list is built from the character data, so it lists
                // the unlock item instead of a limit-break level.
                uiMenu.uiRideInfo.uiMaterialList.SetActive(true);
            }

            // スキンリスト
            uiMenu.uiRideInfo.uiSkinInfo.SetActive(false);

            // The open animation only plays when the panel is hidden, so switching between items
            // just refreshes its contents.
            if (!uiMenu.uiRideInfo.IsActive())
            {
                uiMenu.uiRideInfo.StartOpenAnimation();
            }
        }

        /// <summary>
        /// itemData is used without a null check, so a button press must always come from a real
        /// item.
        /// </summary>
        public void OnPointerUpRideListItemButton(UIRideListItemData itemData, UIRideListItemData.ButtonType buttonType)
        {

            // Only Now and Change reach the icon and input lock after the switch; Open and None
            // return early.
            switch (buttonType)
            {
                case UIRideListItemData.ButtonType.Now:
                    {
                        // キャラライド開始 リクエスト
                        int characterId = itemData.rideCharaData.id;

                        // Now clears any reservation and asks the server to make this mount
                        // active.
                        context.userData.rideList.reservedRideMasterId = 0; // 予約キャンセル
                        context.fieldContext.sendBuffer.SendCharacterRideActive(characterId);
                    }
                    break;

                case UIRideListItemData.ButtonType.Change:
                    {
                        // キャラライド開始 リクエスト
                        int characterId = itemData.rideCharaData.id;

                        // Change reserves this mount, then sends a ride start if the player is
                        // already riding, or an activate request otherwise.
                        context.userData.rideList.reservedRideMasterId = characterId; // 予約

                        if (context.userData.rideList.IsRiding())
                        {
                            context.fieldContext.sendBuffer.SendCharacterRideStart(characterId);
                        }
                        else
                        {
                            context.fieldContext.sendBuffer.SendCharacterRideActive(characterId);
                        }
                    }
                    break;

                // Open sends nothing: it only caches the character and selects its list item.
                case UIRideListItemData.ButtonType.Open:
                    // 選択キャラ
                    selectedRideCharaData = itemData.rideCharaData;
                    uiMenu.uiRideList.SelectItem(itemData.rideCharaData.id);
                    return;

                case UIRideListItemData.ButtonType.None:
                default:
                    // None and unknown buttons do nothing.
                    return;
            }

            // 通信アイコン表示
            context.fieldContext.connectingIcon.Show();

            // 操作抑止
            uiObserver.setEnableControl(false);
        }

        /// <summary>
        /// 経験値情報を初期化
        /// </summary>
        private void InitExpBar()
        {
            // キャラライドの割合
            int expPercent;
            // A nextExp of 0 or less sets the bar to 0%, so Percent is never given a zero or
            // negative denominator.
            if (selectedRideGrowth.nextExp > 0)
            {
                expPercent = MathHelper.Percent(selectedRideGrowth.exp, selectedRideGrowth.nextExp);
            }
            else
            {
                expPercent = 0;
            }

            // 経験値バー更新
            uiMenu.uiRideInfo.uiExpBar.SetTargetValue(0);
            // The target value is set to 0 and animation is skipped, so the bar shows the current
            // percentage directly.
            uiMenu.uiRideInfo.uiExpBar.SetNowValue(expPercent);
            // The second argument 0 makes the text count from 0, as its inline comment says.
            uiMenu.uiRideInfo.uiExpBar.SetExpText(selectedRideGrowth.exp, 0); // 0 = 0から
            uiMenu.uiRideInfo.uiExpBar.SetSkipAnimation();
            uiMenu.uiRideInfo.uiExpBar.SetActive(true);
        }

        /// <summary>
        /// キャラライド初期解放確認ポップアップ生成
        /// </summary>
        private void ShowRideOpenConfirmPopup()
        {
            // The unlock item's name comes from the item master data; message 502 takes the item
            // name and then the mount name.
            ItemData itemMaterialData = context.masterDatas.masterItemData.GetById(selectedRideCharaData.itemId);

            // {0}を消費して {1}を使える様にしますか？
            string message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(502), itemMaterialData.name, selectedRideCharaData.name);

            // Message 501 is the shared title of the unlock confirm, success and failure popups.
            uiMenu.CreatePopupNoYes(context.messageResource.rideMessage.GetMessage(501), message);
        }

        /// <summary>
        /// 所持アイテム更新通知イベント
        /// </summary>
        public void OnRecvInventoryUpdateEvent(InventoryUpdateEvent packet)
        {
            // リスト初期化
            uiMenu.rideDataList.UpdateDataList(context.masterDatas, context.saveData, context.userData);
            // The list is always rebuilt with its scroll position kept, whatever the state.
            uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
            uiMenu.uiRideList.SetPrevScrollPosition();

            // The rest only runs while an unlock request is pending.
            if (stateId != StateId.ConnectionToAlert)
            {
                return;
            }

            // An inventory update received while an unlock is pending is taken as a successful
            // unlock, so the panel is switched to owned-mount mode and the success popup is shown.
            if (uiMenu.uiRideInfo.IsActive())
            {
                // 経験値バー
                InitExpBar();

                // ステータスを解放後に更新
                uiMenu.uiRideInfo.uiStatusList.InitList(selectedRideGrowth, true);

                // スキルリスト
                uiMenu.uiRideInfo.uiSkillList.InitList(selectedRideCharaData, selectedRideGrowth);
                uiMenu.uiRideInfo.uiSkillList.SetActive(true);

                // リミットブレイク素材リスト
                uiMenu.uiRideInfo.uiMaterialList.SetActive(false);
            }

            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // 解放に成功したポップアップ表示
            string message = TextUtil.Replace(context.messageResource.rideMessage.GetMessage(503), selectedRideCharaData.name);
            // The success popup names the unlocked mount and waits in AlertToUpdate for the player
            // to dismiss it.
            uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(501), message);

            // 状態遷移
            TransitionState(StateId.AlertToUpdate);
        }

        /// <summary>
        /// キャラライド通信イベント
        /// </summary>
        public void OnRecvCharacterRideEvent(CharacterRideEvent packet)
        {
            // Activate, start and unlock replies are routed to their handlers; other operations
            // are ignored in this mode.
            CharacterRideOperationCode ope = packet.Operation;
            switch (ope)
            {
                case CharacterRideOperationCode.SetActive:
                    OnRecvCharacterRideActive(packet);
                    break;

                case CharacterRideOperationCode.StartRiding:
                    OnRecvCharacterRideStart(packet);
                    break;

                case CharacterRideOperationCode.OpenRideCharacter:
                    OnRecvCharacterRideOpen(packet);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// キャラライド通信 アクティブ設定
        /// </summary>
        private void OnRecvCharacterRideActive(CharacterRideEvent packet)
        {
            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // Icon and input are restored before the result is checked, so every outcome, success
            // included, enables input again.
            int messageId = -1;

            switch (packet.Result)
            {
                case CharacterRideOperationResult.Success:
                    // リスト初期化
                    uiMenu.rideDataList.UpdateDataList(context.masterDatas, context.saveData, context.userData);
                    uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
                    uiMenu.uiRideList.SetPrevScrollPosition();
                    // Success refreshes the list and leaves stateId unchanged, since sending Now
                    // or Change did not change it.
                    return;

                case CharacterRideOperationResult.Failure:
                    messageId = 505;
                    break;

                case CharacterRideOperationResult.NotFoundCharacter:
                    messageId = 507;
                    break;
            }

            // 状態遷移
            if (messageId != -1)
            {
                // Activate failures use an empty title, unlike the unlock popups.
                uiMenu.CreatePopupOk(string.Empty, context.messageResource.rideMessage.GetMessage(messageId));
                TransitionState(StateId.AlertToUpdate);
            }
            else
            {
                // A result with no case here returns to Update without a popup.
                TransitionState(StateId.Update);
            }
        }

        /// <summary>
        /// キャラライド通信 開始
        /// </summary>
        private void OnRecvCharacterRideStart(CharacterRideEvent packet)
        {
            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // As with activation, input is restored for every result of a ride start.
            int messageId = -1;

            switch (packet.Result)
            {
                case CharacterRideOperationResult.Success:
                    // リスト初期化
                    uiMenu.rideDataList.UpdateDataList(context.masterDatas, context.saveData, context.userData);
                    uiMenu.uiRideList.InitList(uiMenu.rideDataList.dataList);
                    uiMenu.uiRideList.SetPrevScrollPosition();
                    // Success refreshes the list to show the newly ridden mount and keeps the
                    // current state.
                    return;

                case CharacterRideOperationResult.Failure:
                    messageId = 506;
                    break;

                case CharacterRideOperationResult.NotFoundCharacter:
                    messageId = 507;
                    break;
            }

            // 状態遷移
            if (messageId != -1)
            {
                uiMenu.CreatePopupOk(string.Empty, context.messageResource.rideMessage.GetMessage(messageId));
                TransitionState(StateId.AlertToUpdate);
            }
            else
            {
                // A result with no case here returns to Update without a popup.
                TransitionState(StateId.Update);
            }
        }

        /// <summary>
        /// キャラライド通信 キャラライド初期解放
        /// </summary>
        private void OnRecvCharacterRideOpen(CharacterRideEvent packet)
        {
            int messageId = -1;

            switch (packet.Result)
            {
                case CharacterRideOperationResult.Success:
                    // 所持キャラライド情報更新
                    context.userData.rideList.FromPacket(packet);
                    // Success returns with the icon still shown and input still disabled; the
                    // following inventory update, seen in ConnectionToAlert, completes the unlock.
                    return;

                case CharacterRideOperationResult.Failure:
                    messageId = 504;
                    break;

                case CharacterRideOperationResult.NotFoundItem:
                    messageId = 508;
                    break;

                case CharacterRideOperationResult.AlreadyOpenCharacter:
                    messageId = 509;
                    break;

                case CharacterRideOperationResult.NotFoundCharacter:
                    messageId = 510;
                    break;
            }

            // 通信アイコン非表示
            context.fieldContext.connectingIcon.Hide();

            // 操作再開
            uiObserver.setEnableControl(true);

            // 状態遷移
            if (messageId != -1)
            {
                // Each known failure shows its message under title 501 and waits in AlertToUpdate.
                uiMenu.CreatePopupOk(context.messageResource.rideMessage.GetMessage(501), context.messageResource.rideMessage.GetMessage(messageId));
                TransitionState(StateId.AlertToUpdate);
            }
            else
            {
                // A result with no case here returns to Update without a popup.
                TransitionState(StateId.Update);
            }
        }
    }
}
