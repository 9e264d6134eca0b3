namespace Briletro
{
	/// <summary>
	/// One set of a game-server ticket draw: its id, the tickets it costs and the draws it gives.
	/// </summary>
	public class GachaRotationPatternParameter
	{
		public int rotationId;
		public int costNumber;
		public int continuation;
	}
}
