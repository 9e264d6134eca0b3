/*
 * Three int bank numbers, 1 to 3, none of which uses 0.
 */
namespace Briletro
{
	public static class SoundBankNumber
	{
		public const int SE_UI = 1;
		public const int AMBIENT = 2;
		public const int CASINO = 3;
	}
}
