/*
 * Converts three kinds of bazaar data (a listing, a sale item and a trade-in price) to and from a
 * tagged stream of code/value pairs. Each Read consumes an event code and a parameter count, then
 * loops that many times, reading a byte code and storing the value into the field that code
 * selects. Each Write emits the Parameter request code, a fixed count and the same pairs in a set
 * order. The listing type uses codes 10–16, the item type 20–23 and the trade-in type 1–3 and
 * 30–31. Every method touches only its own instance's fields.
 */
namespace Briletro
{
    /// <summary>バザーの出品情報</summary>
    public class BazarExhibitParameter : ParameterPacketBase
    {
        public long ExhibitId;          //出品id
        public int ItemMstId;           //アイテムMstId
        public int ItemNum;             //アイテム個数
        public int Price;               //出品価格
        public int BazarPrice;          //バザー価格
        public int RemainingTime;       //売上を受け取れるまでの残り時間（分）
        /// <summary>
        /// Stored as an enum but carried as a packed int; the cast in Read does not check the
        /// number, so a value outside ExhibitStateCodeParameter's members is kept as-is.
        /// </summary>
        public ExhibitStateCodeParameter State; //出品情報のステータス

        public BazarExhibitParameter() { }

        /// <summary>
        /// Fields whose codes are absent keep their current values, which are the defaults on a
        /// fresh instance, and a code that appears twice is overwritten by its later value.
        /// </summary>
        public override void Read(NetworkReader reader)
        {
            // The event code is read and discarded, but it must be consumed first so that the next
            // read lands on the parameter count.
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();

            // With a count of zero the loop body never runs and no field changes.
            for (int i = 0; i < parameterCount; i++)
            {
                byte parameterCode = reader.ReadParameterCode();
                switch (parameterCode)
                {
                    case 10:
                        // ExhibitId is the only long here, so it pairs ReadLong with the WriteLong
                        // call in Write rather than the packed int calls.
                        ExhibitId = reader.ReadLong();
                        break;
                    case 11:
                        ItemMstId = reader.ReadPackInt32();
                        break;
                    case 12:
                        ItemNum = reader.ReadPackInt32();
                        break;
                    case 13:
                        Price = reader.ReadPackInt32();
                        break;
                    case 14:
                        BazarPrice = reader.ReadPackInt32();
                        break;
                    case 15:
                        RemainingTime = reader.ReadPackInt32();
                        break;
                    case 16:
                        State = (ExhibitStateCodeParameter)reader.ReadPackInt32();
                        break;
                    default:
                        // Any code outside 10–16 sets no field and is passed to SkipParameter
                        // before the loop moves to the next code.
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(RequestCode.Parameter);
            // The count of 7 must equal the seven code/value pairs written below; adding a field
            // means changing this number, the pairs and the Read switch together.
            writer.WriteParameterCount(7);

            writer.WriteParameterCode(10);
            writer.WriteLong(ExhibitId);
            writer.WriteParameterCode(11);
            writer.WritePackInt32(ItemMstId);
            writer.WriteParameterCode(12);
            writer.WritePackInt32(ItemNum);
            writer.WriteParameterCode(13);
            writer.WritePackInt32(Price);
            writer.WriteParameterCode(14);
            writer.WritePackInt32(BazarPrice);
            writer.WriteParameterCode(15);
            writer.WritePackInt32(RemainingTime);
            writer.WriteParameterCode(16);
            // The enum is cast back to int so that it matches the ReadPackInt32 cast in Read.
            writer.WritePackInt32((int)State);
        }
    }

    /// <summary>バザーの商品情報</summary>
    public class BazarItemParameter : ParameterPacketBase
    {
        public long ExhibitId;      //出品id
        public int ItemNum;         //アイテム個数
        public int Price;           //出品価格
        public int RemainingTime;   //売上を受け取れるまでの残り時間（分）

        public BazarItemParameter() { }

        /// <summary>
        /// The codes here (20–23) do not overlap the listing type's 10–16, although ExhibitId,
        /// ItemNum, Price and RemainingTime have the same meaning as there.
        /// </summary>
        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();

            for (int i = 0; i < parameterCount; i++)
            {
                byte parameterCode = reader.ReadParameterCode();
                switch (parameterCode)
                {
                    case 20:
                        ExhibitId = reader.ReadLong();
                        break;
                    case 21:
                        ItemNum = reader.ReadPackInt32();
                        break;
                    case 22:
                        Price = reader.ReadPackInt32();
                        break;
                    case 23:
                        RemainingTime = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(RequestCode.Parameter);
            // The count of 4 matches the four pairs that follow.
            writer.WriteParameterCount(4);

            writer.WriteParameterCode(20);
            writer.WriteLong(ExhibitId);
            writer.WriteParameterCode(21);
            writer.WritePackInt32(ItemNum);
            writer.WriteParameterCode(22);
            writer.WritePackInt32(Price);
            writer.WriteParameterCode(23);
            writer.WritePackInt32(RemainingTime);
        }
    }

    /// <summary>バザー下取り価格情報</summary>
    public class BazarTradeInPriceParameter : ParameterPacketBase
    {
        public int ItemMstId;                   //アイテムMstId
        /// <summary>
        /// The currency category travels as a packed int and is cast to BazarPriceCategoryParameter
        /// on read without any range check.
        /// </summary>
        public BazarPriceCategoryParameter Currency;         //通貨
        public bool BanExhibit;                 //バザー出品禁止
        public int BazarPrice;                  //バザー価格
        public int TradeInPrice;                //下取り価格

        public BazarTradeInPriceParameter() { }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameterCount = reader.ReadParameterCount();

            for (int i = 0; i < parameterCount; i++)
            {
                byte parameterCode = reader.ReadParameterCode();
                switch (parameterCode)
                {
                    case 1:
                        ItemMstId = reader.ReadPackInt32();
                        break;
                    case 2:
                        Currency = (BazarPriceCategoryParameter)reader.ReadPackInt32();
                        break;
                    case 3:
                        // BanExhibit is the only bool in this file and is paired with WriteBool in
                        // Write.
                        BanExhibit = reader.ReadBool();
                        break;
                    // The codes jump from 3 to 30, so a code between them falls to the default
                    // branch and is skipped.
                    case 30:
                        BazarPrice = reader.ReadPackInt32();
                        break;
                    case 31:
                        TradeInPrice = reader.ReadPackInt32();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(RequestCode.Parameter);
            // The count of 5 covers codes 1, 2, 3, 30 and 31 written below.
            writer.WriteParameterCount(5);

            writer.WriteParameterCode(1);
            writer.WritePackInt32(ItemMstId);
            writer.WriteParameterCode(2);
            writer.WritePackInt32((int)Currency);
            writer.WriteParameterCode(3);
            writer.WriteBool(BanExhibit);
            writer.WriteParameterCode(30);
            writer.WritePackInt32(BazarPrice);
            writer.WriteParameterCode(31);
            writer.WritePackInt32(TradeInPrice);
        }
    }
}
