/*
 * Carries a named card deck, with the name string under code 0 and the list of card ids under code
 * 1. Read assigns them in any order and skips unknown codes, and Write emits both pairs after a
 * count of 2.
 */
namespace Briletro
{
	public class AlstCardBattleDeckParameter : ParameterPacketBase
	{
		public string name;

		public int[] cardIds;

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();

			int count = reader.ReadParameterCount();
			for (int i = 0; i < count; ++i)
			{
				int paramCode = reader.ReadParameterCode();
				switch (paramCode)
				{
					case 0:
					{
						name = reader.ReadString();
						break;
					}
					case 1:
					{
						cardIds = reader.ReadIntArray();
						break;
					}
					default:
					{
						reader.SkipParameter();
						break;
					}
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			writer.WriteParameterCount(2);
			writer.WriteParameterCode(0);
			writer.WriteString(name);
			writer.WriteParameterCode(1);
			// The full array is written starting at index 0, so cardIds must be non-null here.
			writer.WriteIntArray(cardIds, 0, cardIds.Length);
		}
	}
}
