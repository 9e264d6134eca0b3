/*
 * Card battle side colors: Blue 0, Red 1, None 255.
 */
namespace Briletro
{
	public enum AlstCardBattleColor
	{
		Blue = 0,
		Red = 1,
		None = 255
	}
}
