/*
 * Records a move or rotation that was made before construction, stored as deltas. Invoke does
 * nothing. Undo and Redo free the cells of the old footprint, apply the delta, and then occupy the
 * new footprint. A delta part that is zero is not applied. For example, a previous rotY of 90 and
 * a current rotY of 180 store 90.
 */
namespace Briletro
{
	public class HousingEditCommand_MoveBlock : HousingEditCommand_Block, IHousingEditCommand
	{
		private int blockNumber;
		private HousingGridPosition diffGridPos;
		private int diffRotY;

		public HousingEditCommand_MoveBlock( HousingGeneralParameter generalParam, HousingBlock block, int inBlockNumber, HousingGridPosition prevGridPos, int prevRotY ) : base( generalParam )
		{
			blockNumber = inBlockNumber;

			diffGridPos = block.gridPos - prevGridPos;
			diffRotY = block.rotY - prevRotY;
		}

		public bool IsValid()
		{
			return diffGridPos.X != 0 || diffGridPos.Y != 0 || diffGridPos.Z != 0 || diffRotY != 0;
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
				// The cells must be freed before the position changes, because OccupyGrid reads
				// the block's current position and shape.
				OccupyGrid( block, -1 );

				if ( diffGridPos.X != 0 || diffGridPos.Y != 0 || diffGridPos.Z != 0 ) { block.SetGridPosition( block.gridPos - diffGridPos ); }
				if ( diffRotY != 0 ) { block.SetRotation( block.rotY - diffRotY ); }

				OccupyGrid( block, blockNumber );
			}
		}

		public void Redo()
		{
			HousingBlock block = FindBlock( blockNumber );
			if ( block != null )
			{
				OccupyGrid( block, -1 );

				if ( diffGridPos.X != 0 || diffGridPos.Y != 0 || diffGridPos.Z != 0 ) { block.SetGridPosition( block.gridPos + diffGridPos ); }
				if ( diffRotY != 0 ) { block.SetRotation( block.rotY + diffRotY ); }

				OccupyGrid( block, blockNumber );
			}
		}
	}
}
