/*
 * Bundles a GachaData with a continuous-draw flag and a set index so they travel as one value.
 */
namespace Briletro
{
	public class GachaClickedResult
	{
		public GachaData GachaData;
		public bool Continuous;
		public int GachaSetIndex;

		public GachaClickedResult(GachaData GachaData, bool Continuous, int GachaSetIndex)
		{
			this.GachaData = GachaData;
			this.Continuous = Continuous;
			this.GachaSetIndex = GachaSetIndex;
		}
	}
}
