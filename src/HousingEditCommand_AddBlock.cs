/*
 * Records the placement of one block. Invoke builds it from the stored object id, block number,
 * grid position and Y rotation through the shared base helper. Undo deletes it by block number,
 * and Redo rebuilds it from the same stored values.
 */
namespace Briletro
{
	public class HousingEditCommand_AddBlock : HousingEditCommand_Block, IHousingEditCommand
	{
		private int objectId;
		private int blockNumber;
		private HousingGridPosition gridPos;
		private int rotY;

		public HousingEditCommand_AddBlock( HousingGeneralParameter generalParam, int inObjectId, int inBlockNumber, HousingGridPosition inGridPos, int inRotY ) : base( generalParam )
		{
			objectId = inObjectId;
			blockNumber = inBlockNumber;
			gridPos = inGridPos;
			rotY = inRotY;
		}

		public void Invoke()
		{
			CreateBlock( objectId, blockNumber, gridPos, rotY );
		}

		public void Undo()
		{
			DeleteBlock( blockNumber );
		}

		public void Redo()
		{
			Invoke();
		}
	}
}
