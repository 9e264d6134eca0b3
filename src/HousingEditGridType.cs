// The axis the housing edit plane moves along (Y: floors, X and Z: walls).
namespace Briletro
{
	public enum HousingEditGridType
	{
		Y,
		X,
		Z,
	}
}
