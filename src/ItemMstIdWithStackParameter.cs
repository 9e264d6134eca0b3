/*
 * Pairs an item master data ID with its stack limit. Read decodes both from code-tagged pairs as
 * packed ints. Write sends both pairs with a count of two, the ID first.
 */
using System.Collections.Generic;
using Briletro;


namespace Briletro
{
    /// <summary>
    /// アイテムマスターデータIDと重ね制限値
    /// </summary>
    public partial class ItemMstIdWithStackParameter : ParameterPacketBase
    {
        /// <summary>
        /// アイテムマスターデータID
        /// </summary>
        public int ItemMstId;

        /// <summary>
        /// 重ね制限値
        /// </summary>
        public int Stack;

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
                    // Either code may come first. A code that is absent leaves its field at its
                    // previous value, 0 on a new instance.
                    case (byte) ParameterCode.ItemMstId     :   ItemMstId    = reader.ReadPackInt32();               break;
                    case (byte) ParameterCode.Stack         :   Stack        = reader.ReadPackInt32();               break;
                    // Unknown codes are skipped so that the loop stays aligned with the pairs.
                    default                                 :   reader.SkipParameter();                              break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs follow: master ID, then stack limit.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示
            
            writer.WriteParameterCode ((byte)ParameterCode.ItemMstId);
            // Both values go out through WriteInt.
            writer.WriteInt           (ItemMstId);

            writer.WriteParameterCode ((byte)ParameterCode.Stack);
            writer.WriteInt           (Stack);
        }
    }
}
