/*
 * Undoable room-size change that takes the new size from the housing data and the old size from
 * the caller. Invoke only rebuilds the grid-dependent state, while Undo and Redo first resize the
 * room geometry through ChangeExteriorSize.
 */
using UnityEngine;

namespace Briletro
{
	public class HousingEditCommand_ChangeRoomSize : HousingEditCommand_Room, IHousingEditCommand
	{
		private HousingRoomSizeFlag		newRoomSize;
		private HousingRoomSizeFlag		oldRoomSize;

		public HousingEditCommand_ChangeRoomSize(HousingGeneralParameter generalParam, HousingRoomSizeFlag inOldRoomSize)
			: base(generalParam)
		{
			this.newRoomSize = generalParam.housingData.roomSize;
			this.oldRoomSize = inOldRoomSize;
		}

		public bool IsValid()
		{
			return		( this.newRoomSize != this.oldRoomSize );
		}

		public void Invoke()
		{
			ChangeRoomSize( this.newRoomSize, this.oldRoomSize );
		}

		public void Undo()
		{
			ChangeExteriorSize( this.oldRoomSize );
			ChangeRoomSize( this.oldRoomSize, this.newRoomSize );
		}

		public void Redo()
		{
			ChangeExteriorSize( this.newRoomSize );
			ChangeRoomSize( this.newRoomSize, this.oldRoomSize );
		}

	}
}
