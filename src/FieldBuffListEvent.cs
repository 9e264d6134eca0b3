/*
 * Decodes the list of active field buffs, an array of buff packets at parameter code 1, into
 * BuffList.
 */
namespace Briletro
{
    public class FieldBuffListEvent : EventPacketBase
    {
        public FieldBuffListEvent()
        {
        }

        public override EventCode GetEventCode()
        {
            return EventCode.FieldBuffList;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();
            int paramCount = reader.ReadParameterCount();
            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 1:
                        // If code 1 arrives twice, the second array replaces the first. If it
                        // never arrives, BuffList stays null rather than empty.
                        this.BuffList = reader.ReadParameterPacketArray<ActiveFieldBuffParameter>();

                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        public ActiveFieldBuffParameter[] BuffList;
    }
}
