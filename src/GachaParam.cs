namespace Briletro
{
	/// <summary>
	/// One draw as the gacha screen shows it: the single and multi draw sets with their prices and
	/// coin types, free and purchase-limit state, and for ticket draws the ticket item.
	/// </summary>
	public class GachaParam
	{
		public int GachaId;
		public string GachaName;
		public GachaLotParam[] LotParams;

		public int GachaSetId_Once;
		public int OncePrice;
		public WebCoinType coinType_Once;
		public int GachaSetId_Continuation;
		public int ContinuationPrice;
		public int Continuation;
		public WebCoinType coinType_Continuation;

		public bool noSingle;
		public bool noContinuous;
		public bool freeFlag;
		public bool stepupFlag;
		public int groupGachaId;
		public int siteGroupGachaId;

		public bool limitOnceFlag;
		public int limitOnceRemain;
		public bool limitContinuousFlag;
		public int limitContinuousRemain;

		public bool gameServerGachaFlag;
		public int ticketId;
		public GachaRotationPatternParameter[] rotationPattern;
	}

	/// <summary>
	/// A lottery entry of a draw; the lists hold none so far.
	/// </summary>
	public class GachaLotParam
	{
	}
}
