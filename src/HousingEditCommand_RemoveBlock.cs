/*
 * Records the deletion of a block. The constructor exports the block's data before Invoke deletes
 * it, so the command must be built while the block still exists. If the number is not found, the
 * saved data stays null. Undo recreates the block under the same number from the saved data.
 */
namespace Briletro
{
	public class HousingEditCommand_RemoveBlock : HousingEditCommand_Block, IHousingEditCommand
	{
		private int blockNumber;
		private HousingEditObjectData editObjectData;

		public HousingEditCommand_RemoveBlock( HousingGeneralParameter generalParam, int inBlockNumber ) : base( generalParam )
		{
			blockNumber = inBlockNumber;

			HousingBlock target;
			if ( generalParam.dicBlockInstance.TryGetValue( blockNumber, out target ) )
			{
				editObjectData = HousingUtility.ExportBlockObjectData( target );
			}
		}

		public void Invoke()
		{
			DeleteBlock( blockNumber );
		}

		public void Undo()
		{
			CreateBlock( blockNumber, editObjectData );
		}

		public void Redo()
		{
			Invoke();
		}
	}
}
