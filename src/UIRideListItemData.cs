/*
 * Holds one ride list row: the ride record, its computed growth and look, its owned and equipped
 * flags, whether it is selected, and which action button it shows.
 */
using UnityEngine;

namespace Briletro
{
	public class UIRideListItemData {
		
		public enum ButtonType {
			None = 0,
			Now,
			Select,
			Change,
			Open,
		}

		public int dataIndex;
		
		public UIRideListItemData.ButtonType buttonType;

		public RideCharacterData rideCharaData;

		public CharacterRideGrowth rideGrowth;

		public AvatarPetData avatarPetData;
		
		public bool selected;

		public bool hasRide;

		public bool equipped;
	}
}
