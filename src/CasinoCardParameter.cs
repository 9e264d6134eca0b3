/*
 * Carries one playing card, with its number under code 0 and its suit under code 1, through the
 * tagged parameter stream. Read stores each value by code and skips other codes; Write emits a
 * two-entry block with the suit narrowed to a byte.
 */
namespace Briletro
{
    /// <summary>カジノカードパラメータ</summary>
    public class CasinoCardParameter : ParameterPacketBase
    {
        /// <summary>カードナンバー</summary>
        public int number;
        /// <summary>カードマーク</summary>
        public CasinoCardSuit suit;

        public CasinoCardParameter() { }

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
                        number = reader.ReadPackInt32();
                        break;
                    case 1:
                        // The suit is carried as one byte, so CasinoCardSuit values 0–255 pass
                        // through the byte cast in Write and back out of this cast unchanged.
                        suit = (CasinoCardSuit)reader.ReadByte();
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
            // The count of 2 matches the number pair and the suit pair that follow.
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            writer.WriteInt(number);
            writer.WriteParameterCode(1);
            writer.WriteByte((byte)suit);
        }
    }
}
