// Stands in for the missing room-edit tool: enters the focused room to edit its interior (an empty room has nothing to enter)
namespace Briletro
{
	public class HousingRoomToolEdit : HousingRoomToolOperator
	{
		public override void Reset(RoomingEditController controller)
		{
			RoomingEditData detail = controller.FindRoomDetail(controller.FocusRoomId);
			if (detail != null && !detail.IsEmpty)
			{
				controller.EnterRoomForEdit(controller.FocusRoomId);
			}
		}
	}
}
