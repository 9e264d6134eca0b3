/*
 * Holds a partner's last answer: the action ID, the question ID, the answer byte, the next
 * sequence branch and when the question was asked. Read accepts five codes in any order. Write
 * always sends four pairs and adds the timestamp as a fifth only when lastTime is set, with the
 * count chosen to match.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// PartnerActionsでサーバーに送る最後の回答と、キャラクターテーブルに保存する情報
    /// </summary>
    public partial class LastQandAParam : ParameterPacketBase
    {
        /// <summary>
        /// パートナーアクションID
        /// </summary>
        public int partnerActionId;

        /// <summary>
        /// 質問ID
        /// </summary>
        public ushort questionId;

        /// <summary>
        /// 回答
        /// </summary>
        public byte answer;

        /// <summary>
        /// 次の表現シーケンス分岐
        /// </summary>
        /// <value>The nextSequenceid.</value>
        public ushort nextSequenceid;

        /// <summary>
        /// AskされたDateTime
        /// </summary>
        /// <value>The last time.</value>
        public DateTimePacket lastTime;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and only the count controls the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.PartnerActionId          :     partnerActionId = reader.ReadPackInt32();      break;
                    // The question ID and the next sequence ID are 16-bit unsigned values read
                    // with ReadUShort, matching WriteUShort in Write.
                    case (byte)ParameterCode.QuestionId               :     questionId = reader.ReadUShort();              break;
                    case (byte)ParameterCode.Answer                   :     answer = reader.ReadByte();                    break;
                    case (byte)ParameterCode.NextSequenceid           :     nextSequenceid = reader.ReadUShort();          break;
                    // lastTime arrives as a nested DateTimePacket. If the code is absent, the
                    // field stays null on a new instance.
                    case (byte)ParameterCode.LastTime                 :     lastTime = reader.ReadParameterPacket<DateTimePacket>(); break;
                    default                                           :     reader.SkipParameter();                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // The value here is 5, or 4 when lastTime is null.
            int par = (lastTime != null) ? 5 : 4;

            // The request code and the count must come before any pair, because Read takes both
            // before it loops.
            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            // The action ID goes out through WriteInt and is read back with ReadPackInt32.
            writer.WriteParameterCode ((byte)ParameterCode.PartnerActionId);
            writer.WriteInt(partnerActionId);

            writer.WriteParameterCode ((byte)ParameterCode.QuestionId);
            // The answer sits between the two ushort values as a single byte.
            writer.WriteUShort(questionId);

            writer.WriteParameterCode ((byte)ParameterCode.Answer);
            writer.WriteByte(answer);

            writer.WriteParameterCode ((byte)ParameterCode.NextSequenceid);
            writer.WriteUShort(nextSequenceid);

            // This check must agree with the count chosen above. For example, when lastTime is
            // null the count is 4 and no fifth pair is written.
            if (lastTime != null)
            {
                writer.WriteParameterCode ((byte)ParameterCode.LastTime);
                writer.WriteParameterPacket(lastTime);
            }
        }
    }
}
