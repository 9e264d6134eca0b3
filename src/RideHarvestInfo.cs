/*
 * Holds a harvest's reward items, lost item and deadline, copied from a ride packet with the
 * deadline converted to server time.
 */
using System;

namespace Briletro
{

public class RideHarvestInfo
{        
        // 報酬アイテム
        public ItemDataPacketParameter[] getItems;

        // ロストアイテム
        public ItemDataPacketParameter lostItem;

        public DateTime harvestTimeLimit;

        public RideHarvestInfo()
        {
        }

        public void Clear()
        {
            this.getItems = null;
            this.lostItem = null;
            // With MinValue, IsInTimeLimit returns false after a Clear.
            this.harvestTimeLimit = DateTime.MinValue;
        }

        public void FromPacket(CharacterRideEvent packet)
        {
            this.getItems = packet.RideHarvestRewardItems;
            this.lostItem = packet.RideHarvestCostItems;
			this.harvestTimeLimit = ServerTime.UtcTicksToServerTime(packet.RideHarvestTimeLimit.ticksOfUniversalTime);
        }

		/// <summary>
		/// The comparison is strict, so this is false from the limit itself onward.
		/// </summary>
		public bool IsInTimeLimit( FieldContext fieldContext ) {
			return this.harvestTimeLimit > fieldContext.serverDateTime;
		}
}

}
