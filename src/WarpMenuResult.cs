/*
 * Records the source and destination map IDs of a warp chosen from the menu. An after ID of 0
 * means no warp, and Clear sets that state.
 */
namespace Briletro
{
    public struct WarpMenuResult
    {
        public int beforeWarpMapID;
        public int afterWarpMapID;

        public void Set(int beforeWarpMapID, int afterWarpMapID)
        {
            this.beforeWarpMapID = beforeWarpMapID;
            this.afterWarpMapID = afterWarpMapID;
        }

        public void Clear()
        {
            beforeWarpMapID = 0;
            afterWarpMapID = 0;
        }

        public bool IsWarp()
        {
            // The before ID is not checked, so any nonzero destination counts as a warp.
            return afterWarpMapID != 0;
        }
    }
}
