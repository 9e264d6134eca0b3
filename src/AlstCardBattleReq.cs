/*
 * Serializes one card-battle request whose parameter layout depends on Operation. The constructor
 * sets only Operation, so callers must fill InviteParam and CardDeckNumber before Write. For the
 * card-list operations they must also fill CardId. Every layout starts with the same three
 * parameters: the operation byte under code 0, the invite packet under code 1 and the deck number
 * under code 2.
 */
namespace Briletro {
    public class AlstCardBattleReq : RequestPacketBase {
        public AlstCardBattleOperationCode Operation;

        public AlstCardBattleInviteParameter InviteParam;

        public byte CardDeckNumber;

        public int[] CardId;

        public AlstCardBattleReq(AlstCardBattleOperationCode operation) {
            this.Operation = operation;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.AlstCardBattle;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            // An Operation value outside both case groups writes neither a parameter count nor any
            // parameters, so the request code is all that goes out.
            switch (this.Operation) {
            case AlstCardBattleOperationCode.SendBattleInvite: 
            case AlstCardBattleOperationCode.ReceiveBattleInviteInfo: 
            case AlstCardBattleOperationCode.BattleInviteResult: 
            case AlstCardBattleOperationCode.DeckSelection: 
            case AlstCardBattleOperationCode.BattleJudg: 
            case AlstCardBattleOperationCode.Reward: 
            case AlstCardBattleOperationCode.Retry: 
            case AlstCardBattleOperationCode.ReceiveCardDeck: 
            case AlstCardBattleOperationCode.ReceiveCardList:
            case AlstCardBattleOperationCode.Exit: 
            case AlstCardBattleOperationCode.UpdateCardInventory: {
                // This group declares three parameters and does not send CardId, even if it is
                // set.
                writer.WriteParameterCount(3);
                writer.WriteParameterCode(0);
                writer.WriteByte((byte)this.Operation);
                writer.WriteParameterCode(1);
                writer.WriteParameterPacket(this.InviteParam);
                writer.WriteParameterCode(2);
                writer.WriteByte(this.CardDeckNumber);
            }
            break;
            case AlstCardBattleOperationCode.CardSelection: 
            case AlstCardBattleOperationCode.UpdateCardDeck: {
                // CardSelection and UpdateCardDeck add CardId as a fourth parameter under code 3,
                // which raises the count to 4.
                writer.WriteParameterCount(4);
                writer.WriteParameterCode(0);
                writer.WriteByte((byte)this.Operation);
                writer.WriteParameterCode(1);
                writer.WriteParameterPacket(this.InviteParam);
                writer.WriteParameterCode(2);
                writer.WriteByte(this.CardDeckNumber);
                writer.WriteParameterCode(3);
                // CardId must be non-null here because its Length is read. An empty array passes a
                // length of 0.
                writer.WriteIntArray(this.CardId, 0, this.CardId.Length);
            }
            break;
            }
        }
    }
}
