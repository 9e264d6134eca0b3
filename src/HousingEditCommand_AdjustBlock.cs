/*
 * Records a change to a block's adjust values that was made before construction, stored as the
 * current value minus the previous one. Invoke does nothing because the change is already applied.
 * Undo subtracts the difference and Redo adds it back, starting from whatever the block holds at
 * that time. For example, a previous X of 2 and a current X of 5 store 3, so Undo gives 2 and Redo
 * gives 5. A block that cannot be found is skipped.
 */
namespace Briletro
{
	public class HousingEditCommand_AdjustBlock : HousingEditCommand_Block, IHousingEditCommand
	{
		private int blockNumber;
		private int diffAdjustX;
		private int diffAdjustY;
		private int diffAdjustZ;

		public HousingEditCommand_AdjustBlock( HousingGeneralParameter generalParam, HousingBlock block, int inBlockNumber, int prevAdjustX, int prevAdjustY, int prevAdjustZ ) : base( generalParam )
		{
			blockNumber = inBlockNumber;

			diffAdjustX = block.adjustPosValueX - prevAdjustX;
			diffAdjustY = block.adjustPosValueY - prevAdjustY;
			diffAdjustZ = block.adjustPosValueZ - prevAdjustZ;
		}

		public bool IsValid()
		{
			return diffAdjustX != 0 || diffAdjustY != 0 || diffAdjustZ != 0;
		}

		public void Invoke()
		{
			// no change
		}

		public void Undo()
		{
			HousingBlock block = FindBlock( blockNumber );
			if ( block != null )
			{
				block.SetAdjustValue( block.adjustPosValueX - diffAdjustX, block.adjustPosValueY - diffAdjustY, block.adjustPosValueZ - diffAdjustZ );
			}
		}

		public void Redo()
		{
			HousingBlock block = FindBlock( blockNumber );
			if ( block != null )
			{
				block.SetAdjustValue( block.adjustPosValueX + diffAdjustX, block.adjustPosValueY + diffAdjustY, block.adjustPosValueZ + diffAdjustZ );
			}
		}
	}
}
