/*
 * Describes one login bonus entry: an item ID with a stack count, amounts of Gold, Gem and
 * KariGold, a title, a message, a day count, build-up and limit-break values, and casino medals.
 * Read accepts eleven codes in any order. Write sends the first eight of them, leaving out
 * BuildUp, LimitBreak and CasinoMedal. LoginBonusParameter carries this class as its Contents
 * packet.
 */
using Briletro;

namespace Briletro
{
    /// <summary>
    /// ログインボーナス情報
    /// </summary>
    public partial class LoginBonusCatalogParameter : ParameterPacketBase
    {
        /// <summary>
        /// ItemId
        /// </summary>
        public int ItemMstId;

        /// <summary>
        /// 重ね数
        /// </summary>
        public int ItemStack;

        /// <summary>
        /// Gold
        /// </summary>
        public int Gold;

        /// <summary>
        /// Gem
        /// </summary>
        public int Gem;

        /// <summary>
        /// 仮ゴールド
        /// </summary>
        public int KariGold;

        /// <summary>
        /// stringタイトル
        /// </summary>
        public string Title;

        /// <summary>
        /// stringお知らせ
        /// </summary>
        public string Message;

        /// <summary>
        ///  継続日数中断日数
        /// </summary>
        public int DaysCount;

        /// <summary>
        /// ビルドアップ値
        /// </summary>
        public int BuildUp;

        /// <summary>
        /// リミットブレイク値
        /// </summary>
        public int LimitBreak;

        /// <summary>
        /// カジノメダル
        /// </summary>
        public int CasinoMedal;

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
                // Each known code fills one field. A code that does not arrive leaves its field at
                // its prior value, which is 0 or null on a new instance.
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.ItemMstId                         :  ItemMstId   = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.ItemStack                         :  ItemStack   = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.Gold                              :  Gold        = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.Gem                               :  Gem         = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.KariGold                          :  KariGold    = reader.ReadPackInt32();    break;
                    // Title and Message are the only string values and are read with ReadString.
                    case (byte)ParameterCode.Title                             :  Title       = reader.ReadString();       break;
                    case (byte)ParameterCode.Message                           :  Message     = reader.ReadString();       break;
                    case (byte)ParameterCode.DaysCount                         :  DaysCount   = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.BuildUp                           :  BuildUp     = reader.ReadPackInt32();    break;
                    case (byte)ParameterCode.LimitBreak                        :  LimitBreak  = reader.ReadPackInt32();    break;
                    // BuildUp, LimitBreak and CasinoMedal are only ever filled here, because Write
                    // does not send them.
                    case (byte)ParameterCode.CasinoMedal                       :  CasinoMedal = reader.ReadPackInt32();    break;
                    // Unknown codes are skipped so that the rest of the block stays aligned.
                    default                                                    :  reader.SkipParameter();                  break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Eight pairs follow: ItemMstId, ItemStack, Gold, Gem, KariGold, Title, Message and
            // DaysCount.
            int par = 8;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.ItemMstId);
            // The numeric values go out through WriteInt and are read back with ReadPackInt32.
            writer.WriteInt(ItemMstId);

            writer.WriteParameterCode((byte)ParameterCode.ItemStack);
            writer.WriteInt(ItemStack);

            writer.WriteParameterCode((byte)ParameterCode.Gold);
            writer.WriteInt(Gold);

            writer.WriteParameterCode((byte)ParameterCode.Gem);
            writer.WriteInt(Gem);

            writer.WriteParameterCode((byte)ParameterCode.KariGold);
            writer.WriteInt(KariGold);
            
            writer.WriteParameterCode((byte)ParameterCode.Title);
            // Title and Message go out with WriteString and can be null if never set.
            writer.WriteString(Title);

            writer.WriteParameterCode((byte)ParameterCode.Message);
            writer.WriteString(Message);

            writer.WriteParameterCode((byte)ParameterCode.DaysCount);
            // DaysCount is the eighth and last pair, so the count above stays at 8.
            writer.WriteInt(DaysCount);
        }
    }
}
