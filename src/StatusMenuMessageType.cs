// Message numbers of status_menu.msg for the elemental attack / defence rows.
namespace Briletro
{
	// Nothing in src fixes these numbers: numbered from 16001 (past every number the status screens
	// use) in the order callers first use them.
	public enum StatusMenuMessageType
	{
		AttackFire = 16001,
		AttackWater,
		AttackEarth,
		AttackWind,
		DefenseFire,
		DefenseWater,
		DefenseEarth,
		DefenseWind,
	}
}
