/*
 * Pairs a bond ID with its name for a bond invite.
 */
namespace Briletro
{
    /// <summary>
    /// 絆への加入情報用構造体
    /// </summary>
    public struct BondInviteInfo
    {
        public int bondID;
        public string bondName;
    };
}
