// Option bits of a housing object record.
namespace Briletro
{
	[System.Flags]
	public enum HousingObjectFlag
	{
		None = 0,
		AdjustEnabled = 1 << 0,
		FallEnabled = 1 << 1
	}
}
