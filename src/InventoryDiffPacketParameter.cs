/*
 * Describes an inventory change as three single trade records: gained, lost and changed. Each
 * record is a nested TradePacketParameter. Read fills them from code-tagged pairs in any order,
 * and Write always sends all three with a count of three.
 */
using Briletro;


namespace Briletro
{
    public partial class InventoryDiffPacketParameter : ParameterPacketBase
    {
        /// <summary>
        /// 変化アイテム
        /// </summary>
        public TradePacketParameter ItemGet;

        /// <summary>
        /// 変化アイテム
        /// </summary>
        public TradePacketParameter ItemLose;
        
        /// <summary>
        /// 変化アイテム
        /// </summary>
        public TradePacketParameter ItemChange;
            
        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is consumed and dropped, and the count that follows sets how many
            // pairs are read.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Each case decodes a complete nested packet, so the reader moves past that
                    // record's own pairs before it reads the next code.
                    case (byte)ParameterCode.ItemGet      :     ItemGet      = reader.ReadParameterPacket<TradePacketParameter>();      break;
                    case (byte)ParameterCode.ItemLose     :     ItemLose     = reader.ReadParameterPacket<TradePacketParameter>();      break;
                    case (byte)ParameterCode.ItemChange   :     ItemChange   = reader.ReadParameterPacket<TradePacketParameter>();      break;
                    // A code outside the three known ones is skipped, which keeps later pairs in
                    // step.
                    default                               :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Three matches the three pairs below. If the count and the pairs differ, the reader's
            // loop falls out of step.
            int par = 3;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.ItemGet);
            // Each record is written as a nested packet. A field never set stays null and is
            // passed to WriteParameterPacket as it is.
            writer.WriteParameterPacket(ItemGet);
            writer.WriteParameterCode((byte)ParameterCode.ItemLose);
            writer.WriteParameterPacket(ItemLose);
            writer.WriteParameterCode((byte)ParameterCode.ItemChange);
            writer.WriteParameterPacket(ItemChange);
        }
    }
}
