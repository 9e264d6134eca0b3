/*
 * Seven int side menu icon kinds, from General = 0 to System = 6.
 */
namespace Briletro
{
	public enum SideMenuIcon : int
	{
		General,
		Character,
		Skill,
		Item,
		Shop,
		Friend,
		System
	}
}
