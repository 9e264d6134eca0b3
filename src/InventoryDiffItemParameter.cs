/*
 * Carries an inventory change as three arrays of item records: items gained, items lost and items
 * changed. Read walks a counted list of code/value pairs and fills whichever of the three arrays
 * it finds. Write always sends all three, each as a nested array of ItemDataPacketParameter.
 */
using Briletro;


namespace Briletro
{
    public partial class InventoryDiffItemParameter : ParameterPacketBase
    {
        /// <summary>
        /// 獲得アイテムセット
        /// </summary>
        public ItemDataPacketParameter[] InventoryGet;

        /// <summary>
        /// 喪失アイテムセット
        /// </summary>
        public ItemDataPacketParameter[] InventoryLose;

        /// <summary>
        /// 変更アイテムセット
        /// </summary>
        public ItemDataPacketParameter[] InventoryChange;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is read and discarded. Only the pair count that follows controls
            // the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                // Pairs may arrive in any order. An array whose code never appears keeps its
                // previous value, which is null on a new instance. A repeated code replaces the
                // earlier array.
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.InventoryGet                    :     InventoryGet                  = reader.ReadParameterPacketArray<ItemDataPacketParameter>();      break;
                    case (byte)ParameterCode.InventoryLose                   :     InventoryLose                 = reader.ReadParameterPacketArray<ItemDataPacketParameter>();      break;
                    case (byte)ParameterCode.InventoryChange                 :     InventoryChange               = reader.ReadParameterPacketArray<ItemDataPacketParameter>();      break;

                    // Unknown codes are skipped, so the pairs after them are still read in step.
                    default                        :     reader.SkipParameter();                                        break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Three pairs follow. All three arrays must be non-null before Write, since each one's
            // Length is read.
            int par = 3;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.InventoryGet);
            writer.WriteParameterPacketArray<ItemDataPacketParameter>(InventoryGet, 0, InventoryGet.Length);
            writer.WriteParameterCode((byte)ParameterCode.InventoryLose);
            writer.WriteParameterPacketArray<ItemDataPacketParameter>(InventoryLose, 0, InventoryLose.Length);
            writer.WriteParameterCode((byte)ParameterCode.InventoryChange);
            writer.WriteParameterPacketArray<ItemDataPacketParameter>(InventoryChange, 0, InventoryChange.Length);
        }
    }
}
