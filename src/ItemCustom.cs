/*
 * Pairs an item's unique ID with its customization settings, held as a nested ItemCustomBase. The
 * constructor sets both fields directly. Read decodes them from code-tagged pairs, and Write sends
 * both pairs with the ID first.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// カスタマイズ済みアイテム情報
    /// </summary>
    public partial class ItemCustom : ParameterPacketBase
    {
       /// <summary>
        /// 装備品ののユニークID
        /// </summary>
        public long ItemUniqueId;
        
       /// <summary>
        /// 属性のキー
        /// </summary>
        public ItemCustomBase BaseData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ItemUniqueId">装備品のユニークID</param>
        /// <param name="BaseData">属性のキー</param>
        public ItemCustom(long ItemUniqueId, ItemCustomBase BaseData)
        {
            // Both values are stored as given. BaseData is kept by reference, so later changes to
            // that object show up here.
            this.ItemUniqueId = ItemUniqueId;
            this.BaseData = BaseData;
        }
        
        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded before the pair count is read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // The ID is a long read with ReadLong, which matches WriteLong in Write.
                    case (byte)ParameterCode.ItemUniqueId :     ItemUniqueId = reader.ReadLong();                                    break;
                    case (byte)ParameterCode.BaseData     :     BaseData  = reader.ReadParameterPacket<ItemCustomBase>();            break;
                    // Unrecognised codes are skipped so that newer or extra pairs do not break
                    // decoding.
                    default         :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {

            // Two pairs: the unique ID and the nested settings packet.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode ((byte)ParameterCode.ItemUniqueId);
            writer.WriteLong (ItemUniqueId);

            writer.WriteParameterCode ((byte)ParameterCode.BaseData);
            // BaseData is written as a nested packet, with its own request code, count and five
            // pairs from ItemCustomBase.Write.
            writer.WriteParameterPacket(BaseData);
        }
    }
}
