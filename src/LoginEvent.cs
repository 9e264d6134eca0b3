/*
 * Decodes a login event into a LoginResponseCode, a network version number and an array of
 * LoginBonusParameter packets. Read discards the event code and loops over the announced parameter
 * count, filling one field per recognized code and skipping the others.
 */
using System.CodeDom.Compiler;

namespace Briletro
{
    public class LoginEvent : EventPacketBase
    {
        public LoginResponseCode result;

        public int NetworkVersion;

        public LoginBonusParameter[] BonusItems;
        public override EventCode GetEventCode ()
        {
            return EventCode.Login;
        }

        public override void Read (NetworkReader reader)
        {
            reader.ReadEventCode ();
            int num = reader.ReadParameterCount ();
            for (int i = 0; i < num; i++) {
                switch (reader.ReadParameterCode ()) {
                case 1:
                    this.result = (LoginResponseCode)reader.ReadPackInt32 ();
                    break;
                case 52:
                    // Code 52 yields a whole packet array. If it is absent, BonusItems stays null
                    // on a fresh instance.
                    this.BonusItems = reader.ReadParameterPacketArray<LoginBonusParameter> ();
                    break;
                case 2:
                    this.NetworkVersion = reader.ReadPackInt32 ();
                    break;
                default:
                    reader.SkipParameter ();
                    break;
                }
            }
        }
    }
}
