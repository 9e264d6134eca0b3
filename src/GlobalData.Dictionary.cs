/*
 * Creates the four shared text-input dictionaries when GlobalData is first initialized, each from
 * its own resource path under ime/.
 */
namespace Briletro
{
	/// <summary>
	/// 文字入力(LegacyUIInputView)が使う辞書
	/// </summary>
	public static partial class GlobalData
	{
		public static IMEDictionary japaneseDictionary = new IMEDictionary("ime/japanese");
		public static IMEDictionary kaomojiDictionary = new IMEDictionary("ime/kaomoji");
		public static LerningDictionary lerningDictionary = new LerningDictionary("ime/lerning");
		public static UserDictionary userDictionary = new UserDictionary("ime/user");
	}
}
