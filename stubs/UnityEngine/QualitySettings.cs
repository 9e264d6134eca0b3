// Stand-in for the game engine: quality settings (anti-aliasing samples, shadow distance), held as set.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static float shadowDistance { get; set; } = 150f;
	}
}
