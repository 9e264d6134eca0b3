// Game language; the order is that of SaveData.LanguagePath.
namespace Briletro
{
	public enum Language
	{
		Japanese,
		English,
		ChineseSimplified,
		Korean,
		ChineseTraditional,
		French,
		Spanish,
		German,
		Portuguese,
		Russian,
		Indonesian,
		Thai
	}
}
