/*
 * Decodes a limit break result with a success flag and the ChangeItem and LoseItem arrays of
 * ItemDataPacketParameter, under codes 0, 1 and 2. Read discards the event code, loops over the
 * announced count and skips any other code.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerBuildUpLimitBreakEvent : EventPacketBase
    {
        public bool Result;

        public ItemDataPacketParameter[] ChangeItem;

        public ItemDataPacketParameter[] LoseItem;
        /// <summary>
        /// Fields and codes match PartnerBuildUpEvent; only the reported event code,
        /// PartnerLimitBreak, differs.
        /// </summary>
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerLimitBreak;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.Result = reader.ReadBool ();
                    break;
                case 1:
                    this.ChangeItem = reader.ReadParameterPacketArray<ItemDataPacketParameter> ();
                    break;
                case 2:
                    this.LoseItem = reader.ReadParameterPacketArray<ItemDataPacketParameter> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
