/*
 * Decodes a ShowCase array of RewardWithChargeParameter packets. For each announced parameter,
 * Read reads the array under code 0 and skips every other code. ShowCase stays null on a fresh
 * instance when code 0 is absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class NpcShopChargeEvent : EventPacketBase
    {
        public RewardWithChargeParameter[] ShowCase;
        public override EventCode GetEventCode ()
        {
            return EventCode.NpcShopCharge;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 0) {
                    reader.SkipParameter ();
                } else {
                    this.ShowCase = reader.ReadParameterPacketArray<RewardWithChargeParameter> ();
                }
            }
        }
    }
}
