/*
 * Maps the SEIndex name Ok onto SoundConstant.SE_UI_SCREEN_OK.
 */
namespace Briletro
{
	public enum SEIndex
	{
		Ok = SoundConstant.SE_UI_SCREEN_OK,
	}
}
