/*
 * Decodes a bond recruitment reply: a result byte under code 1, a BondRecruitmentParameter array
 * under 2, and the AutoInviteOn flag under 3. BondRecruitmentEvent2 reuses this Read unchanged.
 */
namespace Briletro
{
    public class BondRecruitmentEvent : EventPacketBase
    {
        public BondRecruitmentResult Result;
        public BondRecruitmentParameter[] Params;
		public bool AutoInviteOn;

        public override EventCode GetEventCode()
        {
            return EventCode.BondRecruitment;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode ();
            var parameter_count = reader.ReadParameterCount();
            for (var i = 0; i < parameter_count; ++i)
            {
                switch (reader.ReadParameterCode ()) 
                {
                    case 1:
                    {
                        // The result is one byte on the wire, cast to BondRecruitmentResult. A
                        // missing parameter leaves the enum's zero value.
                        this.Result = (BondRecruitmentResult)reader.ReadByte ();
                    }
                    break;
                    case 2:
                    {
                        this.Params = reader.ReadParameterPacketArray<BondRecruitmentParameter> ();
                    }
                    break;
                    case 3:
                    {
                        // AutoInviteOn defaults to false when code 3 is absent, which reads the
                        // same as a false that was sent.
                        this.AutoInviteOn = reader.ReadBool ();
                    }
                    break;
                    default:
                    {
                        reader.SkipParameter();
                    }
                    break;
                }
            }
        }
    }
}
