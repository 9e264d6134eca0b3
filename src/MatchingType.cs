namespace Briletro
{
    /// <summary>
    /// Values are explicit (0, 1, 2), so reordering the members does not change them.
    /// </summary>
    public enum MatchingType
    {
        /// <summary>
        /// ボスマッチング
        /// </summary>
        BossMatching = 0,
        /// <summary>
        /// 助っ人マッチング
        /// </summary>
        Assistant = 1,
        /// <summary>
        /// パーティマッチング
        /// </summary>
        Party = 2,
    }
}
