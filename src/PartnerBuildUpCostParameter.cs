/*
 * Holds one item used as a cost for a partner build-up: the item's unique ID and how many of it
 * are used. The constructor sets both fields. Write tags the values with this class's private
 * RequestParameterCode enum, with 0 for the ID and 1 for the count. Read matches incoming tags
 * against ParameterCode instead.
 */
using System.Collections.Generic;
using Briletro;


namespace Briletro
{
    /// <summary>
    /// パートナーのビルドアップ消費アイテムパケットパーサー
    /// </summary>
    public partial class PartnerBuildUpCostParameter : ParameterPacketBase
    {
        /// <summary>
        /// 送信用パラメータコード
        /// </summary>
        private enum RequestParameterCode : byte
        {
            /// <summary>
            /// These two values tag only the pairs that Write sends. The two tags Read matches come
            /// from ParameterCode, not from this enum.
            /// </summary>
            ItemUId = 0,
            Stack   = 1,
        }

        /// <summary>
        /// パートナー強化アイテムユニークID
        /// </summary>
        public long ItemUId;

        /// <summary>
        /// アイテム個数
        /// </summary>
        public int Stack;

        /// <summary>
        /// パケットパーサー
        /// </summary>
        /// <param name="itemUId"></param>
        /// <param name="stack"></param>
        public PartnerBuildUpCostParameter(long itemUId,int stack)
        {
            // The constructor assigns both fields directly, so an instance is ready for Write as
            // soon as it is built.
            ItemUId = itemUId;
            Stack = stack;
        }

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader"></param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded before the pair count is read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // The unique ID is a long and the count is a packed int. A missing code leaves
                    // the value the constructor set.
                    case (byte)ParameterCode.ItemUId       :    ItemUId       = reader.ReadLong();                        break;
                    case (byte)ParameterCode.Stack         :    Stack         = reader.ReadPackInt32();                   break;
                    // Unrecognised codes are skipped.
                    default                                :    reader.SkipParameter();                                   break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer"></param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs: item unique ID, then count.
            int par = 2;
            writer.WriteRequestCode(RequestCode.Parameter);     //< リクエストコードの指示
            writer.WriteParameterCount ((byte)par);             //< パラメータ数の指示
            // Each line writes a RequestParameterCode tag and then its value, with the ID as a
            // long.
            writer.WriteParameterCode ((byte)RequestParameterCode.ItemUId);     writer.WriteLong          (ItemUId);
            writer.WriteParameterCode ((byte)RequestParameterCode.Stack);       writer.WriteInt           (Stack);
        }
    }
}
