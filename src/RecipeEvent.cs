/*
 * Decodes a recipe event made of a recipe id, what a trade gives and takes as nested
 * TradePacketParameter packets, and a time in minutes. GetEventCode reports EventCode.Recipe, but
 * Read discards the event code it reads without comparing it and then assigns codes 235, 72, 73
 * and 228 by value.
 */
namespace Briletro
{
	public class RecipeEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.Recipe;
		}

		public RecipeEvent()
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
					case 235:
					{
						recipeId = reader.ReadPackInt32();
						break;
					}
					case 72:
					{
						tradeGet = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					}
					case 73:
					{
						tradeLose = reader.ReadParameterPacket<TradePacketParameter>();
						break;
					}
					case 228:
					{
						timeMinute = reader.ReadPackInt32();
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

		public int recipeId;

		public TradePacketParameter tradeGet;

		public TradePacketParameter tradeLose;

		public int timeMinute;
	}
}
