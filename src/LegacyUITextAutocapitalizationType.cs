/*
 * Four autocapitalization modes, from None 0 through AllCharacters 3.
 */
namespace Briletro
{
	public enum LegacyUITextAutocapitalizationType
	{
		None,
		Words,
		Sentences,
		AllCharacters,
	}
}
