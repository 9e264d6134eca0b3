/*
 * Pairs an item's unique ID with one property byte. Tags come from the class's own private
 * ParameterCode enum: 0 for the ID and 1 for the property. Read accepts both pairs in any order,
 * and Write sends both, the ID first.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// アイテムユニークIDとプロパティ
    /// </summary>
    public class ItemUniqueIdWithPropertyParameter : ParameterPacketBase
    {
        /// <summary>
        /// アイテムプロパティー
        /// </summary>
        public enum ItemProperty : byte
        {
            /// <summary>
            /// ロックアイテム
            /// </summary>
            Locked  = 1,
        }

        /// <summary>
        /// パラメータコード
        /// </summary>
        private enum ParameterCode : byte
        {
            /// <summary>
            /// Because this enum is nested in the class, it hides any outer ParameterCode here, so
            /// both Read and Write use these two values.
            /// </summary>
            ItemUniqueId = 0,
            Property     = 1,
        }
        
        /// <summary>
        /// アイテムユニークID
        /// </summary>
        public long ItemUniqueId;

        /// <summary>
        /// アイテムプロパティー
        /// </summary>
        public byte Property;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and the count sets the loop length.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case (byte) ParameterCode.ItemUniqueId                         :  ItemUniqueId   = reader.ReadLong();      break;
                    // Property is kept as a raw byte. For example, ItemProperty.Locked has the
                    // value 1.
                    case (byte) ParameterCode.Property                             :  Property = reader.ReadByte();           break;
                    default                                                        :  reader.SkipParameter();                  break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Two pairs follow, ID first and then the property byte.
            int par = 2;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示
            
            writer.WriteParameterCode ((byte)ParameterCode.ItemUniqueId);
            writer.WriteLong          (ItemUniqueId);

            writer.WriteParameterCode ((byte)ParameterCode.Property);
            writer.WriteByte          (Property);
        }
    }
}
