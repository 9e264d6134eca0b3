/*
 * Decodes the result of moving an item, together with that item's unique ID, from a received
 * parameter block.
 */
using Briletro;


namespace Briletro
{
    public partial class ItemDresserMoveResultParameter : ParameterPacketBase
    {
        
        /// <summary>
        /// 移動結果
        /// </summary>
        public ItemDresserMoveResult moveResult;

        /// <summary>
        /// アイテムユニークID
        /// </summary>
        public long itemUniqueId;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is dropped, and the count that follows sets how many pairs are
            // read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // The result arrives as one byte and is cast to the enum. Any byte value is
                    // accepted, including values the enum does not name.
                    case (byte)ParameterCode.MoveResult     :    moveResult    = (ItemDresserMoveResult)reader.ReadByte();                   break;
                    case (byte)ParameterCode.UID            :    itemUniqueId  = reader.ReadLong();                                          break;
                    // Codes other than the result and the ID are skipped.
                    default                                 :    reader.SkipParameter();                                                     break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
        }
    }
}
