namespace Briletro
{
	/// <summary>
	/// SE ids for CharacterCreateMain._playSEId; None (0) plays nothing.
	/// </summary>
	public static class MenuSeType
	{
		public const int None = 0;
		public const int Cursor = SoundConstant.SE_UI_SCREEN_CURSORMOVE;
		public const int Decide = SoundConstant.SE_UI_SCREEN_OK;
	}
}
