/*
 * Decodes the result of a box gacha reset from a packed integer under parameter code 0, cast to
 * BoxGachaResetResult; all other codes are skipped.
 */
namespace Briletro
{
    public class BoxGachaResetEvent : EventPacketBase
    {
        public BoxGachaResetResult Result;

        public override EventCode GetEventCode()
        {
            return EventCode.BoxGachaReset;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            int parameter_count = reader.ReadParameterCount ();
            for (int i = 0; i < parameter_count; i++)
            {
                switch (reader.ReadParameterCode())
                {
                    // Without code 0, Result keeps the enum's zero value.
                    case 0: {Result = (BoxGachaResetResult)reader.ReadPackInt32(); break;}
                    default: reader.SkipParameter(); break;
                }
            }
        }
    }
}
