/*
 * Confirms the purchase of one exhibit. Its 64-bit exhibit ID is the only parameter, sent with
 * WriteLong under code 1.
 */
namespace Briletro {
    public class BazarExhibitBuyFixReq : RequestPacketBase {
        public long ExhibitID;

        public BazarExhibitBuyFixReq(long exhibitID) {
            this.ExhibitID = exhibitID;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.BazarExhibitBuyFix;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(1);
            writer.WriteLong(this.ExhibitID);
        }
    }
}
