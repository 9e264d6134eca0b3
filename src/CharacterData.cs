// One character of the save data (player or guest partner): its id, name, looks, status and own items.
namespace Briletro
{
	public class CharacterData
	{
		// SaveData.GetEquipCharacterId answers 0 when no character equips the item
		public enum Id { INVALID = 0 }

		public int id;
		public string name;
		public HumanAvatarData humanAvatar;
		/// <summary>
		/// The looks as last saved.
		/// </summary>
		public HumanAvatarData saveHumanAvatar = new HumanAvatarData();
		public int voiceType;
		public int innerTopId;
		public int innerBottomId;
		public int favorability;
		public CharacterStatus status = new CharacterStatus();
		public CharacterInventory inventory = new CharacterInventory();
	}
}
