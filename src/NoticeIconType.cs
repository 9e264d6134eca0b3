namespace Briletro {
    /// <summary>
    /// Max sits after the last icon, so it equals the icon count and can size arrays or bound
    /// loops; new icons go before it.
    /// </summary>
    public enum NoticeIconType {
        Achievement = 0, // 実績
        BondMsg     = 1, // 絆メッセージ
        Mail        = 2, // メール
        Mission     = 3, // クエスト
        Raid        = 4, // レイド
        Max
    }
}
