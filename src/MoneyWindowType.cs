/*
 * Money window variants: Status 0 and Shop 1.
 */
namespace Briletro
{
	public enum MoneyWindowType
	{
		Status,
		Shop,
	}
}
