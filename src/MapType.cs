namespace Briletro
{
	/// <summary>
	/// Map ids the client loads by kind rather than from the server. Nothing in src fixes the
	/// character-create map's id, so it is numbered first.
	/// </summary>
	public static class MapType
	{
		public const int Chara = 1;
	}
}
