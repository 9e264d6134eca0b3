/*
 * Decodes a like notification: the sender's object id and name, a count within the day, an
 * increment and a total point value. Read discards the event code, then walks the announced number
 * of parameters, storing five known codes and skipping the rest.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class LikeNotifyEvent : EventPacketBase
    {
        public int SenderObjectId;

        public int CountInDay;

        public int Increment;

        public int TotalPoint;


        public string SenderName;

        public override EventCode GetEventCode ()
        {
            return EventCode.LikeNotify;
        }

        /// <summary>
        /// Absent parameters leave fields at their current values. SenderName stays null on a fresh
        /// instance if code 4 never arrives.
        /// </summary>
        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 2:
                    this.SenderObjectId = reader.ReadPackInt32 ();
                    break;
                case 3:
                    this.CountInDay = reader.ReadPackInt32 ();
                    break;
                case 0:
                    this.Increment = reader.ReadPackInt32 ();
                    break;
                case 1:
                    this.TotalPoint = reader.ReadPackInt32 ();
                    break;
                case 4:
                    this.SenderName = reader.ReadString ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
