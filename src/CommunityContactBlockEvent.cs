/*
 * Decodes a contact-block event: operation and result bytes, an array of blocked-character packets
 * and an upper limit, keyed by codes 0 to 3.
 */
namespace Briletro
{
	public class CommunityContactBlockEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.CommunityContactBlock;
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
						Operation = (CommunityContactBlockOperationCode)reader.ReadByte();
						break;
					case 1:
						Result = (CommunityContactBlockResult)reader.ReadByte();
						break;
					case 2:
						CharacterList = reader.ReadParameterPacketArray<CommunityContactBlockParameter>();
						break;
					case 3:
						// BlockUpperLimit is read with ReadShort, unlike the packed integers other
						// counts use, so its value always fits the short range.
						BlockUpperLimit = reader.ReadShort();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public CommunityContactBlockOperationCode Operation;
		public CommunityContactBlockResult Result;
		public CommunityContactBlockParameter[] CharacterList;
		public short BlockUpperLimit;
	}
}
