/*
 * Decodes a bazar search result into four public fields. It reads the event code, then a counted
 * list of tagged parameters, and dispatches each parameter on its code.
 */
namespace Briletro
{
    public class BazarSearchItemEvent : EventPacketBase
    {
        public int ItemMstId;
        public BazarPriceCategoryParameter PriceCategory;
        public BazarItemParameter[] Items;
        public int TotalCount;

        public override EventCode GetEventCode()
        {
            return EventCode.BazaeSearchItem;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            // Parameters may come in any order. A code that repeats overwrites the earlier value,
            // and a code that never arrives leaves its field at its default of 0 or null.
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    case 1: ItemMstId = reader.ReadPackInt32(); break;
                    case 2: PriceCategory = (BazarPriceCategoryParameter)reader.ReadPackInt32(); break;
                    case 3: this.Items = reader.ReadParameterPacketArray<BazarItemParameter>(); break;
                    case 4: TotalCount = reader.ReadPackInt32(); break;
                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
