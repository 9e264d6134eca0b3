namespace Briletro
{
    /// <summary>
    /// 敵情報辞書の敵親分類
    /// </summary>
    public enum EnemyFamily
    {
        /// <summary>
        /// Zero is the default, so a missing family reads as unknown.
        /// </summary>
        Unknown = 0,        //!< 未定義
        Orc = 1,            //!< オーク系
        Dragon = 2,         //!< ドラゴン系
    }
}
