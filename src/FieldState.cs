/*
 * Lists the field's states as one enum of 112 members, from None through RideHarvestMode. They
 * cover loading and release, map changes, walking, encounters and battle, scripts, tutorials, and
 * the many menu, shop and mini-game screens. No member sets an explicit value, so C# numbers them
 * 0 to 111 in declaration order. The order of the lines is therefore the numeric order that any
 * comparison between two states sees. The type has no Flags attribute and holds no methods or
 * shared state.
 */
namespace Briletro
{
    /// <summary>
    /// フィールドの状態
    /// シーケンスに使うためenumである必要がある。
    /// 順番で前後が決定するものなので、増やしたときは、上流の追加も行うこと。
    /// </summary>
    public enum FieldState
    {
        /// <summary>
        /// None is 0, so it is also default(FieldState): the value that an unassigned field or a
        /// new array element of this type holds.
        /// </summary>
        None,                               // なんもなし
        Load,                               // ロード
        Release,                            // 開放
        MapChange,                          // マップの切り替え時に使うので、メインループとしては不要。
        MapChangeRequestForExitField,       // フェードインを待たずにフェードして、リクエストする。
        /// <summary>
        /// WalkStart is 5 and WalkNormal is 6. A numeric comparison against WalkStart puts the four
        /// load, release and map-change states below it, and everything from WalkNormal on above
        /// it.
        /// </summary>
        WalkStart,                          // 歩行開始
        WalkNormal,                         // 歩行中
        Encount,                            // エンカウント
        EnterBattle,                        // バトルに進入
        Battle,                             // バトル中
        AfterBattleScript,                  // バトル後スクリプト
        /// <summary>
        /// MapChangeRequest is 11, well after MapChange (3) and MapChangeRequestForExitField (4).
        /// In numeric order it falls after Battle (9) and AfterBattleScript (10) rather than beside
        /// the other map-change members.
        /// </summary>
        MapChangeRequest,                   // マップ切り替えリクエスト
        /// <summary>
        /// CutsceneMode is 12. Inserting a member anywhere above a line moves every later value up
        /// by one, which changes any state that is already stored, compared or passed as a number.
        /// </summary>
        CutsceneMode,                       // カットシーンモード
        ActorMode,                          // アクター出現モード
        CharacterCreateMode,                // キャラクター作成モード
        CharacterCreateRestoreMapMode,      // キャラ作成物復元モード
        CharacterCreateAfterWarpMode,       // キャラ作成ワープ後処理モード
        StatusMenuMode,                     // ステータス画面モード
        AvatarTutorialMode,                 // アバターチュートリアルモード
        GachaTutorialMode,                  // ガチャチュートリアルモード
        ScreenshotMode,                     // スクリーンショットモード
        MovementTutorialMode,               // 移動操作チュートリアルモード
        HarvestTutorialMode,                // 採取シーンの操作チュートリアルモード
        ItemSynthesisTutorialMode,          // アイテム合成シーンの操作チュートリアルモード
        QuestMenuTutorialMode,              // クエストシーンの操作チュートリアルモード
        PresentTutorialMode,                // プレゼントシーンの操作チュートリアルモード
        FriendTutorialMode,                 // フレンドシーンの操作チュートリアルモード
        LikeTutorialMode,                   // ライクシーンの操作チュートリアルモード
        QuestAutoRunTutorialMode,           // クエスト依頼掲示板のオートラン説明モード
        ItemMenuMode,                       // アイテムシーンの表示モード
        SkillMenuMode,                      // スキル設定画面のモード
        MarketMode,                         // マーケットシーン
        Warehouse,                          // 倉庫シーン
        NpcShopMode,                        // NPCショップシーン
        BlacksmithMode,                     // 鍛冶屋シーン
        ItemSynthesisMenuMode,              // アイテム作成メニュー
        QuestRewardMode,                    // クエスト報酬画面のモード
        QuestMenuMode,                      // クエスト画面のモード
        PresentBoxMenuMode,                 // プレゼントボックス画面のモード
        WarpMenuMode,                       // ワープ画面のモード
        WorldMapMenuMode,                   // マップ画面のモード
        HelpMenuMode,                       // ヘルプ
        TradeMenuMode,                      // トレード画面のモード
        ErrorAlertMode,                     // エラーアラートのモード
        TradeWithOtherPlayer,               // 他プレイヤーとのトレード画面のモード
        DuelMenuMode,                       // 対人戦画面のモード
        PvPExitMenu,                        // 対人戦からの復帰時メニューのモード
        FriendListMode,                     // フレンドリスト画面のモード
        FriendRegist,                       // フレンド登録画面のモード
        JobChangeMenuMode,                  // ジョブ変更メニューのモード
        BondCreateMenuMode,                 // 絆元帳作成メニューのモード
        BondMenuMode,                       // 絆元帳メニューのモード
        BondInviteMode,                     // 絆元帳加入招待のモード
        BondAcceptInviteMode,               // 絆元帳加入招待受領のモード
        /// <summary>
        /// A member's value is its position counted from None, starting at zero. NoticeBoard is the
        /// 55th member and so is 54, and LoginBonus, Comeback and Advertising follow as 55, 56 and
        /// 57.
        /// </summary>
        NoticeBoard,                        // お知らせビュー
        LoginBonus,                         // ログインボーナス
        Comeback,                           // カムバックキャンペーン
        Advertising,                        // 広告
        WebShopMode,                        // WebShop
        TargetOPCMenuMode,                  // ターゲットオブジェクト操作ショートカットメニューのモード
        ActionEvent,                        // アクションイベント
        PartnerBuildup,                     // パートナー設定
        PartnerPresent,                     // パートナー贈り物
        ChannelChange,                      // チャンネル変更
        ConfigMenuMode,                     // コンフィグメニュー
        DungeonExitMenu,                    // ダンジョン退場メニュー
        DepertureQuestEvent,                // 出発型クエスト参加
        EndQuestEvent,                      // 出発型クエスト終了
        QuestEventTimeOutMenu,              // 出発型クエスト制限時間超過メニュー
        QuestEventClearMenu,                // 出発型クエストクリアメニュー
        SetHomePoint,                       // ホームポイント設定メニュー
        ReceiveAssistant,                   // 助っ人受領
        AssistantTargetFinished,            // 助っ人目的地
        GetCoin,                            // コイン収集
        VRSelect,                           // VR選択画面への遷移
        Fishing,                            // 釣り
        Mining,                             // 採掘
        DictionarySelect,                   // 図鑑選択メニュー
        AlbumMode,                          // アルバム画面
        SelectChoiceMode,                   // 選択肢メニュー
        SelectListMode,                     // 選択リストメニュー
        SelectNumberMode,                   // 数値選択メニュー
        HousingMenuMode,                    // ハウジングのメニューモード
        HousingEditMode,                    // ハウジングの家具配置モード
        HousingRoomMenu,                    // ハウジングのルームメニューのモード
        HousingScript,                      // ハウジング(イベントスクリプトでの呼出し)
        RaidRewardMenuMode,                 // レイド報酬メニューのモード
        LogoutMenuMode,                     // ログアウトメニュー
        ChangePlayModeMenuMode,             // プレイモード変更メニュー
        LiveStreamingMenuMode,              // ライブ配信メニュー
        SurpriseItemPresentMenuMode,        // サプライズアイテムプレゼントメニュー
        BondAutoRecruitmentMenuMode,        // 絆元帳自動加入メニュー
        BoxGachaMenuMode,                   // BOXガチャメニュー
        LotteryShopMenuMode,                // 抽選ショップメニュー
        PartyMenuMode,                      // パーティーメニュー
        PartyInviteMenuMode,                // パーティー招待メニュー
        PartyJoinMenuMode,                  // パーティー招待確認メニュー
        SystemMenuMode,                     // システムメニュー
        CommunityMenuMode,                  // コミュニティメニュー
        CommunityConfirmMode,               // コミュニティ確認メニュー
        DresserMenuMode,                    // ドレッサーメニュー
        GroupAttendConfirmMode,             // 特別クエスト参加確認メニュー
        GroupBattleRankingMode,             // 特別クエストランキングメニュー
        BlackjackMode,                      // ブラックジャックメニュー
        RouletteMode,                       // ルーレットメニュー
        NumbersMode,                        // ナンバーズメニュー
        AlstCardBattleInviteMode,           // カード対戦招待ウインドウ
        AlstCardBattleAcceptInviteMode,     // カード対戦招待受領ウインドウ
        AlstCardBattleMode,                 // カード対戦
        AlstCardMenuMode,                   // カードメニュー
        RideStartMode,                      // 乗車開始シーン
        /// <summary>
        /// RideHarvestMode is 111, the highest value. A member appended after it takes 112 and
        /// leaves every existing value unchanged, unlike one inserted in the middle.
        /// </summary>
        RideHarvestMode,                    // 乗車採取シーン
    }
}
