/*
 * Records one entry of job history: the job ID, its level and its experience. Read decodes the
 * three values from code-tagged pairs as packed ints. Write sends all three with WritePackInt32 in
 * the order ID, level, experience.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// ジョブ履歴
    /// </summary>
    public partial class JobHistoryParam : ParameterPacketBase
    {
        /// <summary>
        /// ジョブ
        /// </summary>
        public int JobId;

        /// <summary>
        /// レベル
        /// </summary>
        public int JobLv;

        /// <summary>
        /// ジョブ経験値
        /// </summary>
        public int JobExp;
        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the following count sets how many pairs are read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Pairs may come in any order. An absent code leaves its field unchanged.
                    case (byte)ParameterCode.JobId    :     JobId    = reader.ReadPackInt32();      break;
                    case (byte)ParameterCode.JobLv    :     JobLv    = reader.ReadPackInt32();      break;
                    case (byte)ParameterCode.JobExp   :     JobExp   = reader.ReadPackInt32();      break;
                    // Unrecognised codes are skipped so the rest of the block is still read
                    // correctly.
                    default                          :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Three pairs follow, one for each field.
            int par = 3;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.JobId);
            // WritePackInt32 is used for each value, the counterpart of ReadPackInt32 in Read.
            writer.WritePackInt32(JobId);
            writer.WriteParameterCode((byte)ParameterCode.JobLv);
            writer.WritePackInt32(JobLv);
            writer.WriteParameterCode((byte)ParameterCode.JobExp);
            writer.WritePackInt32(JobExp);

        }
    }
}
