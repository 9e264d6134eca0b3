/*
 * Describes one login bonus: a box ID, a bonus type, the catalog entry it grants and a card ID.
 * Read accepts the four codes in any order. Write picks its layout from GlobalData.gameConfigData.
 * When IsNetworkVersionLater(8) returns true, it sends four pairs with the card ID. Otherwise it
 * sends three pairs without it.
 */
using Briletro;


namespace Briletro
{
    /// <summary>
    /// ログインボーナス情報
    /// </summary>
    public partial class LoginBonusParameter : ParameterPacketBase
    {
        /// <summary>
        /// ログインボーナスID
        /// </summary>
        public long BoxId;

        /// <summary>
        /// ログインボーナス種別(月 or 年)
        /// </summary>
        public LoginBonusType BonusType;

        /// <summary>
        /// ログインボーナスカタログ
        /// </summary>
        public LoginBonusCatalogParameter Contents;

        /// <summary>
        /// 季節カード　カードID
        /// </summary>
        public int CardID = -1;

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
                    case (byte)ParameterCode.BoxId                         :  BoxId        = reader.ReadLong();                            break;
                    // The bonus type comes in as one byte and is cast to LoginBonusType.
                    case (byte)ParameterCode.BonusType                     :  BonusType    = (LoginBonusType)reader.ReadByte();            break;
                    case (byte)ParameterCode.Contents                      :  Contents     = reader.ReadParameterPacket<LoginBonusCatalogParameter>();break;
                    // CardID starts at -1 and keeps that value when the code is absent. When the
                    // code is present, ReadByte gives a value from 0 to 255.
                    case (byte)ParameterCode.CardID                        :  CardID       = reader.ReadByte();                            break;
                    default                                                :  reader.SkipParameter();                                      break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // The request code is the same in both layouts. Only the count and the set of pairs
            // differ.
            writer.WriteRequestCode(RequestCode.Parameter);

            // CardIDパラメータ追加
            if (GlobalData.gameConfigData.IsNetworkVersionLater(8))
            {
                // Four pairs: box ID, bonus type, card ID and contents.
                writer.WriteParameterCount(4);

                writer.WriteParameterCode((byte)ParameterCode.BoxId);
                writer.WriteLong(BoxId);

                writer.WriteParameterCode((byte)ParameterCode.BonusType);
                writer.WriteByte((byte)BonusType);

                writer.WriteParameterCode((byte)ParameterCode.CardID);
                // The cast keeps the low eight bits, so the default of -1 goes out as 255 in C#'s
                // default unchecked context.
                writer.WriteByte((byte)CardID);

                writer.WriteParameterCode((byte)ParameterCode.Contents);
                // Contents is written as a nested packet, with its own eight pairs from
                // LoginBonusCatalogParameter.Write.
                writer.WriteParameterPacket(Contents);
            }
            else
            {
                // Three pairs: the same as the other branch, but without the card ID.
                writer.WriteParameterCount(3);

                writer.WriteParameterCode((byte)ParameterCode.BoxId);
                writer.WriteLong(BoxId);

                writer.WriteParameterCode((byte)ParameterCode.BonusType);
                writer.WriteByte((byte)BonusType);

                writer.WriteParameterCode((byte)ParameterCode.Contents);
                writer.WriteParameterPacket(Contents);
            }
        }
    }
}
