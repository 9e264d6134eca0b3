/*
 * Decodes a roulette event into an operation, a result, a single room packet and an array of
 * per-player packets, keyed by codes 0 to 3. Any other code is skipped.
 */
namespace Briletro
{
    public class CasinoRouletteEvent : EventPacketBase
    {
        public override EventCode GetEventCode()
        {
            return EventCode.CasinoRoulette;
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
                        Operation = (CasinoRouletteOperationCode)reader.ReadByte();
                        break;
                    case 1:
                        Result = (CasinoRouletteResult)reader.ReadByte();
                        break;
                    case 2:
                        // Code 2 yields one nested RoomInfo packet while code 3 yields an array of
                        // player packets, so the single form and the array form of the packet
                        // reader are used respectively.
                        RoomInfo = reader.ReadParameterPacket<CasinoRouletteRoomParameter>();
                        break;
                    case 3:
                        PlayerData = reader.ReadParameterPacketArray<CasinoRoulettePlayerParameter>();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public CasinoRouletteOperationCode Operation;
        public CasinoRouletteResult Result;
        public CasinoRouletteRoomParameter RoomInfo;
        public CasinoRoulettePlayerParameter[] PlayerData;
    }
}
