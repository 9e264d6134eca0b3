using System;

namespace Briletro
{
    /// <summary>
    /// @brief The event code
    ///        イベントコード
    /// </summary>
    public enum EventCode : byte
    {
        /// <summary>
        /// Byte codes; the numbering has gaps, and existing values must not be changed.
        /// </summary>
        GroupBattle = 2,            //!< The group battle
                                    //!< 振ってストーン座標
        PartyList = 3,              //!< Party information list of ones including own
                                    //!< 自分自身も含めたパーティー情報一覧

        PartyLeave = 4,             //!< Leave the party
                                    //!< パーティー離脱
        PartyInvite = 5,            //!< Party invitation
                                    //!< パーティー招待
        PartyJoin = 6,              //!< Participate in the party
                                    //!< パーティー参加

        BoxGachaItemList = 7,       //!< Obtained item list of target Box Gacha
                                    //!< 対象のボックスガチャの取得済みアイテム一覧情報
        BoxGachaReset = 8,          //!< Reset of the target of the Box Gacha
                                    //!< 対象のボックスガチャのリセット

        BoxGachaItemGet = 9,        //!< Get of the items of the target of the Box Gacha
                                    //!< 対象のボックスガチャのアイテムの取得
        Chat = 10,                  //!< chat
                                    //!< チャット

        Announce = 11,              //!< Communications
                                    //!< アナウンス通信

        HousingFavorite = 12,       //!< Get information about whether you like the housing
                                    //!< 住宅情報の好き嫌い情報の取得する

        GroupFinderMatching = 13,   //!< In operation, the success or failure of the matching of a member
                                    //!< 動作中のメンバーのマッチングの成否 

        CharacterRide = 14,         //!< 主人公、仲魔、パートナー（敵含む）がキャラクター同士で騎乗する 

        /// <summary>
        /// Field buff codes: a buff start notice and a list of active buffs.
        /// </summary>
        FieldBuffStart = 15,        //!< フィールドでバフが開始されたときに通知 

        FieldBuffList = 16,         //!< 現在有効なフィールドバフの通知 

        SkillLevelUp = 17,          //!< スキルレベルを上げる 

        SkillLevelUpCheckInAdvance = 18, //!< スキルレベルを上げる際の事前チェック 

        OpenTreasureBoxCheckInAdvance = 19, //!< 宝箱を開ける際の事前チェック 

        PartnerActionsBigData = 20, //!< 相棒密着等高負荷情報

        OpenDropChestCheckInAdvance = 21, //!< ドロップボックスを開ける際の事前チェック 

        RaidRankingReq = 22, //!< レイドランキング情報　リクエスト

        RaidRewardReq = 23, //!< レイドクリア報酬　リクエスト

        RaidListCountReq = 24, //!< レイドランキングリストの件数　リクエスト

        RaidAnnounceEvent = 25, //!< レイドアナウンスイベント

        OpenJewelAttachment = 26, //!< 精密装備解放後リクエスト

        SetJewel = 27, //!< 精密装備装着リクエスト

        RefiningJewel = 28, //!< 精密装備精錬リクエスト

        RefiningJewelSuccessRate = 29, //!< 精密装備精錬成功率リクエスト

        QuestOperation = 30, //!< クエスト操作リクエスト

        SurpriseItemPresent = 31, //!< 敬老の日イベントクエストで渡している特別なアイテムを渡すためのリクエスト

        PossibleJobQuestList = 32, //!< 転職クエスト一覧　リクエスト

        ReferenceStoreBox = 33, //!< ストアBOX参照

        ReceiveStoreBox = 34, //!< ストアBOX受け取り

        BuyStore = 35, //!< ストアを買う

        BuyGacha = 36, //!< ガチャを引く

        ComposeShortening = 37, //!< 合成の時間短縮

        ComposeExtendQuota = 38, //!< クラフト同時実行上限拡張

        BuildUp = 39, //!< 強化

        JobList = 40, //!< 転職可能クエスト

        JobChange = 41, //!< 転職 

        ReferenceThirdCurrencyShop = 42, // 特殊通貨ショップ参照

        BuyThirdCurrencyShop = 43, // 特殊通貨ショップ購入

