// Sound effect cue numbers by name, as the casino blackjack hand plays them.
namespace Briletro
{
	public static class SoundID
	{
		public static class CommonSEName
		{
			public const int cmn_casino_blackjack = SoundConstant.SE_CASINO_BJ_BJ;
			public const int cmn_casino_bust = SoundConstant.SE_CASINO_BJ_BUST;
		}
	}
}
