/*
 * Each non-None target holds its own bit, 0x0001 to 0x0010, with None at 0.
 */
namespace Briletro
{
	public enum RoomingEditTarget
	{
		None = 0x0000,
		Editor = 0x0001,
		Pallete = 0x0002,
		Setting = 0x0004,
		Selection = 0x0008,
		Aux = 0x0010
	}
}
