/*
 * Aliases for UI sound ids: four names resolve to the screen-OK constant, and CK_CANCEL resolves
 * to cancel.
 */
namespace Briletro
{
	public static class SoundDefine
	{
		public const int CK_OK = SoundConstant.SE_UI_SCREEN_OK;
		public const int CK_CANCEL = SoundConstant.SE_UI_SCREEN_CANCEL;
		public const int SE_DECIDE = SoundConstant.SE_UI_SCREEN_OK;
		public const int SE_ID_2D_NORMAL_BUTTON_06 = SoundConstant.SE_UI_SCREEN_OK;
		public const int SE_ID_2D_NORMAL_BUTTON_07 = SoundConstant.SE_UI_SCREEN_OK;
	}
}
