/*
 * The UI select-touch sound plays the screen OK sound effect.
 */
namespace Briletro
{
	public static class PresetSeNumber
	{
		public const int SE_UI_SELECT_TOUCH = SoundConstant.SE_UI_SCREEN_OK;
	}
}
