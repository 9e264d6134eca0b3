namespace Briletro
{
    /// <summary>
    /// マップトリガー・スタート・タイプ
    /// </summary>
    public enum MapTriggerStartType
    {
        /// <summary>接近しなければ動かない</summary>
        Approach = 0,
        /// <summary>状態確認で動く</summary>
        Talk,
    }
}
