/*
 * Wraps a wall, floor, ceiling or landscape change as an undoable command. The new ids come from
 * the current housing data, so the command must be built after that data already holds them.
 */
using UnityEngine;

namespace Briletro
{
	public class HousingEditCommand_ChangeExterior : HousingEditCommand_Room, IHousingEditCommand
	{
		private HousingRoomId		newRoomId;
		private HousingRoomId		oldRoomId;

		public HousingEditCommand_ChangeExterior(HousingGeneralParameter generalParam, HousingRoomId inOldRoomId)
			: base(generalParam)
		{
			this.newRoomId = generalParam.housingData.roomId;
			this.oldRoomId = inOldRoomId;
		}

		public bool IsValid()
		{
			return (( this.newRoomId.wallId != this.oldRoomId.wallId ) ||
					( this.newRoomId.floorId != this.oldRoomId.floorId ) ||
					( this.newRoomId.ceilingId != this.oldRoomId.ceilingId ) ||
					( this.newRoomId.landscapeId != this.oldRoomId.landscapeId ));
		}

		/// <summary>
		/// Does nothing because the housing data already holds the new ids when the command is
		/// built.
		/// </summary>
		public void Invoke()
		{
		}

		public void Undo()
		{
			ChangeExterior( this.oldRoomId );
		}

		public void Redo()
		{
			ChangeExterior( this.newRoomId );
		}

	}
}
