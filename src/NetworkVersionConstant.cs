/*
 * Integer feature version numbers, mostly one per feature and counting upward, plus a separate
 * block from 9000 and the protocol version MasterNetworkVersion. Some features share a number:
 * PartnerBuildUp and BondExtension are both 3, SendNetworkVer and PartnerBuildUpReset are both 4,
 * and SendResurrectionCostVer and SendLoginBonusSubTypeVer are both 8. Every constant from 9000
 * upward is larger than all of the sequential values, which end at CasinoNumbersVer 59.
 */
namespace Briletro
{
    /// <summary>
    /// MasterNetworkVersion is defined by reference to CasinoRouletteVer rather than as a literal,
    /// so it is 58 and follows any change to that constant. Every member is const, so the compiler
    /// copies each value into the code that uses it, and an assembly built against one value keeps
    /// that value until it is rebuilt.
    /// </summary>
    public static class NetworkVersionConstant
    {
        /// <summary>
        /// 交易所改修対応
        /// </summary>
        public const int TradeOPC = 2;
        /// <summary>
        /// 助っ人ビルドアップ対応
        /// </summary>
        public const int PartnerBuildUp = 3;
        /// <summary>
        /// 絆LV上限値拡張対応
        /// </summary>
        public const int BondExtension = 3;
        /// <summary>
        /// 助っ人ビルドアップ再設定対応
        /// </summary>
        public const int PartnerBuildUpReset = 4;
        /// <summary>
        /// 絆メッセージ表示対応
        /// </summary>
        public const int BondMessage = 5;
        /// <summary>
        /// 絆イベント演出のカットステップ対応
        /// </summary>
        public const int ComboSkip = 6;

        /// <summary>
        /// マスターバージョン
        /// </summary>
        public const int SendNetworkVer = 4;
        /// <summary>ビルドアップにデッキ番号を送る対応</summary>
        public const int SendDeckNumVer = 7;
        /// <summary>蘇生コストを送る対応</summary>
        public const int SendResurrectionCostVer = 8;
        /// <summary>ログインボーナスのVIPなどのサブタイプを送る対応</summary>
        public const int SendLoginBonusSubTypeVer = 8;
        /// <summary>戦闘開始時の助っ人戦闘メンバー情報を送る対応</summary>
        public const int SendBattleAssistantVer = 9;
        /// <summary>SendExpBonus,ExpBonus送る用バージョン,受信を行わない</summary>
        public const int SendExpBonus = 10;
        /// <summary>マスターステータスにボイスタイプの整数を送る対応</summary>
        public const int SendVoiceType = 11;
        /// <summary>闘技場機能解除用</summary>
        public const int PvPDuelVer = 12;
        /// <summary>国籍を送る対応</summary>
        public const int SendNation = 13;
        /// <summary>レシピッピー料理選択時に選んでいる料理情報を一緒に貰う機能</summary>
        public const int SendRecipeIDs = 14;
        /// <summary>収納魔法を" 全ユーザーに　"解放する対応</summary>
        public const int ExistStorage = 15;
        /// <summary>新戦闘力計算</summary>
        public const int newTotalPowerCalc = 16;
        // <summary>釣り</summary>
        public const int FishingVer = 17;
        // <summary>釣りカウンターを送る</summary>
        public const int FishingCounterAddVer = 18;
        /// <summary>絆招待募集機能</summary>
        public const int BondRecruitmentVer = 19;
        // <summary>採掘</summary>
        public const int MiningVer = 20;
        // <summary>ハウジング改修</summary>
        public const int HousingEditVer = 21;

        /// <summary>
        /// 新プレゼントボックスの受け取り対応
        /// </summary>
        public const int NewPresentBoxVer = 22;
        /// <summary>
        /// 収納魔法の空スロット枠拡張
        /// </summary>
        public const int SendFreePaidItemStorageQuota = 23;
        /// <summary>
        /// 収納魔法のスロット枠拡張
        /// </summary>
        public const int SendItemStorageQuota = 24;

        /// <summary>レイド対応のバージョン</summary>
        public const int RaidVer = 25;

