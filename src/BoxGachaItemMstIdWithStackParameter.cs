/*
 * Pairs one gacha item master id (code 0) with a stack count (code 1) and moves them through the
 * tagged parameter stream. Read fills whichever of the two codes arrive and skips any others;
 * Write always sends both as packed ints.
 */
namespace Briletro
{
    /// <summary>
    /// ボックスガチャ・アイテムMstIdごとのスタックパラメーター
    /// </summary>
    public class BoxGachaItemMstIdWithStackParameter : ParameterPacketBase
    {
        public int gachaItemMstId;    // ガチャアイテムMstId
        public int Stack;   // スタック 

        public BoxGachaItemMstIdWithStackParameter() { }
        /// <summary>
        /// A field whose code does not arrive keeps its earlier value; if a code repeats, its last
        /// value wins.
        /// </summary>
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
                        gachaItemMstId = reader.ReadPackInt32();
                        break;
                    case 1:
                        Stack = reader.ReadPackInt32();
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
            // The count of 2 must match the two pairs written below.
            writer.WriteParameterCount(2);

            writer.WriteParameterCode(0);
            writer.WritePackInt32(gachaItemMstId);
            writer.WriteParameterCode(1);
            writer.WritePackInt32(Stack);
        }
    }

}
