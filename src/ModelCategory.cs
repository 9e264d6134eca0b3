/*
 * Model kinds: None 0, Gimmick 1, Effect 2.
 */
namespace Briletro
{
    public enum ModelCategory
    {
        None = 0,
        /// <summary>ギミック（宝箱・ダンジョンの開いてない扉・導く光）</summary>
        Gimmick,
        /// <summary>エフェクト（魔法陣）</summary>
        Effect
    }
}
