/*
 * Five vowels lie between Invalid 0 and Max 6, so A to O are numbered 1 to 5.
 */
namespace Briletro
{
	public enum LipsyncVowelType
	{
		Invalid,
		A,
		I,
		U,
		E,
		O,
		Max
	}
}
