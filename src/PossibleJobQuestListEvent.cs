/*
 * Decodes a list of JobQuestParameter packets under parameter code 3. Across the announced
 * parameter count, Read stores the array on code 3 and skips all others. QuestList stays null on a
 * fresh instance if code 3 is absent.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PossibleJobQuestListEvent : EventPacketBase
    {
        public JobQuestParameter[] QuestList;
        public override EventCode GetEventCode ()
        {
            return EventCode.PossibleJobQuestList;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                int code = reader.ReadParameterCode ();
                if (code != 3) {
                    reader.SkipParameter ();
                } else {
                    this.QuestList = reader.ReadParameterPacketArray<JobQuestParameter> ();
                }
            }
        }
    }
}