        CheckUserCource = 44, //!< 無料お試しコースチェック

        ItemPresent = 45, //!< アイテムプレゼント獲得リクエスト

        OpenDropChest = 46, //!< ドロップボックスを開く 

        Trade2 = 47, //!< 取引2 

        OpenTreasureBoxAndGet = 48, //!< 宝箱を開ける、かつアイテム獲得 

        UseItem = 49, //!< アイテム使用 

        InventoryAllGet = 50, //!< インベントリ全取得 

        InventoryUpdate = 51, //!< インベントリ更新 

        Trade = 52, //!< 取引 

        ChannelSelect = 53, //!< ゲームサーバー選択 

        ChannelCreate = 54, //!< ゲームサーバー作成 

        PartnerFavorAbility = 55, //!< 相棒の好感度特性更新 

        ComposeGet = 56, //!< 合成獲得 

        ComposeStartCheckInAdvance = 57, //!< 制作開始事前チェック 

        ComposeGetCheckInAdvance = 58, //!< 制作獲得事前チェック 

        ComposeShorteningCheckInAdvance = 59, //!< 制作短縮事前チェック 

        GachaList = 60, //!< ガチャ一覧 

        GachaExec = 61, //!< ガチャ実行 

        GachaAfterStatus = 62, //!< ガチャの結果 

        EquipLevelLimitBreak = 63, //!< 武器アイテムレベル限界突破 

        PartnerBuildUp = 64, //!< 相棒の強化 

        PartnerLimitBreak = 65, //!< 相棒の限界突破 

        OtherMood = 66, //!< 周囲の空気を読む 

        GroupFinderInfo = 67, //!< グループファインダー情報通知

        PartnerBuildUpValue = 68, //!< 相棒の強化値変動通知

        BagExtend = 69, //!< 鞄所持数拡張 

        InventoryDividedTrans = 70, //!< インベントリ分割転送開始通知

        ItemBagDividedTrans = 71, //!< アイテム所持リスト・所持鞄リスト分割転送開始通知

        PartyInfo = 72, //!< 認証時のパーティ情報

        AutoBondInvite = 73, //!< 絆自動招待機能の招待

        TraveledWorldMapList = 74, //!< 旅した町の一覧

        CollectedStamp = 75, //!< 集めたスタンプ一覧

        AchievementGetReward = 76, //!< 成就報酬獲得

        AchievementMidList = 77, //!< 進行度一覧

        AchievementInfo = 78, //!< 成就情報

        AchievementCompleteList = 79, //!< 成就達成済み一覧

        LevelUp = 80, //!< レベルアップ

        /// <summary>
        /// Value eighty-one is not used.
        /// </summary>
        QuestReward = 82, //!< クエスト取得

        QuestRewardCheckInAdvance = 83, //!< クエスト取得事前チェック

        NpcPc = 84, //!< パートナー再作成

        PartnerBuildReset = 85, //!< 相棒の強化リセット

        BondNoteMessageList = 86, //!< メッセージ問い合わせ一覧
        BondNoteMessageInfo = 87, //!< メッセージ問い合わせ情報

        /// <summary>
        /// Values eighty-eight to ninety-one are not used.
        /// </summary>
        FieldEntrant = 92, //!< フィールド参加参加者の情報通知
        FieldLeaving = 93, //!< フィールド参加者の離脱通知
        AlstLottery = 97, //!< アルスト抽選

        HomePointInfo = 98, //!< 現在の自宅ポイントの一覧

        CommunityContactBlock = 100, //!< コミュニティコンタクト

        EquipAwaken = 101, //!< 素質解放リクエスト

        Action = 102, //!< モーションイベント

        ItemProperty = 104, //!< アイテム個別情報取得

        EquipTemplate = 105, //!< 住人テンプレート管理
        ItemDresserMove = 106, //!< 装備アイテムを所持鞄からドレッサー転送
        DresserDividedTrans = 107, //!< ドレッサー分割転送開始通知
        ItemDresserDividedList = 108, //!< ドレッサーアイテムリスト分割転送開始通知

        CasinoBlackjack = 109, //!<カジノ後発クリア報酬ブラックジャック

