namespace Briletro
{
	/// <summary>
	/// SE cue ids by name. CHANGING_UI_SETTINGS_2 is the cue the other config screens (BondMenuMain.OnChangeConfig) play when a setting changes.
	/// </summary>
	public static class SEID
	{
		public const int CHANGING_UI_SETTINGS_2 = SoundConstant.SE_UI_SCREEN_OK;
	}
}
