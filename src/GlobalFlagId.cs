// Global flag bits named by the status menu: its Equip and Avatar buttons appear once the tutorial that unlocks them set the flag.
namespace Briletro
{
	public enum GlobalFlagId
	{
		TutorialResidentDung = GlobalFlag.EquipMenuEnabled,
		TutorialAvatar = GlobalFlag.AvatarMenuEnabled,
	}
}
