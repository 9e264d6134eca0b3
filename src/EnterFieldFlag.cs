namespace Briletro
{
    /// <summary>
    /// フィールド入場フラグ
    /// </summary>
    public enum EnterFieldFlag
    {
        /// <summary>
        /// Each value is a power of two, so several entry options can be combined in one value.
        /// </summary>
        None = 0,                       //!< なし
        AllowGroupFinder = 1,           //!< フィールドでストーングループの受付
        SendOtherPartner = 2,           //!< 他の相棒を使用する
        AllowJobChangeAnywhere = 4,     //!< フィールドで転職を行う受付
        AllowPvPBattle = 8,             //!< フィールドでPvPを行う受付
        IsGroupBattleMap = 16,          //!< グループのみのバトルマップ
        IsCharacterRideMap = 32,        //!< 相棒に乗って戦闘する構成を利用したマップ
    }
}
