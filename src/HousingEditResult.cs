// Result of a housing edit request (create, fix edit, unlock, delete, replace room).
namespace Briletro
{
	public enum HousingEditResult
	{
		Success,
		WaitNextPacket,
		MedalLackError,
	}
}
