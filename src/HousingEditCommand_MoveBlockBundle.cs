/*
 * Groups several block moves and rotations into one undoable command, storing each block's offset
 * rather than its absolute position. Callers register each block through RegisterData, and only
 * blocks that actually changed are kept. Invoke adds the offsets to the current positions and Undo
 * subtracts them. Each time, the cells of every listed block are first released and then
 * re-occupied, so a block's old cells are not still marked when another block moves into them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class HousingEditCommand_MoveBlockBundle : HousingEditCommand_Block, IHousingEditCommand
	{
		private class HousingMoveObjectData
		{
			public int						blockNumber;
			public HousingGridPosition		diffGridPos;
			public int						diffRotY;
		}

		private List<HousingMoveObjectData>		moveObjectList;

		public HousingEditCommand_MoveBlockBundle(HousingGeneralParameter generalParam)
			: base(generalParam)
		{
			this.moveObjectList = new List<HousingMoveObjectData>();
		}

		public void RegisterData(
			int blockNumber,
			HousingGridPosition newGridPos, int newRotY,
			HousingGridPosition oldGridPos, int oldRotY
		)
		{
			// Only deltas are stored: old (2,0,3) at rotation 90 moved to new (3,0,3) at rotation
			// 180 gives diff (1,0,0) and 90.
			var			gridPosDiff = newGridPos - oldGridPos;
			var			rotYDiff = newRotY - oldRotY;

			// A block with zero offset and zero rotation is skipped, so IsValid stays false when
			// nothing moved.
			if( gridPosDiff.X != 0 || gridPosDiff.Y != 0 || gridPosDiff.Z != 0 || rotYDiff != 0 )
			{
				var			moveObjectData = new HousingMoveObjectData();

				moveObjectData.blockNumber = blockNumber;
				moveObjectData.diffGridPos = gridPosDiff;
				moveObjectData.diffRotY = rotYDiff;

				this.moveObjectList.Add( moveObjectData );
			}
		}

		/// <summary>
		/// Overload for a position-only move, where the rotation difference is zero.
		/// </summary>
		public void RegisterData(int blockNumber, HousingGridPosition newGridPos, HousingGridPosition oldGridPos)
		{
			RegisterData( blockNumber, newGridPos, 0, oldGridPos, 0 );
		}
	
		public bool IsValid()
		{
			return		( this.moveObjectList.Count > 0 );
		}

		public void Invoke()
		{
			ClearGridOccupation();

			for( var i = 0; i < this.moveObjectList.Count; ++i )
			{
				var			moveObjInfo = this.moveObjectList[i];
				var			blockInstance = FindBlock( moveObjInfo.blockNumber );

				// Blocks that can no longer be found are skipped without error.
				if( blockInstance != null )
				{
					blockInstance.SetGridPosition( blockInstance.gridPos + moveObjInfo.diffGridPos );
					blockInstance.SetRotation( blockInstance.rotY + moveObjInfo.diffRotY );
				
					OccupyGrid( blockInstance, moveObjInfo.blockNumber );
				}
			}
		}

		public void Undo()
		{
			ClearGridOccupation();

			for( var i = 0; i < this.moveObjectList.Count; ++i )
			{
				var			moveObjInfo = this.moveObjectList[i];
				var			blockInstance = FindBlock( moveObjInfo.blockNumber );

				if( blockInstance != null )
				{
					blockInstance.SetGridPosition( blockInstance.gridPos - moveObjInfo.diffGridPos );
					blockInstance.SetRotation( blockInstance.rotY - moveObjInfo.diffRotY );

					OccupyGrid( blockInstance, moveObjInfo.blockNumber );
				}
			}
		}

		public void Redo()
		{
			Invoke();
		}

		/// <summary>
		/// Writes -1 over each listed block's current cells, so it must run before any position
		/// changes.
		/// </summary>
		private void ClearGridOccupation()
		{
			for( var i = 0; i < this.moveObjectList.Count; ++i )
			{
				var			moveObjInfo = this.moveObjectList[i];
				var			blockNumber = moveObjInfo.blockNumber;
				var			blockInstance = FindBlock(blockNumber);

				if( blockInstance != null )
				{
					OccupyGrid( blockInstance, -1 );
				}
			}
		}

	}
}
