/*
 * Gimmick trigger kinds: None 0, Talk 1, Approach 2.
 */
namespace Briletro
{
    /// <summary>
    /// マップトリガータイプ
    /// </summary>
    public enum MapGimmickTriggerType
    {
        None = 0,
        Talk,
        Approach,
    }
}
