/*
 * Buys a gacha pull; the empty constructor sets nothing, so callers assign all seven fields before
 * Write, which sends them as seven parameters under codes 7 to 12 and 200.
 */
namespace Briletro
{
	public class BuyGachaReq : RequestPacketBase
	{
		public int GachaId;
		public int GachaSetId;
        public GachaRevolvingType RevolvingType;
        public int DiscountId;       //10 割引コード使った場合のガチャのマスタID開始は１
        public int GroupGId;           //１１　ガチャ割引に適応のグループ　使わないときは一律全部にかかる
        public int SiteGroupGId;           //1２　サイトガチャが一括で適応されるためのグループ

        public string Identifier;

		public BuyGachaReq()
		{

	}
	

	public override RequestCode GetRequestCode()
	{
		return RequestCode.BuyGacha;
	}

	public override void Write(NetworkWriter writer)
	{
		writer.WriteRequestCode(GetRequestCode());
		writer.WriteParameterCount(7);
		writer.WriteParameterCode(7);		writer.WriteInt(GachaId);
        writer.WriteParameterCode(8);  writer.WriteInt(GachaSetId);
        // RevolvingType is narrowed to a single byte on the wire.
        writer.WriteParameterCode(9); writer.WriteByte((byte)RevolvingType);
        writer.WriteParameterCode(10); writer.WriteInt(DiscountId);
        writer.WriteParameterCode(11); writer.WriteInt(GroupGId);
        writer.WriteParameterCode(12); writer.WriteInt(SiteGroupGId);
        // Identifier goes out under code 200, the same code BuyStoreReq and BondExtendReq use for
        // their identifier string.
        writer.WriteParameterCode(200);		writer.WriteString(Identifier);
		}
	}
}
