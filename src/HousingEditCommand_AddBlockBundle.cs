/*
 * Places many blocks as one undoable step. RegisterData fills two parallel lists, where index i of
 * each describes one block, and IsValid is false when nothing has been registered. Invoke and Redo
 * create each block from its saved data, including adjust values and fall-off flag. Undo deletes
 * them by number in the same order.
 */
using System.Collections.Generic;

namespace Briletro
{
	public class HousingEditCommand_AddBlockBundle : HousingEditCommand_Block, IHousingEditCommand
	{
		private List<int> blockNumberList;
		private List<HousingEditObjectData> editObjectList;

		public HousingEditCommand_AddBlockBundle( HousingGeneralParameter generalParam ) : base( generalParam )
		{
			blockNumberList = new List<int>();
			editObjectList = new List<HousingEditObjectData>();
		}

		public void RegisterData( int blockNumber, HousingEditObjectData editObjectData )
		{
			blockNumberList.Add( blockNumber );
			editObjectList.Add( editObjectData );
		}

		public bool IsValid()
		{
			return blockNumberList.Count > 0;
		}

		public void Invoke()
		{
			for ( int i = 0, end = blockNumberList.Count; i < end; i++ )
			{
				CreateBlock( blockNumberList[ i ], editObjectList[ i ] );
			}
		}

		public void Undo()
		{
			for ( int i = 0, end = blockNumberList.Count; i < end; i++ )
			{
				int blockNumber = blockNumberList[ i ];
				DeleteBlock( blockNumber );
			}
		}

		public void Redo()
		{
			Invoke();
		}
	}
}
