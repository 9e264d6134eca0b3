/*
 * Four button states with implicit values, from Normal 0 through Invalid 3.
 */
namespace Briletro
{
	public enum LegacyUIMenuButtonType
	{
		Normal,
		Selected,
		Cansel,
		Invalid
	}
}
