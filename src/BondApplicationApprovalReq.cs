/*
 * Answers a pending bond application: the constructor fills bond ID, applicant character ID and
 * the decision, and Write sends them under codes 1, 2 and 3 as int, int and bool.
 */
namespace Briletro
{
	public class BondApplicationApprovalReq : RequestPacketBase
	{
		public int BondId;
		public int CharacterId;
		public bool isApproval;

		public BondApplicationApprovalReq(int _bondId, int _characterId, bool _isApproval)
		{
			BondId = _bondId;
			CharacterId = _characterId;
			isApproval = _isApproval;
		}

		public override RequestCode GetRequestCode()
		{
			return RequestCode.BondApplicationApproval;
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(GetRequestCode());
			writer.WriteParameterCount(3);
			writer.WriteParameterCode(1);             writer.WriteInt(BondId);
			writer.WriteParameterCode(2);             writer.WriteInt(CharacterId);
			// isApproval goes out as a bool, so true and false are the only answers this request
			// can carry.
			writer.WriteParameterCode(3);             writer.WriteBool(isApproval);
		}
	}
}
