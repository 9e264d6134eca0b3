/*
 * Decodes a blackjack event from the server: an operation byte, a result byte, the player's and
 * dealer's card arrays, and a medal count. Each is tagged with a parameter code from 0 to 4 and
 * read in whatever order the stream gives it.
 */
namespace Briletro
{
    public class CasinoBlackjackEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.CasinoBlackjack;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0:
                        // The byte is cast to the enum without a range check, so a value the enum
                        // does not name still lands in Operation as an unnamed value instead of
                        // failing.
                        Operation = (CasinoBlackjackOperationCode)reader.ReadByte();
                        break;
                    case 1:
                        Result = (CasinoBlackjackResult)reader.ReadByte();
                        break;
                    case 2:
                        PlayerCardList = reader.ReadParameterPacketArray<CasinoCardParameter>();
                        break;
                    case 3:
                        DealerCardList = reader.ReadParameterPacketArray<CasinoCardParameter>();
                        break;
                    case 4:
                        GetMedal = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public CasinoBlackjackOperationCode Operation;
        public CasinoBlackjackResult Result;
        public CasinoCardParameter[] PlayerCardList;
        public CasinoCardParameter[] DealerCardList;
        public int GetMedal;
    }
}
