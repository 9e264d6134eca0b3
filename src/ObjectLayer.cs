namespace Briletro
{
	/// <summary>
	/// The engine layers the UI puts its objects on.
	/// </summary>
	public static class ObjectLayer
	{
		public enum LAYER_ENUM
		{
			UI = 5,
		}
	}
}
