namespace Briletro
{
	/// <summary>
	/// Seven quality levels from 0 to 6, kept as int constants rather than as an enum, so they
	/// compare with plain ints without a cast.
	/// </summary>
	public static class QualityType
	{
		public const int Default = 0;
		public const int Fastest = 1;
		public const int Fast = 2;
		public const int Simple = 3;
		public const int Good = 4;
		public const int Beautiful = 5;
		public const int Fantastic = 6;
	}
}
