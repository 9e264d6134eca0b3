/*
 * Collects the sold price for one exhibit. The exhibit ID is the only parameter, sent under code
 * 1.
 */
namespace Briletro {
    public class BazarCollectSoldPriceReq : RequestPacketBase {
        public long ExhibitID;

        public BazarCollectSoldPriceReq(long exhibitID) {
            this.ExhibitID = exhibitID;
        }

        public override RequestCode GetRequestCode() {
            return RequestCode.BazarCollectSoldPrice;
        }
        public override void Write(NetworkWriter writer) {
            writer.WriteRequestCode(this.GetRequestCode());
            writer.WriteParameterCount(1);
            writer.WriteParameterCode(1);
            // The exhibit ID is a 64-bit value, so it goes through WriteLong.
            writer.WriteLong(this.ExhibitID);
        }
    }
}
