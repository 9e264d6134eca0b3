// Message numbers of party_menu.msg for the party invite / join screens and the member list.
namespace Briletro
{
	public static class PartyMenuMessage
	{
		// Nothing in src fixes these numbers: numbered in the order callers first use them, from 101
		// (1 and 9-28 are taken by PartyMenuMessageType and PartyMenuMain).
		public enum Id
		{
			UserId = 101,
			Detail,
			Exit,
			Remove,
			PartyWindow_Title,
			NotJoinedPartyAnyone,
			InviteSucceeded_Title,
			InviteSucceeded_Body,
			InviteFailed_NotFoundPlayer_Title,
			InviteFailed_NotFoundPlayer_Body,
			InviteFailed_FullMember_Title,
			InviteFailed_FullMember_Body,
			InviteFailed_AlreadyMember_Title,
			InviteFailed_AlreadyMember_Body,
			InviteFailed_IsBusy_Title,
			InviteFailed_IsBusy_Body,
			InviteFailed_InviteAnotherPlayer_Title,
			InviteFailed_InviteAnotherPlayer_Body,
			InviteFailed_Unknown_Title,
			InviteFailed_Unknown_Body,
			AcceptInvite_Succeeded_Title,
			AcceptInvite_Succeeded_Body,
			AcceptInvite_Failed_FullMember_Title,
			AcceptInvite_Failed_FullMember_Body,
			AcceptInvite_Failed_AlreadyMember_Title,
			AcceptInvite_Failed_AlreadyMember_Body,
			AcceptInvite_Failed_IsBusy_Title,
			AcceptInvite_Failed_IsBusy_Body,
			CancelInvite_Succeeded_Title,
			CancelInvite_Succeeded_Body,
			AcceptInvite_Failed_Unknown_Title,
			AcceptInvite_Failed_Unknown_Body,
			AcceptInvite_Title,
			AcceptInvite_Body,
		}
	}
}
