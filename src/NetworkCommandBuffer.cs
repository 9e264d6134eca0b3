/*
 * Collects outgoing game-server request packets in a first-in, first-out list and flushes them
 * through a PeerConnection. The request methods build one packet from their arguments and append
 * it through AddPacket. Some of them pick a newer packet class when the game config's network
 * version check passes. Send(PeerConnection) later pushes the queued packets in order and stops at
 * the first one the peer refuses. It removes only those that went out, so the rest stay at the
 * front for the next call. The public sendCommands list is the only shared state, and nothing
 * queued reaches the server until Send is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Debug = UnityEngine.Debug;

namespace Briletro
{
    /// <summary>
    /// プレイヤー操作に伴うサーバー送信コマンドを溜めるバッファ
    /// </summary>
    public class NetworkCommandBuffer
    {
        /// <summary>	インベントリ　アイテム 発動 </summary>
        public const int InventoryForItem = 1;

        /// <summary>	インベントリ　ステータス 値上昇 </summary>
        public const int InventoryForStatus = 2;

        /// <summary>	インベントリ　ダンジョンから帰還 </summary>
        public const int InventoryForDungeonExit = 3;


        // 送信用のGmaeパケットACKキュー
        public List<RequestPacketBase> sendCommands = new List<RequestPacketBase>();


        /// <summary>
        /// 送る
        /// </summary>
        /// <returns>送れるコマンドがあったならtrue</returns>
        public bool Send(PeerConnection gamePeer)
        {
            // 送るコマンドがなければ無し
            if (sendCommands.Count < 1)
            {
                // An empty queue returns false before the peer is touched, so callers can invoke
                // Send repeatedly without checking the queue themselves.
                return false;
            }

            // Counts the packets the peer accepted in this call. It is also the number of entries
            // to strip from the front of the queue afterwards.
            int sendCount = 0;

            // コマンドを全て送る
            for (int i = 0, size = sendCommands.Count; i < size; ++i)
            {
                // 送り続ける。送信が失敗したら終わり
                if (!gamePeer.Send(sendCommands[i]))
                {
                    // The first refusal ends the pass, so packets go out strictly in queue order
                    // and a later packet is never sent ahead of an earlier one that failed.
                    // Example: with five queued and the third refused, two are sent and the loop
                    // stops.
                    break;
                }
                // 送れたのでカウントアップ
                ++sendCount;
            }

            // sendCount is zero only when the very first packet was refused. In that case the
            // queue is left untouched and false is returned, the same result as for an empty
            // queue.
            if (sendCount > 0)
            {
                // Removing just the sent prefix keeps the refused packet and everything behind it
                // at the front for the next call. Continuing the example, five queued with two
                // sent leaves three, and the refused one is now at index 0.
                sendCommands.RemoveRange(0, sendCount);
                // True means at least one packet went out, not that the queue is now empty; a
                // partial flush also returns true.
                return true;
            }

            // From false alone a caller cannot tell whether the queue was empty or the peer
            // refused the head packet; sendCommands.Count tells the two apart.
            return false;
        }

        /// <summary>
        /// フィールド進入コマンド
        /// </summary>
        public void SendEnterField(int readyMapId)
        {
            // Like the other request methods here, this only appends to sendCommands; the server
            // sees nothing until Send(PeerConnection) drains the queue.
            EnterFieldReq req = new EnterFieldReq(readyMapId);
            AddPacket(req);
        }
        /// <summary>
        /// フィールド退出応答コマンド
        /// </summary>
        public void SendExitFieldAck()
        {
            // Built with the parameterless constructor, so no value from the caller goes into this
            // acknowledgement.
            ExitFieldAckReq req = new ExitFieldAckReq();
            AddPacket(req);
        }
        /// <summary>
        /// ピングを送るコマンド
        /// </summary>
        public void SendPing()
        {
            // Pings share the queue with every other command, so a ping queued behind a refused
            // packet waits until that packet is accepted.
            PingReq req = new PingReq();
            AddPacket(req);
        }
        /// <summary>
        /// 移動リクエスト
        /// </summary>
        public void SendMove(Vector3 position, float rotationY, MoveInterpolation moveMode)
        {
            // Position, Y rotation and interpolation mode are passed straight through, in the same
            // order as the method's parameters.
            MoveReq req = new MoveReq(position,rotationY, moveMode);
            AddPacket(req);
        }
        /// <summary>
        /// メインキャラをワープさせるコマンド
        /// </summary>
        public void SendReplaceField(int mapGameId, Vector3 position, float rotationY)
        {
            // Unlike SendNewReplaceField, the caller supplies the destination position and
            // rotation here along with the map id.
            ReplaceFieldReq req = new ReplaceFieldReq(mapGameId, position, rotationY);
            AddPacket(req);
        }
        /// <summary>
        /// キャラクター出現位置を検索しない特殊なmap遷移リクエスト
        /// </summary>
        /// <param name="mapPosId">行き先のマップID</param>
        public void SendNewReplaceField(int mapPosId)
        {
            // Only the map position id is sent; no coordinates or rotation go with it, in contrast
            // to SendReplaceField.
            NewReplaceFieldReq req = new NewReplaceFieldReq(mapPosId);
            AddPacket(req);
        }

        /// <summary>
        /// バトル進入開始応答
        /// </summary>
        public void SendEnterBattleAck()
        {
            EnterBattleAckReq req = new EnterBattleAckReq();
            AddPacket(req);
        }

        /// <summary>
        /// クエストバトル開始リクエスト
        /// </summary>
        /// <param name="soloMode">シングルモードにするならtrue</param>
        /// <param name="eventBattleId">開始するクエストのクエストバトルID</param>
        public void SendTryQuestBattle(bool soloMode, int eventBattleId)
        {
            // The argument order here is soloMode first, then the battle id. SendTrySymbolBattle
            // takes them the other way round, so check the order when moving code between the two.
            TryQuestBattleReq req = new TryQuestBattleReq(soloMode, eventBattleId);
            AddPacket(req);
        }

        /// <summary>
        /// エンカウント開始リクエスト
        /// </summary>
        /// <param name="soloMode">シングルモードにするならtrue</param>
        /// <param name="fieldEnemyId">開始するバトルのFIELD ENEMY ID</param>
        public void SendTrySymbolBattle(int fieldEnemyId, bool soloMode)
        {
            // The enemy id goes first and soloMode second, matching this method's own parameters
            // and the reverse of SendTryQuestBattle.
            TrySymbolBattleReq req = new TrySymbolBattleReq(fieldEnemyId, soloMode);
            AddPacket(req);
        }

        /// <summary>
        /// 次戦開始リクエスト
        /// </summary>
        /// <param name="soloMode">シングルモードにするならtrue</param>
        public void SendTryNextBattle(bool soloMode)
        {
            // Only the solo flag is sent; no battle id from the caller accompanies it.
            TryNextBattleReq req = new TryNextBattleReq(soloMode);
            AddPacket(req);
        }

        /// <summary>
        /// 店にて買い物 リクエスト
        /// </summary>
        /// <param name="productId">購入する商品ID</param>
        public void SendTryBuyStore(int productId, string authToken)
        {
            // The store request is filled through property setters rather than a constructor, so
            // any property left unset keeps whatever default BuyStoreReq gives it.
            BuyStoreReq req = new BuyStoreReq();
            req.Identifier = authToken;
            req.ProductId = productId;
            // Quantity is fixed at 1, so this method cannot buy several of a product in one
            // request.
            req.Quantity = 1;
            // DiscountId 0 is what separates this plain purchase from SendTryBuyStoreCampain,
            // which puts the campaign id in the same field.
            req.DiscountId = 0;

            AddPacket(req);
        }

        /// <summary>
        /// 店にて買い物 リクエスト
        /// ※商品IDの他に、キャンペーンIDも送る
        /// </summary>
        /// <param name="productId">購入する商品ID</param>
        /// <param name="campainId">キャンペーンID</param>
        public void SendTryBuyStoreCampain(int productId, string authToken, int campainId)
        {
            BuyStoreReq req = new BuyStoreReq();
            req.Identifier = authToken;
            req.ProductId = productId;
            req.Quantity = 1;
            // The campaign id is sent in DiscountId. With campainId 0, this request carries
            // exactly the same values as SendTryBuyStore.
            req.DiscountId = campainId;

            AddPacket(req);
        }

        /// <summary>
        /// 絆延長
        /// </summary>
        /// <param name="authToken">識別子 Identifierを使う</param>
        public void SendTryBuyBondExtend(string authToken)
        {
            // The auth token is the only value sent, and BondExtendReq receives it through its
            // constructor.
            BondExtendReq req = new BondExtendReq(authToken);
            AddPacket(req);
        }

        /// <summary>
        /// 第3商店参照
        /// </summary>
        public void SendReferenceThirdCurrencyShop()
        {
            ReferenceThirdCurrencyShopReq req = new ReferenceThirdCurrencyShopReq();
            AddPacket(req);
        }

        /// <summary>
        /// 商品購入、自作勲章交換
        /// </summary>
        public void SendBuyThirdCurrencyShop(int productId)
        {
            BuyThirdCurrencyShopReq req = new BuyThirdCurrencyShopReq();
            // Only ProductId is set; no quantity or token field is filled for this shop.
            req.ProductId = productId;
            AddPacket(req);
        }

        /// <summary>
        /// ジョブ変更リクエスト
        /// </summary>
        /// <param name="jobId">変更したいjobId</param>
        public void SendChangeJob(int jobId)
        {
            JobChangeReq req = new JobChangeReq(jobId);
            AddPacket(req);
        }

        /// <summary>
        /// 受注可能なジョブチェンジクエストコマンド
        /// </summary>
        public void SendAvailableJobChangeQueset()
        {
            // The category is fixed to QuestCategory.Job, so this asks only for job-change quests
            // and cannot be reused for other categories.
            PossibleQuestReq req = new PossibleQuestReq(QuestCategory.Job);
            AddPacket(req);
        }

        /// <summary>
        /// 転職可能ジョブ要求コマンド
        /// </summary>
        public void SendAvailableJob()
        {
            JobListReq req = new JobListReq();
            AddPacket(req);
        }

        /// <summary>
        /// クエストを受注するリクエスト
        /// </summary>
        public void SendReceiveQuest(QuestCategory category, int questId)
        {
            // An empty byte array is passed as the payload, so receiving a quest sends no progress
            // data.
            QuestOperationReq req = new QuestOperationReq(category, questId,QuestOperation.Receive ,new byte[0]);
            AddPacket(req);
        }

        /// <summary> クエスト達成するリクエストを送る </summary>
        public void SendClearQuest(QuestCategory category, int questId)
        {
            // Same packet class as receiving, differing only in the Achievement operation code;
            // the payload is again empty.
            QuestOperationReq req = new QuestOperationReq(category, questId,QuestOperation.Achievement, new byte[0]);
            AddPacket(req);
        }

        /// <summary>	クエスト放棄リクエストを送る。 </summary>
        public void SendCancelQuest(QuestCategory category, int questId)
        {
            // Cancel uses the same shape: category, id, the Cancel operation and an empty payload.
            QuestOperationReq req = new QuestOperationReq(category, questId,QuestOperation.Cancel, new byte[0]);
            AddPacket(req);
        }

        /// <summary>	クエスト途中経過をサーバーへ通知する	 </summary>
        // saveWork には、クエストの進捗情報を入れてください
        public void SendProgressQuest(QuestCategory category, int questId, byte[] saveWork)
        {
            // This call differs from SendReceiveQuest only in passing saveWork as the payload;
            // both use the Receive operation code. The array is handed over as received, with no
            // copy made here.
            QuestOperationReq req = new QuestOperationReq(category, questId, QuestOperation.Receive,(saveWork));
            AddPacket(req);
        }

        /// <summary>
        /// チャット発言コマンド
        /// </summary>
        public void SendChat(ChatType type, string message, int targetCharacterId)
        {
            // ChatReq takes the message before the type, the reverse of this method's parameter
            // order.
            ChatReq req = new ChatReq(message, type, targetCharacterId);
            AddPacket(req);
        }

        /// <summary>
        /// 絆トークリクエスト
        /// </summary>
        /// <param name="_bondId">絆ID</param>
        /// <param name="_message">発言内容</param>
        public void SendBondChat(int _bondId, string _message)
        {
            BondTalkReq req = new BondTalkReq(_bondId, _message);
            AddPacket(req);
        }

        /// <summary>
        /// チャット発言規制コマンド
        /// </summary>
        public void SendBanSpeak(BanLevel level, int targetCharacterId, int periodMinite)
        {
            // Level, target and period are forwarded in parameter order, and periodMinite is
            // passed without conversion.
            SilenceReq req = new SilenceReq(level, targetCharacterId, periodMinite);
            AddPacket(req);
        }

        /// <summary>
        /// デッキチョイス
        /// </summary>
        public void SendDeckChoice(int targetCharacterId, int currentDeckIndex, int deckIndex, SkillDeck skillDeck)
        {
            // Both the current and the new deck index travel with the skill deck object, in the
            // order given.
            DeckChoiceReq req = new DeckChoiceReq(targetCharacterId, currentDeckIndex, deckIndex, skillDeck);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム使用リクエスト
        /// 効果確認の為単体
        /// </summary>
        /// <param name="targetCharacterId">使用対象のキャラID</param>
        public void SendItemUseInventoryForItem(int targetCharacterId, long itemUniqueId)
        {
            // For item use, the second slot carries InventoryForItem (1), the character goes in
            // the third slot and the quantity is fixed at 1. Other InventoryUpdateReq builders
            // reuse these positional slots for different meanings, so read each call by position.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ItemUse,
                NetworkCommandBuffer.InventoryForItem,
                targetCharacterId,
                1,
                itemUniqueId);

            AddPacket(req);
        }

        /// <summary>
        /// フィールドバフを使用
        /// </summary>
        /// <param name="itemUniqueId">使用する対象のアイテム UID</param> 
        public void SendItemUseFieldBuffStart(long itemUniqueId)
        {
            FieldBuffStartReq req = new FieldBuffStartReq(itemUniqueId);
            AddPacket(req);
        }

        /// <summary>
        /// フィールドバフを取得
        /// </summary>
        public void SendFieldBuffList()
        {
            FieldBuffListReq req = new FieldBuffListReq();
            AddPacket(req);
        }

        /// <summary>
        /// アイテム使用リクエスト
        /// 効果確認の為単体
        /// </summary>
        /// <param name="targetCharacterId">使用対象のキャラID</param>
        public void SendItemUseInventoryForStatus(int targetCharacterId, long itemUniqueId)
        {
            // Identical to SendItemUseInventoryForItem except that the second slot holds
            // InventoryForStatus (2).
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ItemUse,
                NetworkCommandBuffer.InventoryForStatus,
                targetCharacterId,
                1,
                itemUniqueId);

            AddPacket(req);
        }

        /// <summary>
        /// アイテム使用リクエスト
        /// 効果確認の為単体
        /// </summary>
        /// <param name="targetCharacterId">使用対象のキャラID</param>
        public void SendItemUseInventoryForDungeonExit(int targetCharacterId, long itemUniqueId)
        {
            // The same layout again with InventoryForDungeonExit (3). These three constants are
            // the only values this class places in that slot for TradeType.ItemUse.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ItemUse,
                NetworkCommandBuffer.InventoryForDungeonExit,
                targetCharacterId,
                1,
                itemUniqueId);

            AddPacket(req);
        }

        /// <summary>
        /// アイテムプレゼントリクエスト
        /// </summary>       
        /// <param name="targetCharacterId">相手のキャラID</param>
        /// <param name="itemUniqueId">自分の所持アイテムUID</param>
        /// <param name="presentNum">渡すアイテムの個数</param>
        public void SendItemPresentInventory(int targetCharacterId, long itemUniqueId, int presentNum)
        {
            // Gifting puts 0 in the second slot and the caller's count, not a fixed 1, in the
            // quantity slot. Example: presentNum 5 sends (ItemPresent, 0, target, 5, uid).
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ItemPresent,
                0,
                targetCharacterId,
                presentNum,
                itemUniqueId);

            AddPacket(req);
        }

        /// <summary>
        /// インベントリ更新リクエスト
        /// アイテムゲットチェスト
        /// </summary>
        /// <param name="dropId">チェストのID</param>
        public void SendDropChestInventory(int dropId)
        {
            // Only the chest id is meaningful; the character, quantity and item uid slots are all
            // zero.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.DropChest,
                dropId,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// アイテムインベントリー    採取
        /// </summary>
        public void SendHarvestInventory(int harvestId)
        {
            // Same zero-padded layout as the drop chest request, with the harvest id in the id
            // slot.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.Harvest,
                harvestId,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// アイテムインベントリー    宝箱
        /// </summary>
        public void SendTreasureInventory(int treasureId)
        {
            // The treasure id goes in the id slot, with zeros in every other slot.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.Treasure,
                treasureId,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// クエスト報酬
        /// </summary>
        public void SendQuestRewardInventory(int questRewardId)
        {
            // The quest reward id goes in the id slot, with zeros elsewhere. SendQuestRewardTrade
            // sends the same id through the three-argument TradeReq instead.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.QuestReward,
                questRewardId,
                0,
                0,
                0);

            AddPacket(req);
        }
        /// <summary>
        /// アイテムつくる 制作開始 (レシピを空きスロットで作り始める)
        /// </summary>
        public void SendComposeStartInventory(int recipeId, int slotIndex)
        {
            // Here the second and third slots hold the recipe id and slot index, so slotIndex
            // lands in the position that the item-use builders use for a character id.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ComposeStart,
                recipeId,
                slotIndex,
                0,
                0);

            AddPacket(req);
        }
        /// <summary>
        /// アイテムつくる 成果物を受け取る処理上のリクエスト
        /// </summary>
        public void SendComposeGetInventory(int slotIndex)
        {
            // For collecting a finished item, the slot index moves to the id position and the rest
            // of the slots are zero.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ComposeGet,
                slotIndex,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// アイテムつくる 時間短縮処理上のリクエスト
        /// </summary>
        public void SendComposeShorteningInventory(int slotIndex, string authToken)
        {
            // This overload is chosen when an auth token is given. It builds a dedicated packet
            // with the slot index narrowed to a byte, so a value above 255 wraps; for example, 256
            // becomes 0.
            ComposeShorteningReq req  = new ComposeShorteningReq((byte)slotIndex, authToken);
            AddPacket(req);
        }

        /// <summary>
        /// アイテムつくる 時間短縮処理上のリクエスト
        /// </summary>
        public void SendComposeShorteningInventory(int slotIndex)
        {
            // The token-free overload instead sends an InventoryUpdateReq with the slot index as a
            // full int in the id position.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ComposeShortening,
                slotIndex,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// アイテムインベントリー  スロットを１つ拡張するボタンが押された
        /// </summary>
        public void SendComposeExtendQuotaInventory()
        {
            // Extending a slot needs no id, so every slot after the trade type is zero.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ComposeExtendQuota,
                0,
                0,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// スキルレベルアップ
        /// </summary>
        public void SendSkillLevelUpInventory(int targetCharacterId, int skillId)
        {
            // The packet takes skillId first and targetCharacterId second, the reverse of this
            // method's parameters.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.SkillLevelUp,
                skillId,
                targetCharacterId,
                0,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// ショップアイテムの売却
        /// </summary>
        public void SendShopItemSellInventory(int shopId, long itemUniqueId, int itemNum)
        {
            // Selling fills the shop id, quantity and item uid, and leaves the third slot 0.
            // Example: selling 3 of uid 900 at shop 2 sends (ShopItemSell, 2, 0, 3, 900).
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ShopItemSell,
                shopId,
                0,
                itemNum,
                itemUniqueId);

            AddPacket(req);
        }

        /// <summary>
        /// ショップアイテムの購入
        /// </summary>
        public void SendShopItemBuyInventory(int shopId, int itemId, int itemNum)
        {
            // Buying names the item by its id in the third slot and leaves the uid slot 0, the
            // mirror image of the sell layout.
            InventoryUpdateReq req = new InventoryUpdateReq(
                TradeType.ShopItemBuy,
                shopId,
                itemId,
                itemNum,
                0);

            AddPacket(req);
        }

        /// <summary>
        /// 装備合成(リンカーチ)
        /// </summary>
        public void SendBuildUp(long equipIndex, long[] useItemUId)
        {
            BuildUpReq req = new BuildUpReq(equipIndex, useItemUId);
            AddPacket(req);
        }

        /// <summary>
        /// リンカーチ限界突破
        /// </summary>
        public void SendEquipLevelLimitBreak(long equipIndex, long useItemUId)
        {
            // The limit break takes a single material uid, not the array that SendBuildUp takes.
            EquipLevelLimitBreakReq req = new EquipLevelLimitBreakReq(equipIndex, useItemUId);
            AddPacket(req);
        }

        /// <summary>
        /// インベントリ更新リクエスト
        /// アイテムゲットチェスト
        /// </summary>
        /// <param name="dropId">チェストのID</param>
        public void SendDropChestTrade(int dropId)
        {
            // The Trade variant carries only a type, an id and a second value, here 0.
            // SendDropChestInventory sends the same chest through InventoryUpdateReq instead.
            TradeReq req = new TradeReq(
                TradeType.DropChest,
                dropId,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// 採取地
        /// </summary>
        /// <param name="harvestId">採取地id</param>
        public void SendHarvestTrade(int harvestId)
        {
            // The harvest id goes in the first value, and the second value is 0.
            TradeReq req = new TradeReq(
                TradeType.Harvest,
                harvestId,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// 宝箱
        /// </summary>
        /// <param name="treasureId">宝箱</param>
        public void SendTreasureTrade(int treasureId)
        {
            // The treasure id goes in the first value, and the second value is 0.
            TradeReq req = new TradeReq(
                TradeType.Treasure,
                treasureId,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// クエスト報酬
        /// </summary>
        /// <param name="questRewardId">クエスト報酬</param>
        public void SendQuestRewardTrade(int questRewardId)
        {
            TradeReq req = new TradeReq(
                TradeType.QuestReward,
                questRewardId,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// アイテムつくる 成果物を受け取る処理
        /// tradIdは配列指定子
        /// </summary>
        public void SendComposeGetTrade(int slotIndex)
        {
            // slotIndex goes into the id position, and the second value stays 0.
            TradeReq req = new TradeReq(
                TradeType.ComposeGet,
                slotIndex,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// アイテムつくる 時間短縮処理
        /// </summary>
        public void SendComposeShorteningTrade(int slotIndex)
        {
            TradeReq req = new TradeReq(
                TradeType.ComposeShortening,
                slotIndex,
                0);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム　つくる スロットを１つ拡張するボタンをタップ用
        /// </summary>
        public void SendComposeExtendQuotaTrade()
        {
            // Every value after the type is zero, because the request names no target.
            TradeReq req = new TradeReq(
                 TradeType.ComposeExtendQuota,
                 0,
                 0);
            AddPacket(req);
        }

        /// <summary>
        /// スキルレベルアップ
        /// </summary>
        public void SendSkillLevelUpTrade(int targetCharacterId, int skillId)
        {
            // As in the Inventory variant, skillId goes first and targetCharacterId second,
            // reversed from the parameter list.
            TradeReq req = new TradeReq(
                 TradeType.SkillLevelUp,
                 skillId,
                 targetCharacterId);
            AddPacket(req);
        }

        /// <summary>
        /// ショップのアイテムリスト取得
        /// </summary>
        /// <param name="shopId">ショップID</param>
        public void SendShopItemListTrade(int shopId)
        {
            // The shop id goes first and 0 second.
            TradeReq req = new TradeReq(
                 TradeType.ShopItemList,
                 shopId,
                 0);
            AddPacket(req);
        }

        /// <summary>
        /// 装備変更
        /// </summary>
        public void SendChangeEquip(int targetCharacterId, EquipData equip, string authToken, GameConfigData gameConfigData)
        {
            // Declared as the base request type, so either the token-carrying EquipMainReq2 or the
            // plain EquipMainReq can be assigned and queued the same way.
            EquipMainReq req;
            // The version 43 check chooses the packet shape. When it is false, the authToken
            // argument is dropped and never sent.
            if (gameConfigData.IsNetworkVersionLater(43))
            {
                // The newer packet adds the auth token after the character id and the equipped
                // item ids.
                req = new EquipMainReq2(targetCharacterId, equip.itemUniqueIds, authToken);
            }
            else
            {
                // The older shape carries the character id and item ids only.
                req = new EquipMainReq(targetCharacterId, equip.itemUniqueIds);
            }
            AddPacket(req);
        }

        /// <summary>
        /// カスタマイズ
        /// </summary>
        public void SendCustomize(UniqueItemData item)
        {
            // 送信データに変換する
            ItemCustom packet = new ItemCustom(item.uniqueId, item.ToCustomBasePacket());

            // The request expects an array, so a one-element array wraps the single converted
            // item; one call customizes exactly one item.
            CustomizeReq req = new CustomizeReq();
            req.customData = new ItemCustom[] { packet };
            AddPacket(req);
        }

        /// <summary>
        /// 装備変更
        /// </summary>
        public void SendChangeSubEquip(int targetCharacterId, EquipData equip, string authToken, GameConfigData gameConfigData)
        {
            // The same version 43 split as SendChangeEquip, here choosing between EquipSubReq2 and
            // EquipSubReq.
            EquipSubReq req;
            if (gameConfigData.IsNetworkVersionLater(43))
            {
                req = new EquipSubReq2(targetCharacterId, equip.itemUniqueIds, authToken);
            }
            else
            {
                req = new EquipSubReq(targetCharacterId, equip.itemUniqueIds);
            }
            AddPacket(req);
        }

        /// <summary>
        /// 装飾変更
        /// </summary>
        public void SendChangeAvatarEquip(int targetCharacterId, EquipData equip, string authToken, GameConfigData gameConfigData)
        {
            // The same version 43 split, here choosing between the two avatar equipment request
            // classes.
            EquipAvatarReq req;
            if (gameConfigData.IsNetworkVersionLater(43))
            {
                req = new EquipAvatarReq2(targetCharacterId, equip.itemUniqueIds, authToken);
            }
            else
            {
                req = new EquipAvatarReq(targetCharacterId, equip.itemUniqueIds);
            }
            AddPacket(req);
        }

        /// <summary>
        /// 装備全部変更
        /// </summary>
        public void SendChangeEquipAll
        (
            int targetCharacterId,
            EquipData mainEquip,
            EquipData subEquip,
            EquipData avatarEquip,
            string authToken,
            GameConfigData gameConfigData
        )
        {
            // One request covers the main, sub and avatar slots together, so all three EquipData
            // arguments are read and must be non-null.
            EquipAllReq req;
            if (gameConfigData.IsNetworkVersionLater(43))
            {
                // The token-carrying form, used when the version 43 check passes.
                req = new EquipAllReq2(
                    targetCharacterId,
                    mainEquip.itemUniqueIds,
                    subEquip.itemUniqueIds,
                    avatarEquip.itemUniqueIds,
                    authToken);
            }
            else
            {
                // Without the newer version, the token is left out and only the three id sets are
                // sent.
                req = new EquipAllReq(
                    targetCharacterId,
                    mainEquip.itemUniqueIds,
                    subEquip.itemUniqueIds,
                    avatarEquip.itemUniqueIds);
            }
            AddPacket(req);
        }

        /// <summary>
        /// Packs each offered quest as a 4-byte id, a 4-byte version and its raw progress bytes,
        /// back to back, into one buffer sent with the flag bytes. The size is the first quest's
        /// data length plus 8, times the quest count. So offerQuests needs at least one element,
        /// and every quest's data must have the same length. Example: two quests with 10 data bytes
        /// each give (4 + 4 + 10) * 2 = 36 bytes, and the second quest starts at offset 18.
        /// </summary>
        public void SendStoryProgressUpdate(byte[] flags, OfferQuestData[] offerQuests)
        {
            // クエスト分のデータを組み上げる
            byte[] quests = new byte[(4 + 4 + offerQuests[0].data.Length) * offerQuests.Length];
            // Write position into quests. It advances 4 per int and 1 per data byte, so after each
            // quest it sits at the start of the next.
            int offset = 0;
            for (int i = 0; i < offerQuests.Length; i++)
            {
                OfferQuestData offerQuest = offerQuests[i];

                // クエストのID
                ByteArrayOutputStream.WriteInt(quests, offset, offerQuest.questId);
                // offset is passed by value, so WriteInt cannot advance it, and the 4-byte step is
                // done here.
                offset += 4;
                // バージョン
                ByteArrayOutputStream.WriteInt(quests, offset, offerQuest.version);
                // Advance past the version int; the progress bytes follow immediately.
                offset += 4;

                // Copies this quest's progress bytes one at a time, right after its 8-byte header.
                for (int j = 0; j < offerQuest.data.Length; j++)
                {
                    // クエストの進捗メモリ
                    quests[offset++] = offerQuest.data[j];
                }
            }


            // パケット作成
            StoryProgressUpdateReq req = new StoryProgressUpdateReq(flags, quests);
            AddPacket(req);
        }

        /// <summary>
        /// 親友アバタ
        /// </summary>
        public void SendAvatarHuman(int targetCharacterId, HumanAvatarData avatar, GameConfigData gameConfigData)
        {
            // The avatar is sent as type Human with 0 in the third argument, after being converted
            // to packet form using the game config.
            AvatarReq req = new AvatarReq(
                targetCharacterId,
                EntrantAvatarType.Human,
                0,
                avatar.ToPacket(gameConfigData));
            AddPacket(req);
        }

        /// <summary>
        /// 名前変更リクエスト
        /// </summary>
        public void SendNameChange(int targetCharacterId, string newName)
        {
            // The new name is sent through ScenarioInputReq together with the character id.
            ScenarioInputReq req = new ScenarioInputReq(targetCharacterId, newName);
            AddPacket(req);
        }

        /// <summary>
        /// ソロモード 登録コマンド
        /// </summary>
        public void SendSoloMode(SoloMode soloMode)
        {
            SoloModeReq req = new SoloModeReq(soloMode);
            AddPacket(req);
        }

        /// <summary>
        /// 受取アイテム参照リクエスト
        /// </summary>
        public void SendReferenceDeliveryBoxReq()
        {
            ReferenceDeliveryBoxReq req = new ReferenceDeliveryBoxReq();
            AddPacket(req);
        }

        /// <summary>
        /// ログアウトリクエスト
        /// </summary>
        public void SendLogout()
        {
            // Logout is just another queued packet, so it goes out only after everything queued
            // ahead of it has been accepted.
            LogoutReq req = new LogoutReq();
            AddPacket(req);
        }

        /// <summary>
        /// 作成可能なレシピリストを取得するリクエストを送る
        /// </summary>
        public void SendComposeList()
        {
            ComposeListReq req = new ComposeListReq();
            AddPacket(req);
        }

        /// <summary> アイテムつくるリクエストを送る </summary>
        /// <param name="recipeId">生成レシピIDを指定します</param>
        /// <param name="slotIndex">生成枠のスロット番号(0～)を指定します</param>
        /// <param name="authToken">識別子</param>
        public void SendComposeStart(int recipeId, int slotIndex, string authToken, GameConfigData gameConfigData)
        {
            // The same version 43 choice as the equipment methods: ComposeStartReq2 carries the
            // auth token, while ComposeStartReq does not.
            ComposeStartReq req;
            if (gameConfigData.IsNetworkVersionLater(43))
            {
                req = new ComposeStartReq2(recipeId, slotIndex, authToken);
            }
            else
            {
                req = new ComposeStartReq(recipeId, slotIndex);
            }
            AddPacket(req);
        }

        /// <summary> レシピ取得リクエストを送る </summary>
        /// <param name="recipeId">生成レシピIDを指定します</param>
        public void SendRecipe(int recipeId)
        {
            RecipeReq req = new RecipeReq(recipeId);
            AddPacket(req);
        }

        /// <summary> レシピリスト取得リクエストを送る </summary>
        public void SendRecipeList()
        {
            RecipeListReq req = new RecipeListReq();
            AddPacket(req);
        }

        /// <summary> つくるキャンセルリクエストを送る </summary>
        /// <param name="slotIndex">生成枠のスロット番号(0～)を指定します</param>
        public void SendComposeCancel(int slotIndex)
        {
            ComposeCancelReq req = new ComposeCancelReq(slotIndex);
            AddPacket(req);
        }

        /// <summary> 交渉クエスト受注リクエストを送る </summary> 
        /// <param name="opcID">交渉クエストの依頼人ID</param> 
        public void SendDealingStart(int opcID)
        {
            DealingStartReq req = new DealingStartReq(opcID);
            AddPacket(req);
        }

        /// <summary> 交渉クエスト進捗通知リクエストを送る </summary> 
        /// <param name="dealingId">交渉クエストID</param> 
        /// <param name="currentState">現在の進行状態</param> 
        public void SendDealingProgress(int dealingId, DealingState currentState)
        {
            DealingProgressReq req = new DealingProgressReq(dealingId, currentState);
            AddPacket(req);
        }


        /// <summary> 交渉クエスト進行リクエストを送る </summary> 
        /// <param name="_dealingId">交渉クエストID</param> 
        /// <param name="_dealingItemList">交渉で使うアイテム リスト</param> 
        public void SendDealingItemChoice(int _dealingId, TradePacketParameter _dealingItemList)
        {
            DealingItemChoiceReq req = new DealingItemChoiceReq(_dealingId, _dealingItemList);
            AddPacket(req);
        }

        /// <summary> いいね リクエストを送る </summary>
        public void SendLike(int opcID)
        {
            // This uses LikeReq with a single id; housing likes go through LikeWithTargetReq
            // instead.
            LikeReq req = new LikeReq(opcID);
            AddPacket(req);
        }

        /// <summary>
        /// 住宅いいねリクエスト
        /// </summary>
        /// <param name="roomId">いいねしたい住宅のID</param>
        public void SendHousingLike(int roomId)
        {
            // The target type is fixed to LikeTargetType.Housing, and roomId is paired with it.
            LikeWithTargetReq req = new LikeWithTargetReq(roomId, LikeTargetType.Housing);
            AddPacket(req);
        }

        /// <summary>
        /// 住宅お気に入り設定リクエスト
        /// </summary>
        public void SendHousingFavorite(int characterId, bool b)
        {
            // Filled through setters: the character id goes into CharacterId and b is copied into
            // IsFavorite.
            HousingFavoriteReq req = new HousingFavoriteReq();
            req.CharacterId = characterId;
            req.IsFavorite = b;
            AddPacket(req);
        }

        /// <summary>
        /// バトル戦闘選択アクションのリクエストを送る
        /// </summary> 
        public void SendBattleSelect(int characterId, int actionId, int targetId, long itemUniqueId, int comboId, bool critical, bool comboSkip)
        {
            // All seven values are forwarded in parameter order. itemUniqueId is a long, while the
            // other ids are ints.
            BattleSelectReq req = new BattleSelectReq(characterId, actionId, targetId, itemUniqueId, comboId, critical, comboSkip);
            AddPacket(req);
        }


        /// <summary>
        /// リスポーンリクエストを送る
        /// </summary>
        public void SendRespawn(ReviveType reviveType)
        {
            RespawnReq req = new RespawnReq(reviveType);
            AddPacket(req);
        }

        /// <summary>
        /// 復活選択回答を送る
        /// </summary>
        public void SendResurrectionChoicesReply(ResurrectionChoicesReplyReq.ReplyEnum reply, string authToken)
        {
            // The reply value and the auth token are passed in that order.
            ResurrectionChoicesReplyReq req = new ResurrectionChoicesReplyReq(reply, authToken);
            AddPacket(req);
        }

        /// <summary>
        /// イグジットリクエストを送る
        /// </summary>
        public void SendExitBattle()
        {
            ExitBattleReq req = new ExitBattleReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー参加リクエスト
        /// </summary>
        public void SendMarketAccess(int npcID)
        {
            // The NPC id is the only value forwarded.
            BazarAccessReq req = new BazarAccessReq(npcID);
            AddPacket(req);
        }

        /// <summary>
        /// バザー個人出品情報リクエスト
        /// </summary>
        public void SendMarketPersonalExhibition()
        {
            BazarPersonalExhibitionReq req = new BazarPersonalExhibitionReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー検索リクエスト
        /// </summary>
        public void SendMarketSearchItem(int itemMaster, SortCategoryParameter sort, int startNum, int maxNum)
        {
            // Searches by item master id with a sort parameter, a start number and a maximum
            // count, all forwarded unchanged.
            BazarSearchItemReq req = new BazarSearchItemReq(itemMaster, sort, startNum, maxNum);
            AddPacket(req);
        }

        /// <summary>
        /// バザー売却個数リクエスト
        /// </summary>
        public void SendMarketTradeInPrice(int[] itemIDs)
        {
            // The whole id array is handed to the request as received.
            BazarTradeInPriceReq req = new BazarTradeInPriceReq(itemIDs);
            AddPacket(req);
        }

        /// <summary>
        /// バザー売却リクエスト
        /// </summary>
        public void SendMarketTradeIn(long uniqueID, int num)
        {
            BazarTradeInReq req = new BazarTradeInReq(uniqueID, num);
            AddPacket(req);
        }

        /// <summary>
        /// バザー 売却確定リクエスト
        /// </summary>
        public void SendMarketTradeInFix()
        {
            // A confirm step with no arguments; no value from the caller identifies what is
            // confirmed.
            BazarTradeInFixReq req = new BazarTradeInFixReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー出品確定リクエスト
        /// </summary>
        public void SendMarketExhibitFix()
        {
            BazarExhibitItemFixReq req = new BazarExhibitItemFixReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー出品リクエスト
        /// </summary>
        public void SendMarketExhibitItem(long uniqueID, int stack, int price, bool arrowKariGold)
        {
            // The unique id, stack count, price and flag are forwarded in parameter order.
            BazarExhibitItemReq req = new BazarExhibitItemReq(uniqueID, stack, price, arrowKariGold);
            AddPacket(req);
        }

        /// <summary>
        /// バザー売却金受取リクエスト
        /// </summary>
        public void SendMarketCollectSoldPrice(long exhibitID)
        {
            BazarCollectSoldPriceReq req = new BazarCollectSoldPriceReq(exhibitID);
            AddPacket(req);
        }

        /// <summary>
        /// バザー売却金受取確定リクエスト
        /// </summary>
        public void SendMarketCollectSoldPriceFix()
        {
            BazarCollectSoldPriceFixReq req = new BazarCollectSoldPriceFixReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー出品キャンセルリクエスト
        /// </summary>
        /// <param name="remainingMinute">出品の残り時間（分）</param>
        public void SendMarketExhibitCancel(long exhibitID, int remainingMinute)
        {
            // remainingMinute is sent unchanged alongside the exhibit id.
            BazarExhibitCancelReq req = new BazarExhibitCancelReq(exhibitID, remainingMinute);
            AddPacket(req);
        }

        /// <summary>
        /// バザー出品キャンセル確定リクエスト
        /// </summary>
        public void SendMarketExhibitCancelFix()
        {
            BazarExhibitCancelFixReq req = new BazarExhibitCancelFixReq();
            AddPacket(req);
        }

        /// <summary>
        /// バザー 購入リクエスト
        /// </summary>
        public void SendMarketBuy(long exhibitID)
        {
            // Buying takes only the exhibit id. SendMarketBuyFix sends the same id again in a
            // separate packet class.
            BazarExhibitBuyReq req = new BazarExhibitBuyReq(exhibitID);
            AddPacket(req);
        }

        /// <summary>
        /// バザー 購入確定リクエスト
        /// </summary>
        public void SendMarketBuyFix(long exhibitID)
        {
            // Unlike the other Fix requests in this group, which take no arguments, this one
            // carries the exhibit id.
            BazarExhibitBuyFixReq req = new BazarExhibitBuyFixReq(exhibitID);
            AddPacket(req);
        }


        #region 友達通信プロトコル

        /// <summary>
        /// 絆誘い、絆招待の場合の送信パケット
        /// </summary>
        /// <param name="_partnerID">誘い手のキャラクターID</param>
        public void SendFriendAttract(int _partnerID)
        {
            FriendAttractReq req = new FriendAttractReq(_partnerID);
            AddPacket(req);
        }

        /// <summary>
        /// 絆解除の場合の送信パケット
        /// </summary>
        /// <param name="_friendID">友達のキャラクターID</param>
        /// <param name="_partnerID">解除手のキャラクターID</param>
        public void SendFriendRemove(int _friendID, int _partnerID)
        {
            // Removal is sent as a relation update: both ids are set and NewState is forced to
            // FriendState.Refused.
            FriendRelationReq req = new FriendRelationReq();
            req.FriendId = _friendID;
            req.PartnerId = _partnerID;
            req.NewState = FriendState.Refused;
            AddPacket(req);
        }

        /// <summary>
        /// 絆入力の場合の送信パケット
        /// </summary>
        /// <param name="_friendID">友達のキャラクターID</param>
        /// <param name="_partnerID">入力者のキャラクターID</param>
        /// <param name="_msg">入力文</param>
        public void SendFriendTalk(int _friendID, int _partnerID, string _msg)
        {
            // The friend id, sender id and message are set through properties on a fresh request.
            FriendTalkReq req = new FriendTalkReq();
            req.FriendId = _friendID;
            req.PartnerId = _partnerID;
            req.Message = _msg;
            AddPacket(req);
        }

        /// <summary>
        /// 絆新着ログ一覧の場合の送信パケット
        /// </summary>
        /// <param name="_friendID">対象キャラのキャラクターID</param>
        /// <param name="_maxAcquire">取得したい最大件数</param>
        public void SendFriendUnreadLog(int _friendID, int _maxAcquire)
        {
            FriendUnreadLogReq req = new FriendUnreadLogReq();
            req.FriendId = _friendID;
            req.MaxAcquireNumber = _maxAcquire;
            AddPacket(req);
        }

        /// <summary>
        /// 絆過去ログ一覧の場合の送信パケット
        /// </summary>
        /// <param name="_friendID">対象キャラのキャラクターID</param>
        /// <param name="_upperUtcTime">取得したい上限時間</param>
        /// <param name="_maxAcquire">取得したい最大件数</param>
        public void SendFriendPastLog(int _friendID, long _upperUtcTime, int _maxAcquire)
        {
            FriendPastLogReq req = new FriendPastLogReq();
            req.FriendId = _friendID;
            // The limit is built as a fresh DateTimePacket, and the caller's long is then written
            // into it without conversion.
            req.UpperLimitTime = new DateTimePacket();
            req.UpperLimitTime.ticksOfUniversalTime=_upperUtcTime;
            req.MaxAcquireNumber = _maxAcquire;
            AddPacket(req);
        }

        /// <summary>
        /// 既読メッセージ化リクエスト
        /// </summary>
        /// <param name="_friendID">対象キャラのキャラクターID</param>
        public void SendFriendMakeAlreadyRead(int _friendID)
        {
            FriendMakeAlreadyReadReq req = new FriendMakeAlreadyReadReq();
            req.FriendId = _friendID;
            AddPacket(req);
        }

        #endregion




        #region 絆

        /// <summary>
        /// 絆作成を通知するコマンド
        /// </summary>
        /// <param name="bondName">絆の名称</param>
        public void SendBondCreate(string bondName)
        {
            BondCreateReq req = new BondCreateReq(bondName);
            AddPacket(req);
        }

        /// <summary>
        /// 選択中絆変更リクエスト
        /// </summary>
        /// <param name="bondID">絆のID</param>
        public void SendBondChangeActive(int bondID)
        {
            BondChangeActiveReq req = new BondChangeActiveReq(bondID);
            AddPacket(req);
        }

        /// <summary>
        /// 主催承認絆加入 承認、拒否リクエスト
        /// </summary>
        /// <param name="bondID">絆のID</param>
        /// <param name="joinFlag">加入承認&true、拒否&false</param>
        public void SendBondConfirm(int bondID, bool joinFlag)
        {
            BondConfirmReq req = new BondConfirmReq(bondID, joinFlag);
            AddPacket(req);
        }

        /// <summary>
        /// 絆詳細表示申請パケット
        /// </summary>
        /// <param name="bondID">絆のID</param>
        public void SendBondDetail(int bondID)
        {
            BondDetailReq req = new BondDetailReq(bondID);
            AddPacket(req);
        }

        /// <summary>
        /// 団員排除リクエスト
        /// </summary>
        /// <param name="bondID">絆のID</param>
        public void SendBondExpulsion(int targetID, int bondID)
        {
            // The target id comes before the bond id, matching the parameter order.
            BondExpulsionReq req = new BondExpulsionReq(targetID, bondID);
            AddPacket(req);
        }

        /// <summary>
        /// 絆に勧誘するリクエスト
        /// </summary>
        /// <param name="targetID">勧誘相手のゲーム内ID</param>
        /// <param name="bondID">絆のID</param>
        public void SendBondInvite(int targetID, int bondID)
        {
            BondInviteReq req = new BondInviteReq(targetID, bondID);
            AddPacket(req);
        }

        /// <summary>
        /// 絆離脱リクエスト
        /// </summary>
        /// <param name="bondID">絆のID</param>
        public void SendBondLeave(int bondID)
        {
            BondLeaveReq req = new BondLeaveReq(bondID);
            AddPacket(req);
        }

        /// <summary>
        /// 絆みんなの腕章変更リクエスト
        /// </summary>
        /// <param name="bondID">絆のID</param>
        public void SendBondModifyRole(int targetID, int bondID)
        {
            // As with expulsion, the target id is passed first and the bond id second.
            BondModifyRoleReq req = new BondModifyRoleReq(targetID, bondID);
            AddPacket(req);
        }


        /// <summary>
        /// 絆一覧リクエスト
        /// </summary>
        public void SendBondMyList()
        {
            BondMyListReq req = new BondMyListReq();
            AddPacket(req);
        }

        /// <summary>
        /// 絆への貢献度の情報を要求する
        /// </summary>
        /// <param name="bondId">絆id</param>
        public void SendBondContributionReq(int bondId)
        {
            BondContributionInfoReq req = new BondContributionInfoReq(bondId);
            AddPacket(req);
        }

        /// <summary>
        /// 絆レベルアップ
        /// </summary>
        /// <param name="zell">貢献量</param>
        public void SendBondLevelUpReq(int zell)
        {
            // The contribution amount is the only value sent. No bond id accompanies it, unlike
            // SendBondContributionReq.
            BondContributionReq req = new BondContributionReq(zell);
            AddPacket(req);
        }

        /// <summary>
        /// きもちひょうき変更リクエスト
        /// </summary>
        /// <param name="mood">きもちひょうき</param>
        public void SendMoodChange(string mood)
        {
            FriendMoodChangeReq req = new FriendMoodChangeReq(mood);
            AddPacket(req);
        }

        /// <summary>
        /// きもちひょうき参照リクエスト
        /// </summary>
        /// <param name="characterId">対象のキャラクターID</param>
        public void SendOtherMood(int characterId)
        {
            OtherMoodReq req = new OtherMoodReq(characterId);
            AddPacket(req);
        }
        #endregion



        #region ノートボード
        /// <summary>
        /// ノートボード書き込み
        /// </summary>
        /// <param name="_id">切り替え用ID</param>
        public void SendNoticeBoardPost(int _id, string _text, bool _isNameSign)
        {
            // _idは0はフレンドのノートボード、1はわぁゆうノート、2はチーム(絆)ノート
            NoticeBoardPostReq req = new NoticeBoardPostReq();
            // The board id, the sign flag and the text are each set through properties on a
            // freshly created request.
            req.NoticeBoardID = _id;
            req.SignName = _isNameSign;
            req.Text = _text;
            AddPacket(req);
        }

        /// <summary>
        /// 絆ノートボード書き込みリクエスト
        /// </summary>
        /// <param name="_id">絆ID</param>
        public void SendBondNoteMessagePostReq(int _id, string _text)
        {
            BondNoteMessagePostReq req = new BondNoteMessagePostReq();
            // The bond id goes into bondId here, while SendBondNoteMessageListReq puts its bond id
            // into NoticeBoardID.
            req.bondId = _id;
            req.Text = _text;
            AddPacket(req);
        }

        /// <summary>
        /// 最新のログを取得してくるリクエストを送る
        /// </summary>
        /// <param name="_id">切り替え用ID</param>
        public void SendNoticeBoardGetLog(int _id)
        {

            // _idは0はフレンドのノートボード、1はわぁゆうノート、2はチーム(絆)ノート
            NoticeBoardGetLogReq req = new NoticeBoardGetLogReq();
            req.NoticeBoardID = _id;
            AddPacket(req);
        }

        /// <summary>
        /// 絆ノートボードの最新ログ取得リクエスト
        /// </summary>
        /// <param name="_id">絆ID</param>
        public void SendBondNoteMessageListReq(int _id)
        {
            BondNoteMessageListReq req = new BondNoteMessageListReq();
            // The bond id is stored in this request's NoticeBoardID field.
            req.NoticeBoardID = _id;
            AddPacket(req);
        }
        #endregion

        /// <summary>
        /// 主人公交代リクエスト
        /// </summary>
        public void ChangeLeaderReq(int characterIndex)
        {
            // Although its name lacks the Send prefix, this enqueues like the other methods; the
            // character index is passed unchanged.
            ChangeLeaderReq req = new ChangeLeaderReq(characterIndex);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム受取リクエスト
        /// </summary>
        public void SendRecieveDeliveryReq(long boxID, int quantity)
        {
            // A normal delivery receive passes the caller's quantity with false as the third
            // argument.
            RecieveDeliveryReq req = new RecieveDeliveryReq(boxID, quantity, false);
            AddPacket(req);
        }
        /// <summary>
        /// ガチャ　景品（チケット）をガチャに交換　
        /// </summary>
        public void SendRecieveDeliveryGachaConvert(long boxID)
        {
            // The gacha conversion reuses RecieveDeliveryReq with quantity fixed at 1 and true as
            // the third argument. That flag and the fixed count are all that separate it from a
            // normal receive.
            RecieveDeliveryReq req = new RecieveDeliveryReq(boxID, 1, true);
            AddPacket(req);
        }

        #region パートナー行動
        /// <summary>
        /// パートナー行動データ更新リクエスト
        /// </summary>
        public void SendUpdatePartnerActionReq(PartnerActionUserData data)
        {
            PartnerActionsReq req = new PartnerActionsReq(data);
            AddPacket(req);
        }

        /// <summary>
        /// パートナーアクション、ビッグデータ送信リクエスト
        /// </summary>
        public void SendUpdatePartnerActionBigdataReq(int tallyId, bool isFirstAnswer)
        {
            PartnerActionsBigDataReq req = new PartnerActionsBigDataReq(tallyId, isFirstAnswer);
            AddPacket(req);
        }
        #endregion

        #region アチーブメント
        /// <summary>
        /// アチーブメント中間リストリクエスト
        /// </summary>
        public void SendAchieveMidListReq()
        {
            AchievementMidListReq req = new AchievementMidListReq();
            AddPacket(req);
        }

        /// <summary>
        /// アチーブメント達成リストリクエスト
        /// </summary>
        public void SendAchieveCompliteListReq()
        {
            AchievementCompleteListReq req = new AchievementCompleteListReq();
            AddPacket(req);
        }

        /// <summary>
        /// アチーブメント報酬受取リクエスト
        /// </summary>
        public void SendAchievementGetRewardReq(int _id)
        {
            AchievementGetRewardReq req = new AchievementGetRewardReq(_id);
            AddPacket(req);
        }

        /// <summary>
        /// アチーブメント到達ワールドマップリストリクエスト
        /// </summary>
        public void SendTraveledWorldMapListReq()
        {
            TraveledWorldMapListReq req = new TraveledWorldMapListReq();
            AddPacket(req);
        }

        /// <summary>
        /// アチーブメント　クエスト達成パケットリクエスト
        /// </summary>
        public void SendAchievementQuestCompletedReq(int _questID, QuestCategory _cat)
        {
            // AchievementQuestCompletedReq takes the quest id before the category, matching this
            // method's parameters.
            AchievementQuestCompletedReq req = new AchievementQuestCompletedReq(_questID, _cat);
            AddPacket(req);
        }
        /// <summary>
        /// KPI起動開始・タイトル到達まで通信速度リクエスト
        /// </summary>
        /// <param name="_appStart">アプリ起動からアセットバンドル並びにレコード分割ファイルの暗号化ダウンロード完了までに要した通信時間(ミリ秒)を格納する。</param>
        /// <param name="_titleStart">アプリ起動からタイトル到達までに要した通信時間(ミリ秒)を格納する。</param>
        public void SendKPIAppStartStatesReq(long _appStart, long _titleStart)
        {
            // Both durations are forwarded unchanged as longs.
            KPIAppStartStatesReq req = new KPIAppStartStatesReq(_appStart, _titleStart);
            AddPacket(req);
        }
        #endregion

        /// <summary>
        /// ガチャリストリクエスト
        /// </summary>
        public void SendGachaList()
        {
            GachaListReq req = new GachaListReq();
            AddPacket(req);
        }

        /// <summary>
        /// ガチャ実行リクエスト
        /// </summary>
        /// <remarks>
        /// 指定のチケットを使用し、チケットに紐づくガチャを実行します。
        /// </remarks>
        public void SendGachaExec(long ticketId, int gachaId, int gachaRotationId, GameConfigData gameConfigData)
        {
            // Declared as the oldest request type, so any of the three versions can be assigned to
            // it.
            GachaExecReq req;

            // The 54 check is tested before the 49 check. If the order were swapped, any config
            // passing both checks would get GachaExecReq2 instead of GachaExecReq3.
            if (gameConfigData.IsNetworkVersionLater(54))
            {
                // The version 54 form sends the ticket, gacha id and rotation id.
                req = new GachaExecReq3(ticketId, gachaId, gachaRotationId);
            }
            else if (gameConfigData.IsNetworkVersionLater(49))
            {
                // The version 49 form sends the ticket and gacha id; gachaRotationId is not sent.
                req = new GachaExecReq2(ticketId, gachaId);
            }
            else
            {
                // The oldest form sends the ticket id only, dropping both the gacha id and the
                // rotation id.
                req = new GachaExecReq(ticketId);
            }

            AddPacket(req);
        }

        /// <summary>
        /// ステップアップガチャを引くリクエスト
        /// </summary>
        /// <param name="gachaId">ガチャID</param>
        /// <param name="gachaSetId">ガチャセットID</param>
        /// <param name="authToken">報酬受領端末識別用トークン文字列</param>
        public void SendBuyStepUpGacha(int gachaId, int gachaSetId, string authToken, int groupGachaId, int siteGroupGachaId)
        {
            // Step-up draws differ from SendBuyGacha only in sending the caller's group and site
            // group ids instead of 0.
            BuyGachaReq req = new BuyGachaReq();
            req.GachaId = gachaId;
            req.GachaSetId = gachaSetId;
            // This is the same revolving type as SendBuyGacha; SendFreeGacha is the only method
            // here that uses gacha_daily_free.
            req.RevolvingType = GachaRevolvingType.gacha_purchase;
            req.DiscountId = 0;
            req.GroupGId = groupGachaId;
            req.SiteGroupGId = siteGroupGachaId;
            req.Identifier = authToken;
            AddPacket(req);
        }

        /// <summary>
        /// ガチャを引くリクエスト（ステップアップガチャ以外）
        /// </summary>
        /// <param name="gachaId">ガチャID</param>
        /// <param name="gachaSetId">ガチャセットID</param>
        /// <param name="authToken">報酬受領端末識別用トークン文字列</param>
        public void SendBuyGacha(int gachaId, int gachaSetId, string authToken)
        {
            // Fields are set one by one; the discount and both group ids are zero for this plain
            // draw.
            BuyGachaReq req = new BuyGachaReq();
            req.GachaId = gachaId;
            req.GachaSetId = gachaSetId;
            req.RevolvingType = GachaRevolvingType.gacha_purchase;
            req.DiscountId = 0;
            req.GroupGId = 0;
            req.SiteGroupGId = 0;
            req.Identifier = authToken;
            AddPacket(req);
        }

        /// <summary>
        /// 無料ガチャを引くリクエスト
        /// </summary>
        /// <param name="gachaId">ガチャID</param>
        /// <param name="gachaSetId">ガチャセットID</param>
        /// <param name="authToken">報酬受領端末識別用トークン文字列</param>
        public void SendFreeGacha(int gachaId, int gachaSetId, string authToken)
        {
            BuyGachaReq req = new BuyGachaReq();
            req.GachaId = gachaId;
            req.GachaSetId = gachaSetId;
            // gacha_daily_free is the only difference from SendBuyGacha, and the token is still
            // sent.
            req.RevolvingType = GachaRevolvingType.gacha_daily_free;
            req.DiscountId = 0;
            req.GroupGId = 0;
            req.SiteGroupGId = 0;
            req.Identifier = authToken;
            AddPacket(req);
        }


        #region パートナー武器エンチャント

        /// <summary>
        /// 合成リクエスト
        /// </summary>
        /// <param name="selectItem">素材にされた装備</param>
        public void SendPartnerBuildUp(PartnerBuildUpCostParameter[] selectItem)
        {
            PartnerBuildUpReq req = new PartnerBuildUpReq(selectItem);
            AddPacket(req);
        }

        /// <summary>
        /// 限界突破リクエスト
        /// </summary>
        /// <param name="selectItem">素材にされた装備</param>
        public void SendPartnerBuildUpLimitBreak(PartnerBuildUpCostParameter selectItem)
        {
            // Takes one cost parameter, where SendPartnerBuildUp takes an array.
            PartnerBuildUpLimitBreakReq req = new PartnerBuildUpLimitBreakReq(selectItem);
            AddPacket(req);
        }

        /// <summary>
        /// 武器強化リセットリクエスト
        /// </summary>
        public void SendPartnerBuildReset()
        {
            PartnerBuildResetReq req = new PartnerBuildResetReq();
            AddPacket(req);
        }

        /// <summary>
        /// 武器強化状態リクエスト
        /// </summary>
        public void SendPartnerBuildState()
        {
            PartnerBuildStateReq req = new PartnerBuildStateReq();
            AddPacket(req);
        }
        #endregion

        /// <summary>
        /// パートナープレゼント
        /// </summary>
        public void SendPartnerPresent(ItemUniqueIdWithStackParameter[] items)
        {
            PartnerPresentReq req = new PartnerPresentReq(items);
            AddPacket(req);
        }



        /// <summary>
        /// チャンネル選択リクエスト
        /// 指定したチャンネルを選択する
        /// </summary>
        /// <param name="channalId">指定したチャンネルID</param>
        public void SendSelectChannel(int channalId, int pass)
        {
            // The channel id and pass are both ints and are forwarded in that order.
            ChannelSelectReq req = new ChannelSelectReq(channalId, pass);
            AddPacket(req);
        }

        /// <summary>
        /// チャンネル作成リクエスト
        /// パスワードを指定すると、そのチャンネルはパスワード制になる。
        /// </summary>
        /// <param name="pass">パスワード</param>
        public void SendCreateChannel(int pass)
        {
            // Only the pass value is sent; no channel id is supplied.
            ChannelCreateReq req = new ChannelCreateReq(pass);
            AddPacket(req);
        }

        /// <summary>
        /// ホームポイント設定リクエスト
        /// </summary>
        /// <param name="pointId">ホームポイントID</param>
        public void SendSetHomePoint(int pointId)
        {
            SetHomePointReq req = new SetHomePointReq(pointId);
            AddPacket(req);
        }

        #region アシスタント関連（取り巻き）
        /// <summary>
        /// アシスタント申込リクエスト
        /// </summary>
        /// <param name="request">募集申し込み</param>
        public void SendAssistantApplicationReq(AssistantReqCode request)
        {
            AssistantApplicationReq req = new AssistantApplicationReq(request);
            AddPacket(req);
        }

        /// <summary>
        /// アシスタント募集リクエスト
        /// </summary>
        /// <param name="recruitment">募集</param>
        public void SendAssistantRecruitmentReq(AssistantReqCode recruitment)
        {
            AssistantRecruitmentReq req = new AssistantRecruitmentReq(recruitment);
            AddPacket(req);
        }

        /// <summary>
        /// アシスタント立ち位置交換リクエスト
        /// </summary>
        /// <param name="indexes">立ち位置配列</param>
        public void SendNpcPc(byte[] indexes)
        {
            NpcPcReq req = new NpcPcReq(indexes);
            AddPacket(req);
        }

        #endregion

        #region パートナー(ペット)間でのPvP

        /// <summary>
        /// パートナー(ペット)PvP戦闘リクエスト
        /// </summary>
        /// <param name="targetId">対戦相手のキャラID</param>
        public void SendTryPvPBattle(int targetId)
        {
            TryPvPBattleReq req = new TryPvPBattleReq(targetId);
            AddPacket(req);
        }

        /// <summary>
        /// パートナー(ペット)PvP戦闘応答リクエスト
        /// </summary>
        public void SendApplyPvPBattle(ApplyPvPBattleReason reason)
        {
            ApplyPvPBattleReq req = new ApplyPvPBattleReq(reason);
            AddPacket(req);
        }

        #endregion

        #region 釣り

        /// <summary>
        /// 釣りリストリクエスト
        /// </summary>
        public void SendFishList()
        {
            FishingListReq req = new FishingListReq();
            AddPacket(req);
        }

        /// <summary>
        /// 釣りリクエスト
        /// </summary>
        /// <param name="fishingBaitUID">使用するエサの UID</param>
        public void SendTryFishing(long fishingBaitUID, int catchId, int fishSize)
        {
            // The bait uid, catch id and fish size are forwarded in parameter order.
            TryFishingReq req = new TryFishingReq(fishingBaitUID, catchId, fishSize);
            AddPacket(req);
        }
        #endregion

        #region 採掘
        /// <summary>
        /// 採掘リクエスト
        /// </summary>
        /// <param name="miningToolUID">使用するツールの UID</param>
        public void SendTryMining(long miningToolUID, int rewardId)
        {
            // The tool uid and reward id are forwarded in parameter order.
            TryMiningReq req = new TryMiningReq(miningToolUID, rewardId);
            AddPacket(req);
        }
        #endregion


        #region アイテム倉庫
        /// <summary>
        /// アイテム倉庫拡張リクエスト
        /// </summary>
        public void SendItemStorageExtendReq(string _authToken)
        {
            ItemStorageExtendReq req = new ItemStorageExtendReq(_authToken);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム倉庫絞込検索リクエスト
        /// </summary>
        /// <param name="_startIndex">検索開始インデックス</param>
        /// <param name="_endIndex">検索終了インデックス</param>
        /// <param name="_sortType">並び変え種類</param>
        /// <param name="_filterAlchemyMaterial">絞込　錬金素材</param>
        /// <param name="_filterWeapon">絞込　武器</param>
        /// <param name="_filterProtectors">絞込　防具</param>
        /// <param name="_filterOthers">絞込　その他</param>
        public void SendItemStorageListPageReq(int _startIndex, int _endIndex, SortItemStorageParameter _sortType, int _filterAlchemyMaterial, int _filterWeapon, int _filterProtectors, int _filterOthers)
        {
            // Seven values are forwarded in parameter order: the index range, the sort type and
            // four filter ints.
            ItemStorageListPageReq req = new ItemStorageListPageReq(_startIndex, _endIndex, _sortType, _filterAlchemyMaterial, _filterWeapon, _filterProtectors, _filterOthers);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム倉庫移動リクエスト
        /// </summary>
        /// <param name="_sendItem">  移動させるアイテムパラメータ配列(null可能)</param>
        /// <param name="_receiveItem">受け取るアイテムパラメータ配列(null可能)</param>
        public void SendItemStorageMoveReq(ItemUniqueIdWithStackParameter[] _sendItem, ItemUniqueIdWithStackParameter[] _receiveItem)
        {
            // Both arrays are passed straight to the constructor; this method does not inspect or
            // replace them.
            ItemStorageMoveReq req = new ItemStorageMoveReq(_sendItem, _receiveItem);
            AddPacket(req);
        }

        /// <summary>
        /// アイテム倉庫所持数リクエスト
        /// </summary>
        public void SendItemStorageNumReq()
        {
            ItemStorageNumReq req = new ItemStorageNumReq();
            AddPacket(req);
        }
        #endregion

        #region 絆【チーム】
        /// <summary>
        /// 【絆】　申請応答リクエスト
        /// </summary>
        /// <param name="bondId">  絆ID</param>
        /// <param name="characterId">申請者のキャラクターID</param>
        /// <param name="isApproval">承認可否</param>
        public void SendBondApplicationApproval(int bondId, int characterId, bool isApproval)
        {
            // The bond id, applicant id and approval flag are forwarded in parameter order.
            BondApplicationApprovalReq req = new BondApplicationApprovalReq(bondId, characterId, isApproval);
            AddPacket(req);
        }

        /// <summary>
        /// 【絆】　申請状況確認リクエスト
        /// 加入申請中の一覧を取得する
        /// </summary>
        /// <param name="bondId">  絆ID</param>
        public void SendBondApplicationReference(int bondId)
        {
            BondApplicationReferenceReq req = new BondApplicationReferenceReq(bondId);
            AddPacket(req);
        }

        /// <summary>
        /// 【絆】　申請申し込みリクエスト
        /// </summary>
        /// <param name="bondId">絆ID</param>
        /// <param name="message">メッセージ</param>
        public void SendBondApplication(int bondId, string message)
        {
            BondApplicationReq req = new BondApplicationReq(bondId, message);
            AddPacket(req);
        }

        /// <summary>
        /// 【絆】　募集パラメータ参照リクエスト
        /// </summary>
        public void SendBondRecruitmentReference()
        {
            BondRecruitmentReferenceReq req = new BondRecruitmentReferenceReq();
            AddPacket(req);
        }

        /// <summary>
        /// 【絆】　募集設定リクエスト
        /// </summary>
        /// <param name="bondId">絆ID</param>
        /// <param name="reqType">設定する募集状況</param>
        /// <param name="message">メッセージ（募集状況が「募集中」の場合）</param>
        public void SendBondRecruitment(int bondId, BondRecruitmentType reqType, string message)
        {
            // The message is sent whatever reqType is, because this method does not clear it for
            // other recruitment states.
            BondRecruitmentReq req = new BondRecruitmentReq(bondId, reqType, message);
            AddPacket(req);
        }
        #endregion

        #region 住宅関連
        /// <summary>
        /// キャラクター住宅情報リクエスト
        /// </summary>
        public void SendHousingRoomsDataReq()
        {
            HousingRoomsDataReq req = new HousingRoomsDataReq();
            AddPacket(req);
        }

        /// <summary>
        /// 住宅新規作成リクエスト
        /// </summary>
        /// <param name="editRoom">部屋編集データ</param>
        public void SendHousingCreateRoom(HousingEditRoomParameter editRoom)
        {
            // Delegates with divPacketNum 0, so callers without a count still go through the
            // version check in the other overload.
            SendHousingCreateRoom(editRoom, 0);
        }

        /// <summary>
        /// 住宅新規作成リクエスト
        /// </summary>
        /// <param name="editRoom">部屋編集データ</param>
        /// <param name="divPacketNum">分割パケット数  定義できない場合は0を入れてください</param>
        public void SendHousingCreateRoom(HousingEditRoomParameter editRoom, int divPacketNum)
        {
            //バージョンによってコマンド分け
            if (GlobalData.gameConfigData.IsNetworkVersionLater(33))
            {
                // This branch reads the global game config rather than a parameter. When its
                // version 33 check passes, the request also carries the split packet count.
                HousingCreateRoomWithFixEditReq req = new HousingCreateRoomWithFixEditReq();
                req.CreateRoom = editRoom;
                // The count is narrowed to a byte, so values above 255 wrap; 300 would be sent as
                // 44.
                req.FixEditPacketNum = (byte)divPacketNum;
                AddPacket(req);
            }
            else
            {
                // When the check fails, the plain request is sent and divPacketNum is ignored.
                HousingCreateRoomReq req = new HousingCreateRoomReq();
                req.CreateRoom = editRoom;
                AddPacket(req);
            }
        }

        /// <summary>
        /// 住宅削除リクエスト
        /// </summary>
        /// <param name="roomId">編集中住宅UID</param>
        public void SendHousingDeleteRoom(int roomId)
        {
            HousingDeleteRoomReq req = new HousingDeleteRoomReq();
            req.RoomId = roomId;
            AddPacket(req);
        }

        /// <summary>
        /// 2部屋同時入れ替えリクエスト
        /// </summary>
        /// <param name="floor1">入れ替えに使う階数1</param>
        /// <param name="number1">入れ替えに使う通し番号1</param>
        /// <param name="floor2">入れ替えに使う階数2</param>
        /// <param name="number2">入れ替えに使う通し番号2</param>
        public void SendHousingReplaceRoom(int floor1, int number1, int floor2, int number2)
        {
            HousingReplaceRoomReq req = new HousingReplaceRoomReq();
            // All four values are narrowed to bytes, so a floor or number outside 0 to 255 wraps;
            // for example, -1 becomes 255.
            req.Floor1 = (byte)floor1;
            req.Number1 = (byte)number1;
            req.Floor2 = (byte)floor2;
            req.Number2 = (byte)number2;
            AddPacket(req);
        }

        /// <summary>
        /// 部屋の細かい編集リクエスト
        /// </summary>
        /// <param name="removeList">削除オブジェクトリスト</param>
        /// <param name="editList">編集オブジェクトリスト</param>
        public void SendHousingFixEditRoom(int[] removeList, HousingEditObjectParameter[] editList, int score)
        {
            HousingFixEditRoomReq req = new HousingFixEditRoomReq();
            // removeList, editList and score go into three separate properties, and this method
            // makes no copy of either array.
            req.ObjPosNumbers = removeList;
            req.SetEditDatas = editList;
            req.TotalHousingPoint = score;
            AddPacket(req);
        }

        /// <summary>
        /// 住宅入場リクエスト
        /// </summary>
        /// <param name="characterId">キャラクターID</param>
        /// <param name="roomId">住宅ID</param>
        /// <param name="portalId">遷移先ポータルID</param>
        public void SendTryEnterHouseRoom(int characterId, int roomId, int portalId)
        {
            // The character, room and portal ids are set through properties.
            TryEnterHouseRoomReq req = new TryEnterHouseRoomReq();
            req.CharacterId = characterId;
            req.RoomId = roomId;
            req.PortalId = portalId;
            AddPacket(req);
        }

        /// <summary>
        /// 住宅ルームにエンター申請
        /// </summary>
        public void SendEnterRoom()
        {
            EnterRoomReq req = new EnterRoomReq();
            AddPacket(req);
        }

        /// <summary>
        /// ルーム検索リクエスト
        /// </summary>
        /// <param name="category">要求カテゴリー</param>
        /// <param name="requestNum">要求取得数</param>
        public void SendSearchRoomList(SearchRoomListCategory category, int requestNum)
        {
            SearchRoomListReq req = new SearchRoomListReq();
            req.Category = category;
            // The requested count is narrowed to a byte, so 256 would be sent as 0.
            req.RequestNum = (byte)requestNum;
            AddPacket(req);
        }

        /// <summary>
        /// 家具アイテムリスト取得
        /// </summary>
        public void SendHousingItemListReq()
        {
            HousingItemListReq req = new HousingItemListReq();
            AddPacket(req);
        }

        /// <summary>
        /// 背景アンロック
        /// </summary>
        public void SendHousingFlagUnLock(int unlockId)
        {
            HousingFlagUnLockReq req = new HousingFlagUnLockReq();
            req.UnLockMstId = unlockId;
            AddPacket(req);
        }
        #endregion

        /// <summary>
        /// 所持アイテム情報ページ受取リクエスト
        /// </summary>
        /// <param name="startIndex"> 取得開始インデックス 0～</param>
        /// <param name="endIndex">取得終了インデックス</param>
        public void SendItemPresentBoxPage(int startIndex, int endIndex, SortItemPresentBoxParameter sortCategory, int filterAlchemyMaterial, int filterWeapon, int filterProtectors, int filterOthers)
        {
            // Forwarded in parameter order, with the same shape as SendItemStorageListPageReq but
            // its own sort parameter type.
            ItemPresentBoxPageReq req = new ItemPresentBoxPageReq(startIndex, endIndex, sortCategory, filterAlchemyMaterial, filterWeapon, filterProtectors, filterOthers);
            AddPacket(req);
        }

        /// <summary>
        /// レイド件数リクエスト
        /// </summary>
        public void SendRaidListCount()
        {
            RaidListCountReq req = new RaidListCountReq();
            AddPacket(req);
        }
        /// <summary>
        /// レイドランキングリクエスト
        /// </summary>
        /// <param name="startIndex">開始ランキング </param>
        /// <param name="reqCount">要求件数</param>
        /// <param name="reqFilter">絞込条件</param>
        /// <param name="reqSort">並び替え条件</param>
        public void SendRaidRanking(int startIndex, int reqCount, int reqFilter, int reqSort)
        {
            // The start, count, filter and sort values are all plain ints, forwarded in order.
            RaidRankingReq req = new RaidRankingReq(startIndex, reqCount, reqFilter, reqSort);
            AddPacket(req);
        }

        /// <summary>
        /// レイド報酬リクエスト
        /// </summary>
        public void SendRaidReward(long raidId)
        {
            RaidRewardReq req = new RaidRewardReq(raidId);
            AddPacket(req);
        }

        /// <summary>
        /// NPCショップチャージリクエスト
        /// </summary>
        /// <param name="shopId">ショップID </param>
        public void SendNpcShopCharge(int shopId)
        {
            NpcShopChargeReq req = new NpcShopChargeReq(shopId);
            AddPacket(req);
        }

        /// <summary>
        /// 宝石ソケット解放リクエスト
        /// </summary>
        /// <param name="equipUID">ソケットを解放する装備UID </param>
        /// <param name="toolUID">ソケット解放に用いるツールUID </param>
        /// <param name="targetSlotNum">対象の箇所番号 </param>
        public void SendOpenJewelAttachment(long equipUID, long toolUID, int targetSlotNum)
        {
            // The equipment uid, tool uid and slot number are forwarded in parameter order.
            OpenJewelAttachmentReq req = new OpenJewelAttachmentReq(equipUID, toolUID, targetSlotNum);
            AddPacket(req);
        }

        /// <summary>
        /// 宝石セットリクエスト
        /// </summary>
        /// <param name="equipUID">宝石をセットする装備UID </param>
        /// <param name="jewelUID">セットする宝石UID </param>
        /// <param name="targetSlotNum">宝石をセットする、対象の箇所番号 </param>
        public void SendSetJewel(long equipUID, long jewelUID, int targetSlotNum)
        {
            // The jewel uid takes the second position that the tool uid holds in
            // SendOpenJewelAttachment.
            SetJewelReq req = new SetJewelReq(equipUID, jewelUID, targetSlotNum);
            AddPacket(req);
        }

        /// <summary>
        /// 宝石精錬リクエスト
        /// </summary>
        /// <param name="baseJewelUID">精錬する宝石UID </param>
        /// <param name="materialUID">素材UID </param>
        public void SendRefiningJewel(long baseJewelUID, long materialUID)
        {
            RefiningJewelReq req = new RefiningJewelReq(baseJewelUID, materialUID);
            AddPacket(req);
        }
        /// <summary> 宝石合成成功率参照リクエスト </summary>
        public void SendRefiningJewelSuccessRate()
        {
            RefiningJewelSuccessRateReq req = new RefiningJewelSuccessRateReq();
            AddPacket(req);
        }

        /// <summary>
        ///  今ならアイテムプレゼントの受取り
        /// </summary>
        public void SendGetSurpriseItemPresent()
        {
            GetSurpriseItemPresentReq req = new GetSurpriseItemPresentReq();
            AddPacket(req);
        }

        /// <summary>
        /// ボックスガチャの景品を入手リクエスト
        /// </summary>
        public void SendBoxGachaItemGet(int boxGachaId, int orderCount)
        {
            BoxGachaItemGetReq req;
            // The box id and order count are forwarded in parameter order.
            req = new BoxGachaItemGetReq(boxGachaId, orderCount);
            AddPacket(req);
        }

        /// <summary>
        /// ボックスガチャのリトライ
        /// </summary>
        public void SendBoxGachaReset(int boxGachaId)
        {
            BoxGachaResetReq req = new BoxGachaResetReq(boxGachaId);
            AddPacket(req);
        }

        /// <summary>
        /// ボックスガチャの獲得済みアイテムリストリクエスト
        /// </summary>
        public void SendBoxGachaItemList(int boxGachaId)
        {
            BoxGachaItemListReq req = new BoxGachaItemListReq(boxGachaId);
            AddPacket(req);
        }

        #region パーティ
        /// <summary>
        /// パーティ一覧要求リクエスト
        /// </summary>
        public void SendPartyList()
        {
            PartyListReq req = new PartyListReq();
            AddPacket(req);
        }

        /// <summary>
        /// パーティ抜けるリクエスト
        /// </summary>
        /// <param name="characterId">キャラクターID</param>
        public void SendPartyLeave(int characterId)
        {
            PartyLeaveReq req = new PartyLeaveReq(characterId);
            AddPacket(req);
        }

        /// <summary>
        /// パーティ勧誘リクエスト
        /// </summary>
        /// <param name="targetId">勧誘相手のキャラクターID</param>
        public void SendPartyInvite(int targetId)
        {
            PartyInviteReq req = new PartyInviteReq(targetId);
            AddPacket(req);
        }

        /// <summary>
        /// パーティ参加リクエスト
        /// </summary>
        /// <param name="result">参加可否</param>
        /// <param name="partyId">パーティID</param>
        public void SendPartyJoin(bool result, int partyId)
        {
            // result comes before partyId in the constructor, as it does in the parameters.
            PartyJoinReq req = new PartyJoinReq(result, partyId);
            AddPacket(req);
        }

        /// <summary>
        /// パーティチャット
        /// </summary>
        /// <param name="type">チャット種別</param>
        /// <param name="targetId">対象ID</param>
        /// <param name="message">発言内容</param>
        public void SendChatAddParty(ChatType type, int targetId, string message)
        {
            // The type, target, message order here differs from SendChat, whose packet takes the
            // message first.
            ChatAddPartyReq req = new ChatAddPartyReq(type, targetId, message);
            AddPacket(req);
        }

        #endregion

        /// <summary>
        /// アイテムプロパティ設定
        /// </summary>
        /// <param name="items">設定データ</param>
        public void SendItemProperty(ItemUniqueIdWithPropertyParameter[] items)
        {
            ItemPropertyReq req = new ItemPropertyReq(items);
            AddPacket(req);
        }

        #region 自動絆加入
        /// <summary>
        /// 自動　絆加入申請
        /// </summary>
        public void SendAutoBondApplication()
        {
            AutoBondApplicationReq req = new AutoBondApplicationReq();
            AddPacket(req);
        }

        /// <summary>
        /// 主催者用 モード変更
        /// </summary>
        public void SendAutoBondModeChange(int bondId, AutoBondModeChangeType changeType)
        {
            AutoBondModeChangeReq req = new AutoBondModeChangeReq(bondId, changeType);
            AddPacket(req);
        }
        #endregion

        #region  団員貢献

        /// <summary>
        /// 絆の貢献度（アイテム）
        /// </summary>
        /// <param name="targetItem">貢献させるアイテム</param>
        public void SendBondDonationPoint(ItemUniqueIdWithStackParameter[] targetItem)
        {
            BondDonationPointReq req = new BondDonationPointReq(targetItem);
            AddPacket(req);
        }

        /// <summary>
        /// 絆ボーナスを取得する
        /// </summary>
        public void SendBondBuffList()
        {
            BondBuffListReq req = new BondBuffListReq();
            AddPacket(req);
        }

        #endregion
        #region 即日チェック
        /// <summary>
        /// 即日チェック
        /// </summary>
        public void SendCheckUserCource()
        {
            CheckUserCourceReq req = new CheckUserCourceReq();
            AddPacket(req);
        }
        #endregion

        #region アルストくじ

        /// <summary>
        /// くじ番号リスト取得リクエスト
        /// </summary>
        public void SendGetLotteryNumberList(int alstLotteryId)
        {
            // Both lottery requests share AlstLotteryReq and differ only in the operation code.
            var req = new AlstLotteryReq(
                AlstLotteryOperationCode.GetLotteryNumberList,
                alstLotteryId);

            AddPacket(req);
        }

        /// <summary>
        /// くじ引きリクエスト
        /// </summary>
        public void SendPlayLottery(int alstLotteryId)
        {
            var req = new AlstLotteryReq(
                AlstLotteryOperationCode.PlayLottery,
                alstLotteryId);

            AddPacket(req);
        }

        #endregion

        #region 装備の覚醒

        /// <summary>
        /// 覚醒リクエスト
        /// </summary>
        public void SendEquipAwaken(
            long targetItemUniqueId,
            int awakenId,
            ItemUniqueIdWithStackParameter[] costItems
        )
        {
            // The target uid, awaken id and cost item array are forwarded in parameter order.
            var req = new EquipAwakenReq(
                targetItemUniqueId,
                awakenId,
                costItems);

            AddPacket(req);
        }

        #endregion

        #region 装備テンプレート

        /// <summary>
        /// テンプレート一覧リクエスト
        /// </summary>
        public void SendEquipTemplateList()
        {
            // All template requests share EquipTemplateReq. The operation code picks the action,
            // and each method sets only the fields that action uses; the list request sets none.
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.GetTemplateSummaryList);

            AddPacket(req);
        }

        /// <summary>
        /// テンプレート取得リクエスト
        /// </summary>
        public void SendEquipTemplate(int position, EquipTemplateSaveSource saveSource)
        {
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.GetTemplate);
            // The position is narrowed to a byte, so 256 would wrap to 0.
            req.TemplatePosition = (byte)position;
            req.SaveFrom = saveSource;

            AddPacket(req);
        }

        /// <summary>
        /// テンプレート保存リクエスト
        /// </summary>
        public void SendSaveEquipTemplate(int position, string name, EquipTemplateSaveSource saveSource)
        {
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.SaveTemplate);
            // Saving sets the position, name and source; the other template methods set subsets of
            // these.
            req.TemplatePosition = (byte)position;
            req.TemplateName = name;
            req.SaveFrom = saveSource;

            AddPacket(req);
        }

        /// <summary>
        /// テンプレート削除リクエスト
        /// </summary>
        public void SendDeleteEquipTemplate(int position)
        {
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.DeleteTemplate);
            // Deleting needs only the position.
            req.TemplatePosition = (byte)position;

            AddPacket(req);
        }

        /// <summary>
        /// テンプレート移動リクエスト
        /// </summary>
        public void SendMoveEquipTemplate(int position, int newPosition)
        {
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.UpdatePosition);
            req.TemplatePosition = (byte)position;
            // Both the old and the new position are narrowed to bytes.
            req.TemplateNewPosition = (byte)newPosition;

            AddPacket(req);
        }

        /// <summary>
        /// テンプレート名変更リクエスト
        /// </summary>
        public void SendRenameEquipTemplate(int position, string name)
        {
            var req = new EquipTemplateReq(
                EquipTemplateOperationCode.UpdateName);
            req.TemplatePosition = (byte)position;
            // Renaming sends the position and name but no save source.
            req.TemplateName = name;

            AddPacket(req);
        }

        #endregion

        /// <summary>
        /// ドレッサー専用：アイテムをボックス外へ移動する。
        /// </summary>
        public void SendItemDresserMoveReq(long[] itemUniqueIds)
        {
            // The id array goes straight into the constructor inside the AddPacket call.
            AddPacket(new ItemDresserMoveReq(itemUniqueIds));
        }

        /// <summary>
        /// Queues a DresserDividedTransReq built from characterId and equipIndex, in that order.
        /// </summary>
        public void SendDresserDividedTransReq(int characterId, int equipIndex)
        {
            AddPacket(new DresserDividedTransReq(characterId, equipIndex));
        }

        #region グループファインダー
        /// <summary>
        /// グループファインダーエントリー申請
        /// </summary>
        /// <param name="contentId">コンテンツID</param>
        public void SendGroupFinderEntryApply(int contentId)
        {
            // Every group finder method builds GroupFinderReq with a different operation code and
            // puts the content id in MstGroupFinderId.
            var req = new GroupFinderReq(GroupFinderOperationCode.EntryGroupFinder);
            req.MstGroupFinderId = contentId;
            AddPacket(req);
        }

        /// <summary>
        /// グループファインダーエントリー解除
        /// </summary>
        /// <param name="contentId">コンテンツID</param>
        public void SendGroupFinderEntryCancel(int contentId)
        {
            var req = new GroupFinderReq(GroupFinderOperationCode.EntryCancel);
            req.MstGroupFinderId = contentId;
            AddPacket(req);
        }

        /// <summary>
        /// グループ成立申請
        /// </summary>
        /// <param name="contentId">コンテンツID</param>
        public void SendGroupFinderFixEntry(int contentId)
        {
            var req = new GroupFinderReq(GroupFinderOperationCode.FixGroup);
            req.MstGroupFinderId = contentId;
            AddPacket(req);
        }

        /// <summary>
        /// グループ成立キャンセル
        /// </summary>
        /// <param name="contentId">コンテンツID</param>
        public void SendGroupFinderFixCancel(int contentId)
        {
            var req = new GroupFinderReq(GroupFinderOperationCode.FixGroupCancel);
            req.MstGroupFinderId = contentId;
            AddPacket(req);
        }

        /// <summary>
        /// コンテンツ離脱
        /// </summary>
        /// <param name="contentId">コンテンツID</param>
        public void SendGroupFinderContentExit(int contentId)
        {
            // Leaving content uses the ReplaceTemporarySavePosition operation code.
            var req = new GroupFinderReq(GroupFinderOperationCode.ReplaceTemporarySavePosition);
            req.MstGroupFinderId = contentId;
            AddPacket(req);
        }
        #endregion

        #region 殿堂対抗戦
        // 殿堂対抗戦　状態取得
        public void SendGroupBattleStateReq()
        {
            // The state request uses the GroupBattlePoint operation code.
            var req = new GroupBattleReq(GroupBattleOperationCode.GroupBattlePoint);
            AddPacket(req);
        }

        // 殿堂対抗戦　ランキング
        public void SendGroupBattleRankingReq()
        {
            var req = new GroupBattleReq(GroupBattleOperationCode.GetRanking);
            AddPacket(req);
        }

        // 殿堂対抗戦　進入開始手続き
        public void SendGroupBattleEnterBattleMapReq()
        {
            var req = new GroupBattleReq(GroupBattleOperationCode.JumpGroupBattleMap);
            AddPacket(req);
        }
        #endregion

        #region カジノ（ブラックジャック）

        // ブラックジャック 入場
        public void SendCasinoBlackjackEnterReq()
        {
            // Each blackjack method builds CasinoBlackjackReq with one operation code. Only Play,
            // Hit and Stand set an extra field.
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Enter);
            AddPacket(req);
        }

        // ブラックジャック プレイ決定
        public void SendCasinoBlackjackPlayReq(int costMedal)
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Play);
            // The medal cost is set only on Play.
            req.CostMedal = costMedal;
            AddPacket(req);
        }

        // ブラックジャック ヒット
        public void SendCasinoBlackjackHitReq(CasinoBlackjackActionType ActionType)
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Hit);
            // Hit and Stand both carry the caller's action type alongside their own operation
            // code.
            req.ActionType = ActionType;
            AddPacket(req);
        }

        // ブラックジャック スタンド
        public void SendCasinoBlackjackStandReq(CasinoBlackjackActionType ActionType)
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Stand);
            req.ActionType = ActionType;
            AddPacket(req);
        }

        // ブラックジャック プレイ判定
        public void SendCasinoBlackjackPlayJudgmentReq()
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.PlayJudgment);
            AddPacket(req);
        }

        // ブラックジャック もう一回
        public void SendCasinoBlackjackAgainReq()
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Again);
            AddPacket(req);
        }

        // ブラックジャック 掛け金変更
        public void SendCasinoBlackjackChageBetReq()
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.ChangeBet);
            AddPacket(req);
        }

        // ブラックジャック 退場
        public void SendCasinoBlackjackExitReq()
        {
            CasinoBlackjackReq req = new CasinoBlackjackReq(CasinoBlackjackOperationCode.Exit);
            AddPacket(req);
        }


        #endregion

        #region カジノ（ルーレット）

        // ルーレット 入場申請
        public void SendCasinoRouletteEnterReq()
        {
            // Entering sets no room id, while every other roulette request sets RoomId.
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.Enter);
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット 掛け指定
        /// </summary>
        /// <param name="betPoint">掛けポイントパラメータ</param>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteBetReq(CasinoRouletteBetPointParameter betPoint, int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.Bet);
            // Bet is the only roulette request that also carries a bet point parameter.
            req.betPoint = betPoint;
            req.RoomId = roomID;
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット　掛け消去
        /// </summary>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteBetErasureReq(int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.BetErasure);
            req.RoomId = roomID;
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット　スタート
        /// </summary>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteRouletteStartReq(int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.RouletteStart);
            req.RoomId = roomID;
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット　報酬
        /// </summary>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteRewardReq(int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.Reward);
            req.RoomId = roomID;
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット　もう一回
        /// </summary>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteRetryReq(int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.Retry);
            req.RoomId = roomID;
            AddPacket(req);
        }

        /// <summary>
        /// ルーレット　退室
        /// </summary>
        /// <param name="roomID">ルーム番号</param>
        public void SendCasinoRouletteExitReq(int roomID)
        {
            CasinoRouletteReq req = new CasinoRouletteReq(CasinoRouletteOperationCode.Exit);
            req.RoomId = roomID;
            AddPacket(req);
        }


        #endregion

        #region カジノ（ナンバーズ）

        // ナンバーズ 買い目リスト取得
        public void SendCasinoNumbersGetBuyNumberList(int numbersId)
        {
            // NumbersId is the only field set for the two list requests.
            CasinoNumbersReq req = new CasinoNumbersReq(CasinoNumbersOperationCode.GetBuyNumberList);
            req.NumbersId = numbersId;
            AddPacket(req);
        }

        // ナンバーズ 交換リスト取得
        public void SendCasinoNumbersGetExchangeNumberList(int numbersId)
        {
            CasinoNumbersReq req = new CasinoNumbersReq(CasinoNumbersOperationCode.GetExchangeNumberList);
            req.NumbersId = numbersId;
            AddPacket(req);
        }

        // ナンバーズ 買い目購入
        public void SendCasinoNumbersBuyNumber(int numbersId, byte[] number, int heldTime)
        {
            CasinoNumbersReq req = new CasinoNumbersReq(CasinoNumbersOperationCode.BuyNumber);
            req.NumbersId = numbersId;
            req.HeldTimes = heldTime;

            // A new array of the same length is filled element by element, so this request gets
            // its own array rather than the caller's. A null number throws at number.Length.
            req.SelectedNumber = new byte[number.Length];
            for (int i = 0; i < number.Length; i++)
            {
                req.SelectedNumber[i] = number[i];
            }
            AddPacket(req);

        }

        // ナンバーズ 景品と交換
        public void SendCasinoNumbersGetReward(int numbersId, byte[] numbers, int heldTime)
        {
            CasinoNumbersReq req = new CasinoNumbersReq(CasinoNumbersOperationCode.GetReward);
            req.NumbersId = numbersId;
            req.HeldTimes = heldTime;

            // The same element-by-element copy as in SendCasinoNumbersBuyNumber, here for the
            // numbers being exchanged.
            req.SelectedNumber = new byte[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
            {
                req.SelectedNumber[i] = numbers[i];
            }
            AddPacket(req);
        }
        #endregion


        #region カジノ（カードバトル）
        // カードバトル対戦相手招待リクエスト
        public void SendAlstCardBattleInviteReq(int characterID, AlstCardBattleRule gameRule, bool isNpc)
        {
            // Every card battle request attaches a fresh AlstCardBattleInviteParameter, including
            // those that set none of its fields.
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.SendBattleInvite);
            req.InviteParam = new AlstCardBattleInviteParameter();
            req.InviteParam.targetCharacterId = characterID;
            req.InviteParam.gameRule = gameRule;
            req.InviteParam.isNpc = isNpc;
            AddPacket(req);
        }

        // カードバトル招待返答リクエスト
        public void SendAlstCardBattleInviteResultReq(int characterID, bool isAccept)
        {
            // The caller's isAccept is stored in InviteParam.isAccept together with the target id.
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.BattleInviteResult);
            req.InviteParam = new AlstCardBattleInviteParameter();
            req.InviteParam.targetCharacterId = characterID;
            req.InviteParam.isAccept = isAccept;
            AddPacket(req);
        }

        // カードバトル手持ち取得リクエスト
        public void SendAlstCardBattleReceiveCardListReq()
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.ReceiveCardList);
            req.InviteParam = new AlstCardBattleInviteParameter();
            AddPacket(req);
        }

        // カードバトルデッキ取得リクエスト
        public void SendAlstCardBattleReceiveCardDeckReq()
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.ReceiveCardDeck);
            req.InviteParam = new AlstCardBattleInviteParameter();
            AddPacket(req);
        }

        // カードバトルデッキ決定リクエスト
        public void SendAlstCardBattleDeckSelectionReq(int deckIndex)
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.DeckSelection);
            req.InviteParam = new AlstCardBattleInviteParameter();
            // The deck index is narrowed to a byte, so 256 would wrap to 0.
            req.CardDeckNumber = (byte)deckIndex;
            AddPacket(req);
        }

        // カードバトルカード決定リクエスト
        public void SendAlstCardBattleCardSelectionReq(int cardID)
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.CardSelection);
            req.InviteParam = new AlstCardBattleInviteParameter();
            // The single selected card is wrapped in a one-element array.
            req.CardId = new int[1];
            req.CardId[0] = cardID;
            AddPacket(req);
        }

        // カードバトル勝敗判定リクエスト
        public void SendAlstCardBattleBattleJudgeReq()
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.BattleJudg);
            req.InviteParam = new AlstCardBattleInviteParameter();
            AddPacket(req);
        }

        // カードバトル報酬リクエスト
        public void SendAlstCardBattleRewardReq()
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.Reward);
            req.InviteParam = new AlstCardBattleInviteParameter();
            AddPacket(req);
        }

        // カードバトルリトライリクエスト
        public void SendAlstCardBattleRetryReq(bool isRetry)
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.Retry);
            req.InviteParam = new AlstCardBattleInviteParameter();
            // Retry reuses the isAccept field of the invite parameter to carry isRetry.
            req.InviteParam.isAccept = isRetry;
            AddPacket(req);
        }

        // カードバトル退室リクエスト
        public void SendAlstCardBattleExit()
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.Exit);
            req.InviteParam = new AlstCardBattleInviteParameter();
            AddPacket(req);
        }

        // カードバトルデッキ更新リクエスト
        public void SendAlstCardBattleUpdateCardDeckReq(int[] cardIds, int deckIndex)
        {
            AlstCardBattleReq req = new AlstCardBattleReq(AlstCardBattleOperationCode.UpdateCardDeck);
            req.InviteParam = new AlstCardBattleInviteParameter();
            req.CardDeckNumber = (byte)deckIndex;
            // Here the caller's array is assigned as given, unlike the single-card request, which
            // builds its own array.
            req.CardId = cardIds;
            AddPacket(req);
        }
        #endregion

        #region キャラライド
        /// <summary>
        /// ライドキャラクターをアクティブにするリクエスト
        /// </summary>
        public void SendCharacterRideActive(int rideMasterId)
        {
            // Each ride request uses CharacterRideReq with an operation code and sets only those
            // of RideCharacter, RideCharacterLookId or ItemUniqueId that the operation needs.
            var req = new CharacterRideReq(CharacterRideOperationCode.SetActive);
            req.RideCharacter = rideMasterId;
            AddPacket(req);
        }

        /// <summary>
        /// ライドキャラクターに騎乗するリクエスト
        /// </summary>
        public void SendCharacterRideStart(int rideMasterId)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.StartRiding);
            req.RideCharacter = rideMasterId;
            AddPacket(req);
        }

        /// <summary>
        /// ライドキャラ一覧取得リクエスト
        /// </summary>
        public void SendCharacterRideListReq()
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.GetCharacterList);
            AddPacket(req);
        }

        /// <summary>
        /// キャラクターライド開放リクエスト
        /// </summary>
        public void SendCharacterRideOpen(int rideMasterId, long itemUniqueId)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.OpenRideCharacter);
            req.RideCharacter = rideMasterId;
            // The single item uid is wrapped in a one-element array, whereas the limit break
            // passes the caller's array.
            req.ItemUniqueId = new long[] { itemUniqueId };
            AddPacket(req);
        }

        /// <summary>
        /// キャラクターの限界突破
        /// </summary>
        public void SendCharacterRideLimitBreak(int rideMasterId, long[] itemUniqueIds)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.LimitBreak);
            req.RideCharacter = rideMasterId;
            req.ItemUniqueId = itemUniqueIds;
            AddPacket(req);
        }

        /// <summary>
        /// ルックの開放リクエスト
        /// </summary>
        public void SendCharacterRideLookOpen(int rideMasterId, int avatarLookId, long itemUniqueId)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.OpenLookRideCharacter);
            req.RideCharacter = rideMasterId;
            req.RideCharacterLookId = avatarLookId;
            req.ItemUniqueId = new long[] { itemUniqueId };
            AddPacket(req);
        }

        /// <summary>
        /// ルックの変更リクエスト
        /// </summary>
        public void SendCharacterRideLookChange(int rideMasterId, int avatarLookId)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.SetLookRideCharacter);
            req.RideCharacter = rideMasterId;
            req.RideCharacterLookId = avatarLookId;
            AddPacket(req);
        }

        /// <summary>
        /// 背中の採取対応インベントリ
        /// </summary>
        public void SendCharacterRideGetHarvestReq()
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.GetHarvestItem);
            // With no item given, an empty array is set rather than leaving ItemUniqueId
            // unassigned.
            req.ItemUniqueId = new long[0];
            AddPacket(req);
        }

        /// <summary>
        /// 背中の採取対応インベントリ
        /// </summary>
        public void SendCharacterRideGetHarvestReq(long itemUniqueId)
        {
            var req = new CharacterRideReq(CharacterRideOperationCode.GetHarvestItem);
            // This overload sends one item uid in a one-element array.
            req.ItemUniqueId = new long[] { itemUniqueId };
            AddPacket(req);
        }
        #endregion
        #region 相手がブロック絡みの時の通信

        /// <summary>
        /// ブロックリクエスト
        /// </summary>
        /// <param name="characterID">対象のキャラクターID</param>
        public void SendBlock(int characterID)
        {
            CommunityContactBlockReq req = new CommunityContactBlockReq(CommunityContactBlockOperationCode.Block);
            // Block and unblock each target one character through a one-element array.
            req.TargetCharacterIds = new int[1];
            req.TargetCharacterIds[0] = characterID;
            AddPacket(req);
        }


        /// <summary>
        /// ブロック解除リクエスト
        /// </summary>
        /// <param name="characterID">対象のキャラクターID</param>
        public void SendBlockCancel(int characterID)
        {
            CommunityContactBlockReq req = new CommunityContactBlockReq(CommunityContactBlockOperationCode.BlockCancel);
            req.TargetCharacterIds = new int[1];
            req.TargetCharacterIds[0] = characterID;
            AddPacket(req);
        }

        /// <summary>
        /// 名前の空の部分を各自で送信してもらう
        /// </summary>
        /// <param name="nameEmprtContactList">名前が空の連絡先リスト</param>
        public void SendGetContactList(List<ContactListDataElement> nameEmprtContactList)
        {
            CommunityContactBlockReq req = new CommunityContactBlockReq(CommunityContactBlockOperationCode.GetContactList);
            // One slot per list entry, filled with each entry's PartnerId in list order; an empty
            // list produces an empty array.
            req.TargetCharacterIds = new int[nameEmprtContactList.Count];
            for (int i = 0, j = nameEmprtContactList.Count; i < j; i++)
            {
                req.TargetCharacterIds[i] = nameEmprtContactList[i].PartnerId;
            }
            AddPacket(req);
        }

        #endregion

        /// <summary>
        /// 送信のキューをいれる
        /// </summary>
        /// <param name="packet">追加するパケット</param>
        private void AddPacket(RequestPacketBase packet)
        {
            // This is the only place packets join the queue. Each is appended to the end with no
            // filtering, so duplicates are queued twice and Send delivers them in call order.
            sendCommands.Add(packet);
        }

    }
}
