/*
 * Serializes the dealing, deck choice, character deletion and dresser requests. Every Write emits
 * the request code, a parameter count equal to the pairs that follow, and then the code/value
 * pairs in a fixed order. The dealing id goes under code 1 in the choice and progress requests,
 * and the partner goes under code 2 in the start request. DeleteCharacterReq and
 * DeleteCharacterReqPlus have identical layouts and differ only in their auth parameter type and
 * request code.
 */
namespace Briletro
{
    public class DealingItemChoiceReq : RequestPacketBase
    {
        public int DealingId;
        public TradePacketParameter DealingItemList;
        public DealingItemChoiceReq(int DealingId, TradePacketParameter DealingItemList)
        {
            // The constructor parameters share the field names, so the this. qualifier is what
            // makes the assignments target the fields.
            this.DealingId = DealingId;
            this.DealingItemList = DealingItemList;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DealingItemChoice;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(1);
            writer.WriteInt(DealingId);
            // Code 4 holds the trade item list as a nested parameter packet. Code 1 is the same
            // dealing id slot that DealingProgressReq uses.
            writer.WriteParameterCode(4);
            writer.WriteParameterPacket(DealingItemList);
        }
    }
    public class DealingProgressReq : RequestPacketBase
    {
        public int DealingId;
        public DealingState State;
        public DealingProgressReq(int DealingId, DealingState State)
        {
            this.DealingId = DealingId;
            this.State = State;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DealingProgress;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(1);
            writer.WriteInt(DealingId);
            writer.WriteParameterCode(3);
            // ChatType and FriendState are sent as a byte, but DealingState is widened and sent as
            // a full int.
            writer.WriteInt((int)State);
        }
    }
    public class DealingStartReq : RequestPacketBase
    {
        public int PartnerId;
        public DealingStartReq(int PartnerId)
        {
            this.PartnerId = PartnerId;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DealingStart;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            // Code 2 carries the partner id, the same code FriendAttractReq uses for its partner.
            writer.WriteParameterCode(2);
            writer.WriteInt(PartnerId);
        }
    }
    public class DeckChoiceReq : RequestPacketBase
    {
        public int characterId;
        public int selectedDeckIndex;
        public int updateDeckIndex;
        public SkillDeck skillDeck;
        public DeckChoiceReq(int characterId, int selectedDeckIndex, int updateDeckIndex, SkillDeck skillDeck)
        {
            this.characterId = characterId;
            this.selectedDeckIndex = selectedDeckIndex;
            this.updateDeckIndex = updateDeckIndex;
            this.skillDeck = skillDeck;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DeckChoice;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(4);
            // The codes are written in the order 30, 64, 60, 63 rather than in numeric order. The
            // count of 4 must match these four pairs.
            writer.WriteParameterCode(30);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(64);
            writer.WriteInt(selectedDeckIndex);
            writer.WriteParameterCode(60);
            writer.WriteInt(updateDeckIndex);
            writer.WriteParameterCode(63);
            // The SkillDeckPacket is built from skillDeck's autoSkillId, deckName and skillIds
            // when Write runs, not when the request is constructed.
            writer.WriteParameterPacket(new SkillDeckPacket (skillDeck.autoSkillId, skillDeck.deckName, skillDeck.skillIds));
        }
    }
    public class DeleteCharacterReq : RequestPacketBase
    {
        public AuthReqParameter AuthParam;
        public DeleteCharacterReq(AuthReqParameter auth)
        {
            // Both delete variants send only the auth parameter under code 200 and write no
            // character id pair.
            AuthParam = auth;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DeleteCharacter;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(200);
            writer.WriteParameterPacket(AuthParam);
        }
    }
    public class DeleteCharacterReqPlus : RequestPacketBase
    {
        public AuthReqParameterPlus AuthParam;
        public DeleteCharacterReqPlus(AuthReqParameterPlus auth)
        {
            AuthParam = auth;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DeleteCharacterPlus;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(200);
            writer.WriteParameterPacket(AuthParam);
        }
    }
    public class DresserDividedTransReq : RequestPacketBase
    {
        /// <summary>
        /// These fields are private and only the constructor assigns them, so they cannot be
        /// changed after the request is created.
        /// </summary>
        private int characterId;
        private int equipIndex;
        public DresserDividedTransReq(int characterId, int equipIndex)
        {
            this.characterId = characterId;
            this.equipIndex = equipIndex;
        }
        public override RequestCode GetRequestCode()
        {
            return RequestCode.DresserDividedTrans;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            // Codes 0 and 1 carry characterId and equipIndex as ints, in constructor order.
            writer.WriteInt(characterId);
            writer.WriteParameterCode(1);
            writer.WriteInt(equipIndex);
        }
    }
}
