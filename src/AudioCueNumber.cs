// Sound effect cue numbers named by the blacksmith lists.
namespace Briletro
{
	public static class AudioCueNumber
	{
		// 決定 (the cue the other sort and filter buttons play)
		public const int UI_System_Determination = SoundConstant.SE_UI_SCREEN_OK;
	}
}
