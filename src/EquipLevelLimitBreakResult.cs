/*
 * Response codes for a weapon level limit break: zero alone means success, while failures run from
 * ten upward, with one code for each known cause.
 */
namespace Briletro
{
    /// <summary>
    /// 武器アイテムレベル限界突破のレスポンスコード
    /// </summary>
    public enum EquipLevelLimitBreakResult
    {
        Succes = 0,                         //!< 成功の受け取り
        Failure = 10,                       //!< 原因不明の失敗の受け取り
        NotEnoughGold = 11,                 //!< 所持ゴールド不足の受け取り
        LimitBreakCounterOver = 12,         //!< 進化カウンターMAXの受け取り
        ItemLocked = 13,                    //!< アイテムロック
        LimitBreakToolIncorrectCategory = 14,//!< 限界突破に使用する素材のカテゴリが間違っている
    }
}
