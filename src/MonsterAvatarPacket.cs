/*
 * Describes a monster: its ID and a list of individual entries. Even a single monster uses a list.
 * Read decodes the ID as a packed int and the list as an int array, in any order. Write sends both
 * pairs, ID first.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// モンスターパケット
    /// </summary>
    public partial class MonsterAvatarPacket : ParameterPacketBase
    {
        /// <summary>
        /// モンスターID
        /// </summary>
        public int monsterId;

        /// <summary>
        /// 敵組み合わせ , 単体でも配列
        /// </summary>
        public int[] monsterIndividuals;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the count decides how many pairs are read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.MonsterId                                     :      monsterId = reader.ReadPackInt32();  break;
                    // The individuals arrive as an int array. If the code is missing, the field
                    // stays null on a new instance.
                    case (byte)ParameterCode.MonsterIndividuals                            :      monsterIndividuals = reader.ReadIntArray();break;
                    // Other codes are skipped so the loop stays in step with the block.
                    default                                                                :      reader.SkipParameter();break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs: monster ID and individuals.
            int par = 2;

            //--------------
            // リクエストコードの指示
            //--------------
            writer.WriteRequestCode(RequestCode.Parameter);

            //--------------
            // パラメータ数の指示
            //--------------
            writer.WriteParameterCount((byte) par);

            writer.WriteParameterCode((byte)ParameterCode.MonsterId);
            // The ID goes out with WritePackInt32, the counterpart of ReadPackInt32 in Read.
            writer.WritePackInt32(monsterId);
            writer.WriteParameterCode((byte)ParameterCode.MonsterIndividuals);
            // monsterIndividuals must be non-null, because its Length is read to send the whole
            // array.
            writer.WriteIntArray(monsterIndividuals, 0, monsterIndividuals.Length);
        }
    }
}
