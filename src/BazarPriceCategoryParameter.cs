namespace Briletro {
    /// <summary>
    /// バザーで価格設定に利用する（バイト数かけてない）通貨情報
    /// </summary>
    public enum BazarPriceCategoryParameter {
        // クリエの通貨
        Gold = 0,
        // メガミの通貨
        Gem = 1,
        // 殲滅戦のみの通貨
        KariGold = 2,
    }
}