        CasinoRoulette = 110, //!<カジノ後発クリア報酬ルーレット

        Move = 111, //!< 移動
        SetHomePoint = 112, //!< 自宅ポイント設定

        AlstCardBattle = 114, //!< 対戦型アルスト

        CasinoNumbers = 115, //!<カジノ後発クリア報酬ナンバーズ

        Respawn = 116, //!< 蘇生

        /// <summary>
        /// A single event carrying several events combined into one byte payload.
        /// </summary>
        BatchOfEventsBytes = 119, //!< 複数イベント結合

        CharacterList = 120, //!< キャラクター一覧

        Ping = 121, //!< 状態通知

        EntrantBattleChanged = 122, //!< 戦闘参加情報変更

        AbleToEnterBattle = 123, //!< バトル参加可能情報

        BattleEntrant = 126, //!< 戦闘の参加者

        BattleLeaving = 127, //!< 戦闘者の離脱

        CreateCharacter = 128, //!< キャラクター作成

        EnterField = 129, //!< フィールド入場

        ExitField = 130, //!< フィールド退場

        ScenarioInput = 132, //!< 社長室テンキー、社長室スキャンダル選択

        Status = 133, //!< 状態

        SoloMode = 134, //!< ソロバトルモード

        Location = 136, //!< 現在地

        PartyMemberChanged = 137, //!< パーティーメンバー変更通知

        StoryProgress = 138, //!< ストーリー進行通知

        AssistantApplication = 140, //!< お手伝い要請
        AssistantMatching = 142, //!< お手伝い要請マッチング
        AssistantTargetBattleFinished = 143, //!< お手伝い対象バトル終了通知

        ApplyPvPBattle = 144, //!< PvPバトル申請
        ApplyPvPBattleInfo = 145, //!< PvPバトル申請情報


        /// <summary>
        /// Value 146 follows the PvP codes directly, and the codes run on in order up to 150.
        /// </summary>
        FishingList = 146, //!< 釣り人図鑑

        ItemStorageListPage = 147, //!< アイテム保管リスト
        ItemStorageMove = 148, //!< アイテム保管
        ItemStorageNum = 149, //!< アイテム単数
        ItemStorageExtend = 150, //!< アイテム保管拡張

        FishingDiaryInfo = 151, //!< 釣り人日記情報

        TryEnterHouseRoom = 152, //!< 入室要求
        HousingCreateRoom = 153, //!< 部屋建て
        HousingDeleteRoom = 154, //!< 部屋破棄
        HousingReplaceRoom = 155, //!< 編集済み部屋とすげ替え
        HousingFixEditRoom = 156, //!< 編集部屋確定依頼

        EnterRoom = 157, //!< 入室

        HousingRoomDividedTrans = 158, //!< ハウジング部屋データ分割転送

        HouseExitForce = 159, //!< 退室強制

        RoomsData = 160, //!< 入室している各部屋との履歴

        SearchRoomList = 161, //!< 部屋検索結果

        HousingItemList = 162, //!< ハウジングアイテム一覧

        HousingFlagUnLock = 163, //!< ハウジングフラグプレイヤー解放

        HousingFlagList = 164, //!< ハウジングフラグ一覧

        NpcShopCharge = 166, //!< NPCショップでチャージ

        BondDonationPoint = 167, //!< 絆寄贈ポイント変更

        BondBuffList = 168, //!< 絆バフ一覧

        BondRecruitment2 = 169, //!< 絆拡張勧誘
        BondRecruitment = 170, //!< 絆勧誘
        BondApplicationReference = 171, //!< 絆加入希望中プレイヤー情報参照
        BondApplicationApproval = 172, //!< 絆加入希望中プレイヤー情報承認
        BondRecruitmentReference = 173, //!< 絆勧誘中絆情報参照
        BondApplication = 174, //!< 絆加入希望
        BondContribution = 175, //!< 絆貢献度
        BondContributionInfo = 176, //!< 絆貢献度情報
        BondExtend = 177, //!< 絆拡張
        BondNotify = 178, //!< 絆プレイヤー情報通知
        BondTalk = 179, //!< 絆チャット
        BondCreate = 180, //!< 絆建て
        BondModifyRole = 181, //!< 絆役割編集
        BondLeave = 182, //!< 絆脱退
        BondMyList = 183, //!< 所属絆一覧
        BondDetail = 184, //!< 絆詳細
        BondChangeActive = 185, //!< 絆活動状態
        BondInvite = 186, //!< 絆招待
        BondConfirm = 187, //!< 絆確認
        BondExpulsion = 188, //!< 絆除籍
        BondGetActive = 189, //!< 絆活動状態取得
        BondInviteResponse = 190, //!< 絆招待返答

