/*
 * Decodes the reply to an achievement reward claim: a result code under key 0 and, under key 1,
 * the inventory change read as a nested parameter packet.
 */
namespace Briletro
{
	public class AchievementGetRewardEvent : EventPacketBase
	{
		public enum AchievementGetRewardResult
		{
			SUCSESS = 0,
			ITEM_BAG_FULL = 1,
			NOT_FOUND_REWARD = 2,
			/// <summary>
			/// OK is an alias of SUCSESS, so both compare equal to a result of 0.
			/// </summary>
			OK = SUCSESS,
		}

		public AchievementGetRewardResult Result;
		/// <summary>
		/// Left null when the event has no key 1.
		/// </summary>
		public InventoryDiffPacketParameter AddInventoryDiff;

		public AchievementGetRewardEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AchievementGetReward;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 0: this.Result = (AchievementGetRewardResult)reader.ReadPackInt32(); break;
				case 1: this.AddInventoryDiff = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
