/*
 * Outcome of a party action stored in one byte, where Nil (0) is the unset default value.
 */
namespace Briletro
{
	public enum PartyOperationResult : byte
	{
		Nil = 0,
		Success = 1,
		NotFoundParty = 2,
		NotFoundPlayer = 3,
		FullMember = 4,
		AlreadyJoinParty = 5,
		IsBusy = 6,
		Cancel = 7,
		InviteAnotherPlayer = 8,
	}
}
