// Housing grid helpers that read a placed block (kept apart so the grid math builds without the block).
namespace Briletro
{
	public static partial class HousingUtility
	{
		public static HousingEditObjectData ExportBlockObjectData(HousingBlock block)
		{
			HousingGridPosition pos = block.gridPos;
			HousingEditObjectData data = new HousingEditObjectData(block.objectId, pos.X, pos.Y, pos.Z, block.rotY);
			data.SetAdjust(block.adjustPosValueX, block.adjustPosValueY, block.adjustPosValueZ);
			data.SetFallOff(block.fallOffFlag);
			return data;
		}
	}
}
