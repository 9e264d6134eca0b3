/*
 * Describes a job quest: the quest ID, the job it belongs to and how it was offered. Read accepts
 * all three pairs in any order, with the offer type as one byte cast to JobQuestOfferType. Write
 * sends two pairs, the quest ID and the job ID.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// ジョブクエストパラメータ
    /// </summary>
    public partial class JobQuestParameter : ParameterPacketBase
    {
        /// <summary>
        /// クエストID
        /// </summary>
        public int QuestId;

        /// <summary>
        /// ジョブ
        /// </summary>
        public int JobId;

        /// <summary>
        /// クエスト付与タイプ
        /// </summary>
        public JobQuestOfferType offerType;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the pair count sets the loop length.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.QuestId                            : QuestId   = reader.ReadPackInt32(); break;
                    case (byte)ParameterCode.JobId                              : JobId     = reader.ReadPackInt32(); break;
                    // Any byte value becomes a JobQuestOfferType through the cast, even one the
                    // enum does not define.
                    case (byte)ParameterCode.OfferType                          : offerType = (JobQuestOfferType)reader.ReadByte();    break;
                    default                                                     : reader.SkipParameter();   break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // The count is 2 because Write sends only QuestId and JobId.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);     //< リクエストコードの指示
            writer.WriteParameterCount ((byte)par);             //< パラメータ数の指示
            // Each line writes a code and then its int value, quest ID first.
            writer.WriteParameterCode ((byte)ParameterCode.QuestId);            writer.WriteInt(QuestId);
            writer.WriteParameterCode ((byte)ParameterCode.JobId);              writer.WriteInt(JobId);
        }
    }
}
