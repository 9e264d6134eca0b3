/*
 * Holds one notice board post: its text, whether the current player wrote it, the author's name
 * and the author's character ID. Read accepts all four codes in any order. Write always sends the
 * first three pairs and adds the character ID only when IsNetworkVersionLater(36) returns true.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// 掲示板書き込みパケット
    /// </summary>
    public partial class NoticeBoardTextParameter : ParameterPacketBase
    {
        /// <summary>
        /// テキスト
        /// </summary>
        public string Text;

        /// <summary>
        /// 自分が書き込んだテキストか
        /// </summary>
        public bool WrittenByMe;

        /// <summary>
        /// 書き込んだ人の名前
        /// </summary>
        public string Name;

        /// <summary>
        /// 書き込んだ人のキャラクターID
        /// </summary>
        public int CharacterId;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the pair count drives the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case (byte) ParameterCode.Text          : Text          = reader.ReadString(); break;
                    case (byte) ParameterCode.WrittenByMe   : WrittenByMe   = reader.ReadBool(); break;
                    case (byte) ParameterCode.Name          : Name          = reader.ReadString(); break;
                    // The character ID arrives as a packed int. If it is absent, for example
                    // because the sender used the three-pair layout, it stays 0 on a new instance.
                    case (byte) ParameterCode.CharacterId   : CharacterId   = reader.ReadPackInt32(); break;
                    default                                 : reader.SkipParameter(); break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // The request code goes first in both layouts.
            writer.WriteRequestCode(RequestCode.Parameter);         //< リクエストコードの指示

            // This version check chooses the count, and the check further down chooses whether the
            // fourth pair is written. Both must give the same answer, or the count will not match
            // the pairs sent.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(36))
            {
                writer.WriteParameterCount(4);                      //< パラメータ数の指示
            }
            else
            {
                writer.WriteParameterCount(3);                //< パラメータ数の指示
            }

            // Text, the written-by-me flag and the name are sent in every layout, in this order.
            writer.WriteParameterCode((byte)ParameterCode.Text);
            writer.WriteString(Text);
            writer.WriteParameterCode((byte)ParameterCode.WrittenByMe);
            writer.WriteBool(WrittenByMe);
            writer.WriteParameterCode((byte)ParameterCode.Name);
            writer.WriteString(Name);
            
            // The same check as the one on the count decides whether the character ID pair is
            // written.
            if (GlobalData.gameConfigData.IsNetworkVersionLater(36))
            {
                writer.WriteParameterCode((byte)ParameterCode.CharacterId);
                writer.WriteInt(CharacterId);
            }
        }
    }
}
