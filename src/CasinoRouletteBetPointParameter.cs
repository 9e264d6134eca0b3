/*
 * Describes one roulette bet as a betting rule (code 0), a position index (code 1) and a medal
 * amount (code 2). CasinoRoulettePlayerParameter holds an array of these in betPoint and reads and
 * writes that array with the packet-array calls. Both Read and Write deal only with these three
 * fields.
 */
namespace Briletro
{
    /// <summary>カジノルーレットベットパラメータ</summary>
    public class CasinoRouletteBetPointParameter : ParameterPacketBase
    {
        /// <summary>ルール</summary>
        public BettingRule rule;
        /// <summary>番号</summary>
        public byte index;
        /// <summary>ベットするメダル</summary>
        public int betMedal;

        public CasinoRouletteBetPointParameter() { }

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
                        // The rule is carried in one byte and cast to BettingRule, so only rules
                        // numbered 0–255 can be represented.
                        rule = (BettingRule)reader.ReadByte();
                        break;
                    case 1:
                        // index is a byte both in memory and on the wire, so no cast is needed in
                        // either direction.
                        index = reader.ReadByte();
                        break;
                    case 2:
                        betMedal = reader.ReadPackInt32();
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
            // The count of 3 matches the rule, index and medal pairs below.
            writer.WriteParameterCount(3);
            writer.WriteParameterCode(0);
            writer.WriteByte((byte)rule);
            writer.WriteParameterCode(1);
            writer.WriteByte(index);
            writer.WriteParameterCode(2);
            writer.WriteInt(betMedal);
        }
    }
}
