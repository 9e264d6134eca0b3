/*
 * Pairs a shortcut string with a phrase string; the parameterless constructor sets both to empty
 * strings rather than leaving them null.
 */
using UnityEngine;


namespace Briletro
{
	//--------------------------------------------------
	// 単語帳情報
	//--------------------------------------------------
	public class DictionaryInfo
	{
		public string shortcut;
		public string phrase;

		public DictionaryInfo()
		{
			shortcut = string.Empty;
			phrase = string.Empty;
		}

		public DictionaryInfo(string shortcut, string phrase)
		{
			this.shortcut = shortcut;
			this.phrase = phrase;
		}
	}
}
