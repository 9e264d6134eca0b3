/*
 * Wraps one GachaData record as a row of the gacha list.
 */
namespace Briletro
{
	public class UIGachaItemData
	{
		public GachaData gachaData;

		public UIGachaItemData(GachaData gachaData)
		{
			this.gachaData = gachaData;
		}
	}
}
