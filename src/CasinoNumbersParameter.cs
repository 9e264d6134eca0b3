/*
 * Holds a byte array of card numbers (code 0) and an exchange flag (code 1), and moves them
 * through the tagged parameter stream. Read assigns each value by code; Write sends the whole
 * array, from index 0 to its length, and then the flag.
 */
namespace Briletro
{
    /// <summary>カジノカード数列パラメータ</summary>
    public class CasinoNumbersParameter : ParameterPacketBase
    {

        /// <summary>所持カードナンバー</summary>
        public byte[] number;

        public bool isExchange;

        public CasinoNumbersParameter() { }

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
                        // The array from the reader replaces the field outright, so nothing from a
                        // previous array is kept.
                        number = reader.ReadByteArray();
                        break;
                    case 1:
                        isExchange = reader.ReadBool();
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
            writer.WriteParameterCount(2);
            writer.WriteParameterCode(0);
            // number must be non-null here because its Length is read; an empty array writes a
            // zero-length range.
            writer.WriteByteArray(number, 0, number.Length);
            writer.WriteParameterCode(1);
            writer.WriteBool(isExchange);
        }
    }
}
