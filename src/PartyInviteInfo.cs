/*
 * Value struct grouping a character's id and name with a party id.
 */
namespace Briletro {
    public struct PartyInviteInfo {
        public int characterId;
        public string characterName;
        public int partyId;
    }
}
