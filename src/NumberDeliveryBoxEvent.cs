/*
 * Decodes one packed integer, Number, from parameter code 53. Read discards the event code, walks
 * the announced parameter count and skips every other code. Without code 53, Number keeps its
 * prior value, which is zero on a fresh instance.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class NumberDeliveryBoxEvent : EventPacketBase
    {
        public int Number;

        public override EventCode GetEventCode ()
        {
            return EventCode.NumberDeliveryBox;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 53) {
                    reader.SkipParameter ();
                } else {
                    this.Number = reader.ReadPackInt32 ();
                }
            }
        }
    }
}
