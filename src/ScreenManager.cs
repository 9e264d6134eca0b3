/*
 * Orientation ConfigMax aliases SensorLandscape at 6, one below Max at 7; resolution Max counts
 * five levels.
 */
namespace Briletro
{
	public enum ScreenOrientationType : int
	{
		Auto = 0,
		Portrait,
		ReversePortrait,
		SensorPortrait,
		Landscape,
		ReverseLandscape,
		SensorLandscape,
		Max,
		ConfigMax = SensorLandscape
	}

	public enum ScreenResolutionType : int
	{
		VeryHigh = 0,
		High,
		Middle,
		Low,
		VeryLow,
		Max
	}
}
