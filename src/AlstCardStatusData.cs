/*
 * Holds one card's display and battle values, copied field by field from an AlstCardData record at
 * construction; rarity is cast to int, while isHave and isSet start false and are not set here.
 */
namespace Briletro
{
	public class AlstCardStatusData
	{
		public int cardID = 0;
		public string name = null;
		public int rareRank = 0;
		public int imageID = 0;
		public AlstCardElementalType elementalType;
		public int fire = 0;
		public int water = 0;
		public int earth = 0;
		public int wind = 0;
		public bool isHave = false;
		public bool isSet = false;

		public AlstCardStatusData(AlstCardData record)
		{
			cardID = record.id;
			name = record.name;
			rareRank = (int)record.rarity;
			imageID = record.imageId;
			elementalType = record.elementalType;
			fire = record.fire;
			water = record.water;
			earth = record.earth;
			wind = record.wind;
		}
	}
}
