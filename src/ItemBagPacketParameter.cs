/*
 * Holds a bag's capacity together with the item records stored in it. Read takes the capacity as a
 * packed int and the records as a nested array. Write sends the same two pairs, with the capacity
 * first.
 */
using Briletro;


namespace Briletro
{
    public partial class ItemBagPacketParameter : ParameterPacketBase
    {
        /// <summary>
        /// バック容量
        /// </summary>
        public int bagMax;

        /// <summary>
        /// 倉庫アイテム
        /// </summary>
        public ItemDataPacketParameter[] itemDatas;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the pair count drives the loop below.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Codes may arrive in either order. A missing code leaves its field unchanged:
                    // 0 for bagMax, null for itemDatas on a new instance.
                    case (byte)ParameterCode.BagMax      :     bagMax       = reader.ReadPackInt32();                                        break;
                    case (byte)ParameterCode.ItemDatas   :     itemDatas    = reader.ReadParameterPacketArray<ItemDataPacketParameter>();    break;
                    default                              :     reader.SkipParameter();                                                               break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs follow: the capacity and the item array.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.BagMax);
            // The capacity uses WritePackInt32, the counterpart of the ReadPackInt32 call in Read.
            writer.WritePackInt32(bagMax);

            writer.WriteParameterCode((byte)ParameterCode.ItemDatas);
            // itemDatas must be non-null, because its Length is read to send every record.
            writer.WriteParameterPacketArray<ItemDataPacketParameter>(itemDatas, 0, itemDatas.Length);
        }
    }
}
