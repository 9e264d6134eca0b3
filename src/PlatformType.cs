namespace Briletro
{
	/// <summary>
	/// Sign-in platforms from 0 to 4, where Unknown (0) is the default for a field that was never
	/// set.
	/// </summary>
	public enum PlatformType : int
	{
		Unknown = 0,
		Guest = 1,
		iOS = 2,
		Android = 3,
		Facebook = 4,
	}
}
