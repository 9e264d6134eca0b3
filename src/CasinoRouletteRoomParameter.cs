/*
 * Carries the state of one roulette room: an id, a state, an end time, a result number and the bet
 * time in seconds, under codes 0–4. Read stores each value by code and skips any others. Write
 * sends all five, with the state and the two small numbers narrowed to single bytes and the end
 * time as a nested DateTimePacket.
 */
namespace Briletro
{
    /// <summary>カジノルーレットルームパラメータ</summary>
    public class CasinoRouletteRoomParameter : ParameterPacketBase
    {
        /// <summary>ルームＩＤ</summary>
        public int roomId;
        /// <summary>ステート</summary>
        public CasinoRouletteRoomState roomState;
        /// <summary>終了時間</summary>
        public DateTimePacket endTime;
        /// <summary>ルーレットの数</summary>
        public byte rouletteResultNumber;
        /// <summary>ベット設定時間</summary>
        public byte rouletteBetTimeSeconds;

        public CasinoRouletteRoomParameter() { }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();
            for (int i = 0; i < parameterCount; i++)
            {
                byte parameterCode = reader.ReadParameterCode();
                switch (parameterCode)
                {
                    case 0:
                        roomId = reader.ReadPackInt32();
                        break;
                    case 1:
                        // The room state is carried in one byte and cast back to
                        // CasinoRouletteRoomState without any range check.
                        roomState = (CasinoRouletteRoomState)reader.ReadByte();
                        break;
                    case 2:
                        // The end time is a nested packet that replaces the previous endTime
                        // instance.
                        endTime = reader.ReadParameterPacket<DateTimePacket>();
                        break;
                    case 3:
                        // The result is stored in a byte, so it can only be in the range 0–255.
                        rouletteResultNumber = reader.ReadByte();
                        break;
                    case 4:
                        // The bet time is a byte, so the longest bet time that can be carried is
                        // 255 seconds.
                        rouletteBetTimeSeconds = reader.ReadByte();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(RequestCode.Parameter);
            // The count of 5 matches the five pairs below.
            writer.WriteParameterCount(5);
            writer.WriteParameterCode(0);
            writer.WriteInt(roomId);
            writer.WriteParameterCode(1);
            writer.WriteByte((byte)roomState);
            writer.WriteParameterCode(2);
            writer.WriteParameterPacket(endTime);
            writer.WriteParameterCode(3);
            writer.WriteByte(rouletteResultNumber);
            writer.WriteParameterCode(4);
            writer.WriteByte(rouletteBetTimeSeconds);
        }
    }
}
