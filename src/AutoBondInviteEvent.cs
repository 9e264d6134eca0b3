/*
 * Decodes an automatic bond invite reply: a result byte under key 1, cast to
 * BondApplicationResult, and under key 2 an array of bond recruitment parameter packets.
 */
namespace Briletro
{
	public class AutoBondInviteEvent : EventPacketBase
	{
		public BondApplicationResult Result;
		/// <summary>
		/// Null when key 2 is not sent.
		/// </summary>
		public BondRecruitmentParameter[] Params;

		public AutoBondInviteEvent()
		{
		}

		public override EventCode GetEventCode()
		{
			return EventCode.AutoBondInvite;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for ( int i = 0; i < parameterCount; i++ )
			{
				switch ( reader.ReadParameterCode() )
				{
				case 1: this.Result = (BondApplicationResult)reader.ReadByte(); break;
				case 2: this.Params = reader.ReadParameterPacketArray<BondRecruitmentParameter>(); break;
				default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
