/*
 * Creates a bond with the given name, sending bondName as a string under parameter code 1 behind a
 * parameter count of one.
 */
namespace Briletro
{
    public class BondCreateReq : RequestPacketBase
    {
        public string bondName;

        public BondCreateReq(string name)
        {
            bondName = name;
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondCreate;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(1);
			writer.WriteParameterCode(1);       writer.WriteString(bondName);
        }
    }
}
