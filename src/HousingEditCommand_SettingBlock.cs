/*
 * Records a toggle of a block's fall-off flag. Only whether the flag differs from its previous
 * value is stored. Because the flag is a bool, Undo and Redo both simply flip the current value.
 * Invoke does nothing, and IsValid is false when the flag did not change.
 */
namespace Briletro
{
	public class HousingEditCommand_SettingBlock : HousingEditCommand_Block, IHousingEditCommand
	{
		private int blockNumber;
		private bool changedFallEnable;

		public HousingEditCommand_SettingBlock( HousingGeneralParameter generalParam, HousingBlock block, int inBlockNumber, bool prevFallEnable ) : base( generalParam )
		{
			blockNumber = inBlockNumber;

			changedFallEnable = block.fallOffFlag != prevFallEnable;
		}

		public bool IsValid()
		{
			return changedFallEnable;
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
				block.SetFallOfFlag( !block.fallOffFlag );
			}
		}

		public void Redo()
		{
			HousingBlock block = FindBlock( blockNumber );
			if ( block != null )
			{
				block.SetFallOfFlag( !block.fallOffFlag );
			}
		}
	}
}
