namespace Briletro
{
	/// <summary>
	/// Bit flags for PvP, where Active and Battle can be set together to give the value 3.
	/// </summary>
	public enum PvPFlag : int
	{
		None = 0,
		Active = 1 << 0,
		Battle = 1 << 1,
	}
}
