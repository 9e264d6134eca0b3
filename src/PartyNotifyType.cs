/*
 * Notification kinds for a party, stored as int, where Nil (0) is also the value of an unset
 * field.
 */
namespace Briletro
{
	public enum PartyNotifyType : int
	{
		Nil = 0,
		Join = 1,
		Expulsion = 2,
		Leave = 3,
		InfoPartyId = 4,
		Invite = 5,
	}
}
