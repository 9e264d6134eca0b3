/*
 * Exposes one UI sound effect id under a nested Id class.
 */
namespace Briletro
{
	// 効果音の番号
	public static class SoundData
	{
		public static class Id
		{
			public const int SE_1004_OK = SoundConstant.SE_UI_SCREEN_OK;
		}
	}
}
