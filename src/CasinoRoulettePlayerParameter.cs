/*
 * Describes one roulette player: an id, a name, an array of bets and a medal total, under codes
 * 0–3. The bets are nested CasinoRouletteBetPointParameter packets, read and written as a packet
 * array, so each element runs its own Read or Write. Write sends all four codes and needs the bet
 * array to be set.
 */
namespace Briletro
{
    /// <summary>カジノルーレットのプレイヤーのパラメータ</summary>
    public class CasinoRoulettePlayerParameter : ParameterPacketBase
    {
        /// <summary>キャラクターＩＤ</summary>
        public int characterId;
        /// <summary>キャラクタ名</summary>
        public string characterName;
        /// <summary>ベットしてるポイント情報</summary>
        public CasinoRouletteBetPointParameter[] betPoint;
        /// <summary>保持メダル数</summary>
        public int totalMedal;

        public CasinoRoulettePlayerParameter() { }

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
                        characterId = reader.ReadPackInt32();
                        break;
                    case 1:
                        characterName = reader.ReadString();
                        break;
                    case 2:
                        // The whole bet array is replaced with the one built by the reader; each
                        // of its elements is filled by CasinoRouletteBetPointParameter.Read.
                        betPoint = reader.ReadParameterPacketArray<CasinoRouletteBetPointParameter>();
                        break;
                    case 3:
                        totalMedal = reader.ReadPackInt32();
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
            // The count of 4 matches the four pairs written below.
            writer.WriteParameterCount(4);
            writer.WriteParameterCode(0);
            writer.WriteInt(characterId);
            writer.WriteParameterCode(1);
            writer.WriteString(characterName);
            writer.WriteParameterCode(2);
            // betPoint must be non-null because its Length is read; every element from index 0 to
            // the end is written in order.
            writer.WriteParameterPacketArray<CasinoRouletteBetPointParameter>(betPoint,0,betPoint.Length);
            writer.WriteParameterCode(3);
            writer.WriteInt(totalMedal);
        }
    }
}
