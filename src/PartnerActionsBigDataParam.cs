/*
 * Carries a partner's answer history as a byte array, together with a count of answers. Read
 * decodes both from code-tagged pairs in any order. Write sends the history first and then the
 * count.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// PartnerActionsで行う回答履歴の受け渡し用パラメータークラス
    /// </summary>
    public partial class PartnerActionsBigDataParam : ParameterPacketBase
    {
        /// <summary>
        /// 回答履歴
        /// </summary>
        public byte[] answers;

        /// <summary>
        /// 別質問をしてくるとき回答件数
        /// </summary>
        public int number;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the count that follows controls the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // The history arrives as one byte array. A missing code leaves answers null on
                    // a new instance.
                    case (byte)ParameterCode.Answers                     :     answers = reader.ReadByteArray();             break;
                    case (byte)ParameterCode.Number                      :     number = reader.ReadPackInt32();              break;
                    // Unknown codes are skipped to keep later pairs aligned.
                    default                                              :     reader.SkipParameter();                       break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs: answer history and count.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示
            
            writer.WriteParameterCode ((byte)ParameterCode.Answers);
            // answers must be non-null, since its Length is read to send every byte.
            writer.WriteByteArray(answers, 0, answers.Length);

            writer.WriteParameterCode ((byte)ParameterCode.Number);
            writer.WriteInt(number);
        }
    }
}
