/*
 * Contributes an amount to the bond: the constructor stores its argument in zell, and Write sends
 * that int under parameter code 0 as the only parameter.
 */
namespace Briletro
{
    public class BondContributionReq : RequestPacketBase
    {
        public int zell;

        public BondContributionReq(int _id)
        {
            zell = _id;       
        }

        public override RequestCode GetRequestCode()
        {
            return RequestCode.BondContribution;
        }

        public override void Write(NetworkWriter writer)
        {
            writer.WriteRequestCode(GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(0);       writer.WriteInt(zell);

        }
    }
}
