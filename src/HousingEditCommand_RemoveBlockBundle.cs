/*
 * Removes a set of blocks as one undoable command. Each block's object data is snapshotted at
 * registration so that Undo can recreate the block under the same block number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public class HousingEditCommand_RemoveBlockBundle : HousingEditCommand_Block, IHousingEditCommand
	{
		/// <summary>
		/// Parallel to editObjectList: index i in both lists refers to the same block.
		/// </summary>
		private List<int>				blockNumberList;
		private List<HousingEditObjectData>	editObjectList;

		public HousingEditCommand_RemoveBlockBundle(HousingGeneralParameter generalParam)
			: base(generalParam)
		{
			this.blockNumberList = new List<int>();
			this.editObjectList = new List<HousingEditObjectData>();
		}

		/// <summary>
		/// Must be called while the block still exists, before Invoke deletes it, because its data
		/// is exported here.
		/// </summary>
		public void RegisterData( int blockNumber, HousingBlock block )
		{
			var				editObjData = HousingUtility.ExportBlockObjectData( block );

			this.blockNumberList.Add( blockNumber );
			this.editObjectList.Add( editObjData );
		}
	
		public bool IsValid()
		{
			return		( this.blockNumberList.Count > 0 );
		}

		public void Invoke()
		{
			for( var i = 0; i < this.blockNumberList.Count; ++i )
			{
				var			blockNumber = this.blockNumberList[i];

				DeleteBlock( blockNumber );
			}
		}

		public void Undo()
		{
			for( var i = 0; i < this.blockNumberList.Count; ++i )
			{
				var			blockNumber = this.blockNumberList[i];
				var			editObjectData = this.editObjectList[i];

				CreateBlock( blockNumber, editObjectData );
			}
		}

		public void Redo()
		{
			Invoke();
		}

	}
}