        /// <summary>レイド中に道具屋を開いた時に値段が変化する対応</summary>
        public const int SendNpcShopCharge = 26;
        /// <summary>レイド追加対応</summary>
        public const int NewRaidVer = 27;
        /// <summary>ジュエルの穴あけ直接付け替え対応</summary>
        public const int SendJewelSlotVer = 28;
        /// <summary>新ログインボーナス対応</summary>
        public const int NewLoginBounusVer = 29;
        /// <summary>ハウジング部屋サイズ解放対応</summary>
        public const int HousingRoomSizeUnlockVer = 30;
        /// <summary>レイド追加報酬があるボックスの値段付けボタン対応</summary>
        public const int SendNpcShopAddChargeType = 31;
        /// <summary>特別アイテムボックスを受け取る対応</summary>
        public const int SendSurpriseItemPresentVer = 32;
        /// <summary>ハウジング配置最大数修正</summary>
        public const int HousingConsistentFixEdit = 33;
        /// <summary>BOXガチャ対応</summary>
        public const int BoxGachaVer = 34;
        /// <summary>マルチプレイ用バージョン</summary>
        public const int SendmmoParty = 35;
        /// <summary>神の掲示板送信時にキャラクターを送る対応</summary>
        public const int NoticeBoardSenderCharacterId = 36;
        /// <summary>新戦闘力２計算</summary>
        public const int newTotalPowerCalc2 = 37;
        /// <summary> アイテムロック機能のクライアント対応</summary>
        public const int EnableItemLock = 38;
        /// <summary>ハウジングカテゴリお気に入り機能の対応</summary>
        public const int HousingFavorites = 39;
        /// <summary> 重要_装備編成機能対応 </summary>
        public const int EnableEquipTemplate = 40;
        /// <summary>自動絆招待機能対応</summary>
        public const int AutoBondInviteVer = 41;
        /// <summary>いいね通知に相手名表示</summary>
        public const int LikeNotifyNameVer = 42;
        /// <summary>転職場所設定機能対応</summary>
        public const int JobChangeAnywhereVer = 43;
        /// <summary>絆ポイム対応</summary>
        public const int BondPointVer = 44;
        /// <summary>着せ替え機能対応</summary>
        public const int DresserVer = 45;
        /// <summary>コースチェック対応</summary>
        public const int CheckUserCourse = 46;
        /// <summary>助っ人修正対応</summary>
        public const int SendPartnerVer = 47;
        /// <summary>グループファインダー対応</summary>
        public const int GroupFinder = 48;
        /// <summary>アルスト版カードマンガチャ対応</summary>
        public const int AlstCardmanGachaVer = 49;
        /// <summary>アルスト版抽選機対応</summary>
        public const int AlstLotteryVer = 50;
        /// <summary>大舞踏会対応</summary>
        public const int GroupBattleVer = 51;
        /// <summary>ログインボーナス除外フィルター対応</summary>
        public const int LoginBounusAddFilterVer = 52;
        /// <summary>装備強化機能対応</summary>
        public const int EquipAwaken = 53;
        /// <summary>ガチャの消費対応</summary>
        public const int CostOfGachaVer = 54;
        /// <summary>大舞踏会の設定で２P名を送る対応</summary>
        public const int GroupBattleSettingAvatarNameColor = 55;
        /// <summary>「転職！必要なスキルを持っていない</summary>
        public const int JobQuestSecondaryJobDispVer = 56;
        /// <summary>ブラックジャック対応</summary>
        public const int CasinoBlackjackVer = 57;
        /// <summary>ルーレット対応</summary>
        public const int CasinoRouletteVer = 58;
        /// <summary>数あてゲーム対応</summary>
        public const int CasinoNumbersVer = 59;

        // 特別ネットワークバージョン

        /// <summary>アルスト騎乗機能対応</summary>
        public const int RideCharacterVer = 9000;
        /// <summary>宝探し</summary>
        public const int TreasureHuntVer = 9001;
        /// <summary>採取騎乗機能対応</summary>
        public const int RideCharacterHarvestVer = 9002;

        /// <summary>フォロー機能対応</summary>
        public const int CommunityFollowVer = 9100;
        /// <summary>ブロック機能対応</summary>
        public const int CommunityBlockVer = 9101;
        /// <summary>連絡先共有機能対応</summary>
        public const int CommunityContactVer = 9102;


        /// <summary>自由髪画像のクライアント対応</summary>
        public const int AvatarHairCustomVer = 9995;

        /// <summary>アルスト釣りマン:バージョン解除検証用</summary>
        public const int AlstCardBattleVer = 9998;
        /// <summary>お知らせプロファイル対応</summary>
        public const int SendAnnounceVer = 9999;


        /// <summary>
        /// サーバとの接続に使用するプロトコルバージョン
        /// <para>この値が変更されるとユーザーの接続が拒否されるため、データベースやサーバーの修正よる同時更新が必要になります。</para>
        /// </summary>
        public const int MasterNetworkVersion = CasinoRouletteVer;
    }
}
