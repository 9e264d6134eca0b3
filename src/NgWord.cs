/*
 * Loads a banned-word list through Initialize and checks text against it. The list and the tested
 * text are normalized the same way, so matching ignores kana type and letter case. Before
 * Initialize, after Terminate, or without the resource, every text passes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	/// <summary>
	/// NGワード。リソース "ngword" の1行1語を読み、かな・英字の大小を区別せずに照合する。
	/// </summary>
	public static class NgWord
	{
		private static List<string> _words = new List<string>();

		public static void Initialize()
		{
			_words.Clear();
			TextAsset asset = Resources.Load<TextAsset>("ngword");
			if (asset == null) {
				return;
			}
			foreach (string line in asset.text.Split('\n')) {
				string word = Normalize(line.Trim());
				if (word.Length > 0) {
					_words.Add(word);
				}
			}
		}

		public static void Terminate()
		{
			_words.Clear();
		}

		// NGワードを含まなければ true
		public static bool CheckNgWord(string text)
		{
			string normalized = Normalize(text);
			foreach (string word in _words) {
				if (normalized.Contains(word)) {
					return false;
				}
			}
			return true;
		}

		// NGワードを取り除いた文字列
		public static string DeleteNGWord(string text)
		{
			foreach (string word in _words) {
				int index;
				// Each pass normalizes the current text again and removes the match at the same
				// index in the unnormalized text, which works because Normalize keeps the length.
				// A match formed by joining the text around a removal is caught by the next pass.
				while ((index = Normalize(text).IndexOf(word, System.StringComparison.Ordinal)) >= 0) {
					text = text.Remove(index, word.Length);
				}
			}
			return text;
		}

		// カタカナ→ひらがな、英字→小文字（長さは変わらない）
		private static string Normalize(string text)
		{
			return CharCode.KatakanaToHiragana(text).ToLowerInvariant();
		}
	}
}
