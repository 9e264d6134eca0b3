/*
 * Pairs an item's unique ID with a stack count. Set fills both fields in one call. Read decodes
 * the ID as a long and the count as a packed int. Write sends both pairs, ID first.
 */
using System.Collections.Generic;
using Briletro;


namespace Briletro
{
    /// <summary>
    /// アイテムユニークIDと重ね数
    /// </summary>
    public partial class ItemUniqueIdWithStackParameter : ParameterPacketBase
    {
        /// <summary>
        /// アイテムユニークID
        /// </summary>
        public long ItemUniqueId;

        /// <summary>
        /// 重ね数
        /// </summary>
        public int Stack;

        /// <summary>
        /// 重ね数のセッターイニシャライザ
        /// </summary>
        /// <param name="itemUId">アイテムユニークId</param>
        /// <param name="stack">重ね数</param>
        public void Set(long itemUId, int stack)
        {
            // Set only assigns the two fields. Nothing is sent until Write is called.
            ItemUniqueId = itemUId;
            Stack = stack;
        }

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
                    case (byte) ParameterCode.ItemUniqueId  :  ItemUniqueId   = reader.ReadLong();      break;
                    // The stack count arrives as a packed int. A missing code leaves the current
                    // value, 0 on a new instance.
                    case (byte) ParameterCode.Stack         :  Stack          = reader.ReadPackInt32(); break;
                    default                                 :  reader.SkipParameter();                  break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs: unique ID, then stack count.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示
            
            writer.WriteParameterCode ((byte)ParameterCode.ItemUniqueId);
            writer.WriteLong          (ItemUniqueId);

            writer.WriteParameterCode ((byte)ParameterCode.Stack);
            // The stack count goes out through WriteInt.
            writer.WriteInt           (Stack);
        }
    }
}
