/*
 * Gimmick kinds: None is 0, Door is 1 and Chest is 2.
 */
namespace Briletro
{
    /// <summary>
    /// マップ・ギミック・タイプ
    /// </summary>
    public enum MapGimmickType
    {
        None = 0,
        Door,
        Chest
    }
}
