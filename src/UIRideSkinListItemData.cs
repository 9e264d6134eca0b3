/*
 * Plain data for one row of the look list: the look or pet it shows, the button it offers, and its
 * selected, owned and equipped flags.
 */
namespace Briletro
{
	// ライドスキン一覧の1行
	public class UIRideSkinListItemData
	{
		public enum ButtonType
		{
			None = 0,
			Now,
			Change,
			Open,
		}

		public int dataIndex;
		public ButtonType buttonType;
		public RideOpenLookData rideLookData;
		public AvatarPetData avatarPetData;
		public bool selected;
		public bool hasRideSkin;
		public bool equipped;
	}
}
