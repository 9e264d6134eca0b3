/*
 * Decodes a build-up reply: a result byte under code 0 and an inventory difference packet under
 * code 1.
 */
namespace Briletro
{
    public class BuildUpEvent : EventPacketBase
    {
        public BuildupResult Result;
        public InventoryDiffPacketParameter ChangeItems;

        public override EventCode GetEventCode()
        {
            return EventCode.BuildUp;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int parameter_count = reader.ReadParameterCount();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Result is one byte, not a packed int. ChangeItems stays null when code 1 is
                    // missing.
                    case 0: Result = (BuildupResult)reader.ReadByte(); break;
                    case 1: ChangeItems = reader.ReadParameterPacket<InventoryDiffPacketParameter>(); break;
                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
