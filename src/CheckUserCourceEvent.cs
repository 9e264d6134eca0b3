/*
 * Decodes the reply to a course check: a result byte at code 0 and a string array of courses at
 * code 1. Every other code is skipped.
 */
namespace Briletro
{
    // 利用可能 Course[] 返信
    public class CheckUserCourceEvent : EventPacketBase
    {
        public CheckUserCourceEvent() { }

        public override EventCode GetEventCode()
        {
            return EventCode.CheckUserCource;
        }

        public override void Read(NetworkReader reader)
        {
            reader.ReadEventCode();

            int paramCount = reader.ReadParameterCount();

            for (int i = 0; i < paramCount; ++i)
            {
                switch (reader.ReadParameterCode())
                {
                    case 0:
                        this.result = (CheckUserCourceResult)reader.ReadByte();
                        break;
                    case 1:
                        // Courses stays null unless code 1 arrives.
                        this.Courses = reader.ReadStringArray();
                        break;
                    default:
                        reader.SkipParameter();
                        break;
                }
            }
        }

        /// <summary>
        /// The enum starts at 1, so the default 0 that result holds before code 0 arrives matches
        /// no named value.
        /// </summary>
        public enum CheckUserCourceResult : byte
        {
            Success = 1,
            RequestError = 2,
            RestrictionTime = 3
        }

        public CheckUserCourceResult result;
        public string[] Courses;
    }
}
