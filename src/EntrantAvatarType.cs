namespace Briletro
{
    /// <summary>
    /// 戦闘参加者のアバター種別
    /// </summary>
    public enum EntrantAvatarType
    {
        /// <summary>
        /// Zero means no avatar; Human and Preset apply to monsters only.
        /// </summary>
        None = 0,           //!< なし
        Human = 1,          //!< Human（モンスターのみで使用）
        Preset = 2,         //!< プリセット（モンスターのみで使用）
        Enemy = 3,          //!< 敵
        PartyMember = 4,    //!< パーティメンバー
    }
}
