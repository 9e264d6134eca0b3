// Collider shape a housing object is given when placed.
namespace Briletro
{
	public enum HousingBlockCollider
	{
		Block,
		Slope,
		Ledge,
		Retreat
	}
}
