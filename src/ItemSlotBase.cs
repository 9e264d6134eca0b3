/*
 * Holds one slot on an item: the unique ID of a jewel, a slot type byte and an open flag. Read
 * accepts the three pairs in any order, and Write sends all three. ItemDataPacketParameter reads
 * arrays of this class.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// アイテムのスロット情報
    /// </summary>
    public partial class ItemSlotBase : ParameterPacketBase
    {
        /// <summary>
          /// 宝石のユニークID
          /// </summary>
        public long JewelUID;
        
        /// <summary>
        /// スロットタイプ
        /// </summary>
        public byte SlotType;
        
        /// <summary>
        /// 開閉判定
        /// </summary>
        public bool OpenFlg;
        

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
                    // The jewel ID is a long, the slot type a raw byte and the open flag a bool.
                    // Each has a matching write call below.
                    case (byte)ParameterCode.JewelUID    :    JewelUID  = reader.ReadLong();         break;
                    case (byte)ParameterCode.SlotType    :    SlotType  = reader.ReadByte();         break;
                    case (byte)ParameterCode.OpenFlg     :    OpenFlg   = reader.ReadBool();         break;
                    // Codes outside these three are skipped.
                    default                          :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Three pairs: jewel ID, slot type and open flag, in that order.
            int par = 3;
            
            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示
            
            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.JewelUID);
            writer.WriteLong(JewelUID);
            writer.WriteParameterCode((byte)ParameterCode.SlotType);
            // SlotType is written as a single byte, the same width that ReadByte takes back.
            writer.WriteByte(SlotType);
            writer.WriteParameterCode((byte)ParameterCode.OpenFlg);
            writer.WriteBool(OpenFlg);
        }
    }
}
