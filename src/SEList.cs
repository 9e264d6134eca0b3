// Sound effect cue numbers named by the ride menu.
namespace Briletro
{
	public static class SEList
	{
		// 決定 (the cue other decide and open buttons play)
		public const int DecideButton = SoundConstant.SE_UI_SCREEN_OK;
	}
}
