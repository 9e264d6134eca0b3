/*
 * Decodes a surprise item present notice made of a reason, an item id, a stack count, the user
 * character's name and the used item id, under codes 0 to 4. Read assigns them in any order and
 * skips unknown codes. Only Reason is read as a single byte, and the others are read with
 * ReadPackInt32 or ReadString.
 */
namespace Briletro
{
	public class SurpriseItemPresentInfoEvent : EventPacketBase
	{
		public SurpriseItemPresentReason Reason;

		public int ItemMstId;

		public int Stack;

		public string UserCharacterName;

		public int UseItemMstId;

		public override EventCode GetEventCode()
		{
			return EventCode.SurpriseItemPresent;
		}

		public SurpriseItemPresentInfoEvent()
		{
		}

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
						Reason = (SurpriseItemPresentReason)reader.ReadByte();
						break;
					}
					case 1:
					{
						ItemMstId = reader.ReadPackInt32();
						break;
					}
					case 2:
					{
						Stack = reader.ReadPackInt32();
						break;
					}
					case 3:
					{
						UserCharacterName = reader.ReadString();
						break;
					}
					case 4:
					{
						UseItemMstId = reader.ReadPackInt32();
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
	}
}
