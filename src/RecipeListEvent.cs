/*
 * Decodes a recipe list event into an array of nested RecipePacket entries under code 235 and a
 * plain id array under code 0. Read assigns whichever arrive, in any order, and skips other codes.
 * A missing array keeps its previous value, which is null on a new instance.
 */
namespace Briletro
{
	public class RecipeListEvent : EventPacketBase
	{
		public override EventCode GetEventCode()
		{
			return EventCode.RecipeList;
		}

		public RecipeListEvent()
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
						recipes = reader.ReadParameterPacketArray<RecipePacket>();
						break;
					}
					case 0:
					{
						recipeIDs = reader.ReadIntArray();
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

		public RecipePacket[] recipes;

		public int[] recipeIDs;
	}
}
