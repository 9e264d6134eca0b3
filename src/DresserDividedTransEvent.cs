namespace Briletro
{
	/// <summary>
	/// Notification carrying a page number.
	/// </summary>
	public class DresserDividedTransEvent : EventPacketBase
	{
		public DresserDividedTransEvent()
		{
		}
		public override EventCode GetEventCode()
		{
			return EventCode.DresserDividedTrans;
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
						// This stays 0 when absent, so page 0 and a missing page look the same.
						this.pageNum = reader.ReadPackInt32();
						break;
					default:
						reader.SkipParameter();
						break;
				}
			}
		}

		public int pageNum;
	}
}
