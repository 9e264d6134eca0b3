/*
 * Decodes a numbers-game event keyed by parameter codes 0 through 7. It holds an operation byte, a
 * result byte, the list of number entries, two DateTimePacket timestamps, a raw byte array of
 * result numbers and two counts. Read fills only the fields whose codes appear, so any field whose
 * code is absent keeps its prior value.
 */
namespace Briletro
{
    public class CasinoNumbersEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.CasinoNumbers;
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
                        Operation = (CasinoNumbersOperationCode)reader.ReadByte();
                        break;
                    case 1:
                        Result = (CasinoNumbersResult)reader.ReadByte();
                        break;
                    case 2:
                        NumberList = reader.ReadParameterPacketArray<CasinoNumbersParameter>();
                        break;
                    case 3:
                        BuyTime = reader.ReadParameterPacket<DateTimePacket>();
                        break;
                    case 4:
                        // ResultNumber at code 4 is read as a plain byte array. This differs from
                        // the packed integers at codes 5 and 6, so each code must keep the read
                        // method that matches what the sender writes.
                        ResultNumber = reader.ReadByteArray();
                        break;
                    case 5:
                        SumCount = reader.ReadPackInt32();
                        break;
                    case 6:
                        HeldTimes = reader.ReadPackInt32();
                        break;
                    case 7:
                        ExchangeTime = reader.ReadParameterPacket<DateTimePacket>();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public CasinoNumbersOperationCode Operation;
        public CasinoNumbersResult Result;
        public CasinoNumbersParameter[] NumberList;
        public DateTimePacket BuyTime;
        public byte[] ResultNumber;
        public int SumCount;
        public int HeldTimes;
        public DateTimePacket ExchangeTime;
    }
}
