/*
 * Decodes the outcome of a notice board post: a ResultEnum and the posted
 * NoticeBoardTextParameter. Read discards the event code, then reads code 0 as an integer cast to
 * ResultEnum and code 1 as a packet, skipping others.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class NoticeBoardPostEvent : EventPacketBase
    {
        /// <summary>
        /// Values run upward by one from Success at 0, so a wire value of 2 becomes FailedNGWord. A
        /// fresh instance that never receives code 0 reads as Success.
        /// </summary>
        public enum ResultEnum : int
        {
            Success = 0,
            Failed,
            FailedNGWord,
            FailedBAN,
            FailedPosted
        }

        public NoticeBoardPostEvent.ResultEnum Result;

        public NoticeBoardTextParameter Text;
        public override EventCode GetEventCode ()
        {
            return EventCode.NoticeBoardPost;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 0:
                    this.Result = (NoticeBoardPostEvent.ResultEnum)reader.ReadPackInt32 ();
                    break;
                case 1:
                    this.Text = reader.ReadParameterPacket<NoticeBoardTextParameter> ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
