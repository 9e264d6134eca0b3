/*
 * Reuses BondRecruitmentEvent parsing under the BondRecruitment2 event code.
 */
namespace Briletro
{
    public class BondRecruitmentEvent2 : BondRecruitmentEvent
    {

        public override EventCode GetEventCode()
        {
            return EventCode.BondRecruitment2;
        }

    }
}
