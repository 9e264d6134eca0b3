/*
 * Decodes an OpenJewelAttachment result as a single byte enum. Read discards the event code, reads
 * code 0 as a byte cast to OpenJewelAttachmentResult and skips all other codes.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class OpenJewelAttachmentEvent : EventPacketBase
    {
        /// <summary>
        /// Zero is ToolRateFailure, not Success. A fresh instance that never receives code 0
        /// therefore reports ToolRateFailure, and a wire value of 1 becomes Success.
        /// </summary>
        public enum OpenJewelAttachmentResult : byte
        {
            ToolRateFailure = 0,
            Success,
            Failure,
            ShortfallOfEquipLevel,
            ShortfallOfEquipLimitBreak,
            HaveNotZell,
            NotFoundItem
        }

        public OpenJewelAttachmentEvent.OpenJewelAttachmentResult Result;
        public override EventCode GetEventCode ()
        {
            return EventCode.OpenJewelAttachment;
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
                    this.Result = (OpenJewelAttachmentEvent.OpenJewelAttachmentResult)reader.ReadByte ();
                }
            }
        }
    }
}
