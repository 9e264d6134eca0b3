/*
 * Undoable room-name change: the new name is read from the housing data at construction and the
 * old one is passed in. Invoke, Undo and Redo each write one name to both the data and the UI.
 */
using UnityEngine;

namespace Briletro
{
	public class HousingEditCommand_ChangeRoomName : HousingEditCommand_Room, IHousingEditCommand
	{
		private string		newRoomName;
		private string		oldRoomName;

		public HousingEditCommand_ChangeRoomName(HousingGeneralParameter generalParam, string inOldRoomName)
			: base(generalParam)
		{
			this.newRoomName = generalParam.housingData.roomName;
			this.oldRoomName = inOldRoomName;
		}

		public bool IsValid()
		{
			return		( this.newRoomName != this.oldRoomName );
		}

		public void Invoke()
		{
			ChangeRoomName( this.newRoomName );
		}

		public void Undo()
		{
			ChangeRoomName( this.oldRoomName );
		}

		public void Redo()
		{
			Invoke();
		}

	}
}
