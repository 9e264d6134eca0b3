// Stands in for the missing BGM-choice tool of the setting window: the grade-choice tool's flow on the BGM list
namespace Briletro
{
	public class HousingRoomToolSelecBgm : HousingRoomToolSelecSize
	{
		protected override LegacyUIRoomingEditSelection.ListId ListId { get { return LegacyUIRoomingEditSelection.ListId.RoomBgm; } }
		protected override int TitleId { get { return 2106; } }
	}
}
