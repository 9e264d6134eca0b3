/*
 * Decodes a PartnerBuildUp result: a success flag and two arrays of ItemDataPacketParameter,
 * ChangeItem and LoseItem. Read discards the event code, then reads code 0 as a bool and codes 1
 * and 2 as packet arrays, skipping others.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class PartnerBuildUpEvent : EventPacketBase
    {
        public bool Result;

        public ItemDataPacketParameter[] ChangeItem;

        public ItemDataPacketParameter[] LoseItem;
        public override EventCode GetEventCode ()
        {
            return EventCode.PartnerBuildUp;
        }

        /// <summary>
        /// The parameter layout matches PartnerBuildUpLimitBreakEvent. Either array stays null on a
        /// fresh instance when its code is absent.
        /// </summary>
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
