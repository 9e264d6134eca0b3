/*
 * Invite payload pairing a character ID with the chosen battle rule.
 */
namespace Briletro
{
	public struct AlstCardBattleInviteInfo
	{
		public int characterID;

		public AlstCardBattleRule gameRule;
	}
}
