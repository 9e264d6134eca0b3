/*
 * Decodes a single FavorAbilityRate integer from parameter code 0. Read discards the event code,
 * iterates the announced parameter count and skips any other code. A missing rate leaves the field
 * at its prior value, which is zero on a fresh instance.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerFavorAbilityEvent : EventPacketBase
    {
        public int FavorAbilityRate;

        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerFavorAbility;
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
                    this.FavorAbilityRate = reader.ReadPackInt32 ();
                }
            }
        }
    }
}
