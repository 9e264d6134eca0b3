/*
 * Holds one item record: IDs, build-up level, stack size, experience, limit break, lock flag,
 * accessory values, custom display settings, slots and two timestamps. Read accepts twelve codes
 * in any order. Write sends ten pairs, leaving out Slot and Locked. Other packets nest this class
 * in arrays, for example the inventory difference and bag classes.
 */
using System.Collections.Generic;
using System.Collections;
using Briletro;


namespace Briletro
{
    public partial class ItemDataPacketParameter : ParameterPacketBase
    {
        /// <summary>
        /// アイテムユニークID
        /// </summary>
        public long itemUniqueId;

        /// <summary>
        /// アイテムID
        /// </summary>
        public int itemId;

        /// <summary>
        /// 強化度
        /// </summary>
        public int buildup;

        /// <summary>
        /// 経験値値
        /// </summary>
        public int Exp;



        /// <summary>
        /// Read fills this from the LimitBreak code as a packed int, and Write sends it as the last
        /// pair.
        /// </summary>
        public int LimitBreak;

        /// <summary>
        /// ロック状態  trueの場合はロック状態
        /// </summary>
        public bool Locked;

        /// <summary>
        /// 現在のアイテム数
        /// </summary>
        public int itemStack;

        /// <summary>
        /// アクセサリの特殊能力用値
        /// </summary>
        public float[] accessoryValues;

        /// <summary>
        /// カスタマイズ済みのアイテム
        /// </summary>
        public ItemCustomBase[] Custom;

        /// <summary>
        /// インベントリ差分用のスロットデータ
        /// </summary>
        public ItemSlotBase[] Slot;

        /// <summary>
        /// 取得日時
        /// </summary>
        public DateTimePacket obtainedTime;

        /// <summary>
        /// 使った日
        /// </summary>
        public DateTimePacket usedTime;

        /// <summary>
        /// 取り出し用バッファよりデータを取得
        /// </summary>
        /// <param name="reader">クラス化データ</param>
        public override void Read(NetworkReader reader)
        {
            // The leading code is discarded, and only the pair count drives the loop.
            reader.ReadEventCode();
            int iParameterCount = reader.ReadParameterCount();
            for (int i = 0; i < iParameterCount; i++)
            {
                // Any code not present leaves its field unchanged, so on a new instance the arrays
                // and timestamps stay null and the numbers stay 0.
                switch (reader.ReadParameterCode())
                {
                    case (byte)ParameterCode.UniqueId       :    itemUniqueId  = reader.ReadLong();                                                  break;
                    case (byte)ParameterCode.Id             :    itemId        = reader.ReadPackInt32();                                             break;
                    case (byte)ParameterCode.Buildup        :    buildup       = reader.ReadPackInt32();                                             break;
                    case (byte)ParameterCode.Stack          :    itemStack     = reader.ReadPackInt32();                                             break;
                    // Accessory values arrive as a float array. Custom and Slot arrive as arrays
                    // of nested packets.
                    case (byte)ParameterCode.AccessoryValues:    accessoryValues = reader.ReadFloatArray();                                          break;
                    case (byte)ParameterCode.ObtainedTime   :    obtainedTime = reader.ReadParameterPacket<DateTimePacket>();                        break;
                    case (byte)ParameterCode.UsedTime       :    usedTime     = reader.ReadParameterPacket<DateTimePacket>();                        break;
                    case (byte)ParameterCode.Custom         :    Custom  = reader.ReadParameterPacketArray< ItemCustomBase >();                      break;
                    // Slot and Locked are read here but are not among the ten pairs Write sends.
                    case (byte)ParameterCode.Slot           :    Slot    = reader.ReadParameterPacketArray< ItemSlotBase >();                        break;
                    case (byte)ParameterCode.Exp            :    Exp           = reader.ReadPackInt32();                                             break;
                    case (byte)ParameterCode.LimitBreak     :    LimitBreak    = reader.ReadPackInt32();                                             break;
                    case (byte)ParameterCode.Locked         :    Locked        = reader.ReadBool();                                                  break;
                    // Unknown codes are skipped so that the pairs after them are still decoded in
                    // step.
                    default                          :    reader.SkipParameter();                                                                            break;
                }
            }
        }

        /// <summary>
        /// 書き込み用バッファデータを作成
        /// </summary>
        /// <param name="writer">クラス化データ</param>
        public override void Write(NetworkWriter writer)
        {
            // Ten pairs follow: UniqueId, Id, Buildup, Stack, AccessoryValues, Custom,
            // ObtainedTime, UsedTime, Exp and LimitBreak.
            int par = 10;

            writer.WriteRequestCode(RequestCode.Parameter);    //< リクエストコードの指示

            writer.WriteParameterCount ((byte)par);                              //< パラメータ数の指示

            writer.WriteParameterCode((byte)ParameterCode.UniqueId);
            writer.WriteLong(itemUniqueId);

            writer.WriteParameterCode((byte)ParameterCode.Id);
            // The item ID, build-up and stack are written with WriteInt.
            writer.WriteInt(itemId);

            writer.WriteParameterCode((byte)ParameterCode.Buildup);
            writer.WriteInt(buildup);

            writer.WriteParameterCode((byte)ParameterCode.Stack);
            writer.WriteInt(itemStack);

            writer.WriteParameterCode((byte)ParameterCode.AccessoryValues);
            // A start of 0 and the array's length are passed here, so all accessory values go out
            // with the item.
            writer.WriteFloatArray(accessoryValues, 0, accessoryValues == null ? 0 : accessoryValues.Length);

            writer.WriteParameterCode((byte)ParameterCode.Custom);
            // Custom must be non-null, because its Length is read to send every settings packet.
            writer.WriteParameterPacketArray<ItemCustomBase>(Custom, 0, Custom.Length);

            writer.WriteParameterCode((byte)ParameterCode.ObtainedTime);
            // Both timestamps go out as nested DateTimePacket objects, obtained time first.
            writer.WriteParameterPacket(obtainedTime);

            writer.WriteParameterCode((byte)ParameterCode.UsedTime);
            writer.WriteParameterPacket(usedTime);

            writer.WriteParameterCode((byte)ParameterCode.Exp);
            writer.WriteInt(Exp);

            writer.WriteParameterCode((byte)ParameterCode.LimitBreak);
            // LimitBreak closes the block.
            writer.WriteInt(LimitBreak);
        }
    }
}
