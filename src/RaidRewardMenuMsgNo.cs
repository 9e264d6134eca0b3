/*
 * Message IDs for the raid reward menu. Raid battle list texts take 1 to 9, the reward dialog 101
 * to 105, and reward kind labels 151 to 155.
 */
namespace Briletro
{
	public static class RaidRewardMenuMsgNo
	{
		public const int RAID_REWARD_MENU_MSG_RAID_BATTLE = 1;
		public const int RAID_REWARD_MENU_MSG_JOIN_COUNT = 2;
		public const int RAID_REWARD_MENU_MSG_KILL_TIME = 3;

		/// <summary>
		/// Battle status labels run from challenging to lose, and a received variant of the win
		/// label sits between them.
		/// </summary>
		public const int RAID_REWARD_MENU_MSG_CHALLENGING_BATTLE = 4;
		public const int RAID_REWARD_MENU_MSG_WIN_BATTLE = 5;
		public const int RAID_REWARD_MENU_MSG_WIN_BATTLE_RECEIVED = 6;
		public const int RAID_REWARD_MENU_MSG_LOSE_BATTLE = 7;
		public const int RAID_REWARD_MENU_MSG_DISPLAY_REWARD = 8;
		public const int RAID_REWARD_MENU_MSG_EMPTY_RAID_BATTLE = 9;
		
		/// <summary>
		/// The reward dialog texts include a received-from-present-box notice and an empty reward
		/// text.
		/// </summary>
		public const int RAID_REWARD_MENU_MSG_BATTLE_REWARD = 101;
		public const int RAID_REWARD_MENU_MSG_RECEIVED_FROM_PRESENT_BOX = 102;
		public const int RAID_REWARD_MENU_MSG_CLOSE = 103;
		public const int RAID_REWARD_MENU_MSG_RECEIVE_REWARD = 104;
		public const int RAID_REWARD_MENU_MSG_EMPTY_RAID_REWARD = 105;

		/// <summary>
		/// The reward kind labels cover join, random, total damage top, over total damage and last
		/// attack.
		/// </summary>
		public const int RAID_REWARD_MENU_MSG_JOIN_REWARD = 151;
		public const int RAID_REWARD_MENU_MSG_RANDOM_REWARD = 152;
		public const int RAID_REWARD_MENU_MSG_TOTAL_DAMAGE_TOP_REWARD = 153;
		public const int RAID_REWARD_MENU_MSG_OVER_TOTAL_DAMAGE_REWARD = 154;
		public const int RAID_REWARD_MENU_MSG_LAST_ATTACK_REWARD = 155;
	}
}
