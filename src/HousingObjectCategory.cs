// Kind of a housing object record.
namespace Briletro
{
	public enum HousingObjectCategory
	{
		Invalid,
		Block,
		Furniture,
		Npc
	}
}
