/*
 * CircleIsEnter is implicitly 0, so it is the default choice.
 */
namespace Briletro {
	public enum PadButtonMeaning {
		CircleIsEnter,
		CrossIsEnter,
	}
}