        Login = 191, //!< 接続
        Logout = 193, //!< 接続終了

        ReplaceField = 195, //!< フィールド置換

        EnterBattle = 196, //!< バトル入場

        ExitBattle = 198, //!< バトル退場

        HarvestCheckInAdvance = 199, //!< 事前チェック採取

        Harvest = 200, //!< 採取


        BattleSelect = 204, //!< バトル選択

        ActionFinished = 205, //!< アクション終了

        BattleResultEscape = 207, //!< バトル逃走成功

        MatchingStart = 208, //!< マッチング開始

        MatchingChanged = 209, //!< マッチング変更

        MatchingResult = 210, //!< マッチング結果

        ComposeList = 212, //!< 制作一覧

        ComposeStart = 213, //!< 制作開始

        Recipe = 215, //!< レシピ

        CouponAllGet = 216, //!< クーポン全取得

        ComposeCancel = 217, //!< 制作キャンセル

        RecipeList = 218, //!< レシピリスト

        RaidInfomation = 219, //!< レイド情報

        BazarAccess = 220, //!< バザー窓口アクセス

        BazarStates = 221, //!< バザー掲示状態

        BazarTradeInPrice = 222, //!< バザー下取り価格

        BazarPersonalExhibition = 223, //!< バザー個人出品売出

        BazaeSearchItem = 224, //!< バザーアイテム検索

        DealingState = 225, //!< 取引状態

        DealingrRefusal = 226, //!< 取引拒否

        BazarExhibitItem = 227, //!< バザー出品情報

        BazarTradeIn = 228, //!< バザー下取り

        BazarCollectSoldPrice = 229, //!< バザー販売額回収

        BazarExpirationExhibitGetBack = 230, //!< バザー期限切れ出品情報の取り戻し

        BazarExhibitCancel = 231, //!< バザー出品キャンセル

        BazarExhibitBuy = 232, //!< バザー出品購入

        BazarExhibitItemFix = 233, //!< バザー出品情報

        BazarTradeInFix = 234, //!< バザー下取り

        BazarCollectSoldPriceFix = 235, //!< バザー販売額回収

        BazarExpirationExhibitGetBackFix = 236, //!< バザー期限切れ出品情報の取り戻し

        BazarExhibitCancelFix = 237, //!< バザー出品キャンセル

        BazarExhibitBuyFix = 238, //!< バザー出品購入

        FriendCollection = 239, //!< コンタクト候補、及び既存コンタクトコミュニティ一覧の取得

        FriendTalkList = 240, //!< コンタクトトーク一覧

        FriendDifference = 241, //!< コンタクト更新

        FriendRefusal = 242, //!< フレンド拒否

        FriendTalkPushNotice = 243, //!< コンタクトトークプッシュ通知

        LikeNotify = 245, //!< いいね通知処理

        NoticeBoardPost = 246, //!< 掲示板投稿

        NoticeBoardGetLog = 247, //!< 掲示板取得

        DeliveryBox = 248, //!< 配達BOX

        NumberDeliveryBox = 249, //!< 配達BOX件数通知

        MyMood = 250, //!< 空気を読んだ一覧

        PartnerActions = 251, //!< 相棒密着

        ResurrectionChoices = 252, //!< 蘇生選択リクエスト

        ResurrectionChoicesReply = 253, //!< 蘇生選択通知

        ManyPartnerActions = 254, //!< 相棒密着（複数）

        /// <summary>
        /// The largest value a byte code can hold.
        /// </summary>
        PresentBox = 255, //!< プレゼントボックス
    }
}
