/*
 * Static string helpers: byte-width counting and cutting, trimming, ordinal prefix and suffix
 * tests, hex parsing, surrogate tests, emoji stripping and kana conversion. All of them work one
 * UTF-16 char at a time, so GetStringLengthByte counts each half of a surrogate pair as 2 bytes.
 */
using System.Text;

namespace Briletro
{
	/// <summary>
	/// 文字コードまわりの処理。半角(ASCII・半角カナ)を1バイト、それ以外を2バイトと数える。
	/// </summary>
	public static class CharCode
	{
		public static bool IsHankaku(int code)
		{
			return code < 0x80 || (code >= 0xff61 && code <= 0xff9f);
		}

		public static int GetLengthByte(int code)
		{
			return IsHankaku(code) ? 1 : 2;
		}

		public static int GetStringLengthByte(string text)
		{
			int length = 0;
			for (int i = 0; i < text.Length; ++i) {
				// "Aあ" gives 1 + 2 = 3.
				length += GetLengthByte(text[i]);
			}
			return length;
		}

		// 先頭から byteLength バイトに収まるところまで。サロゲートペアは分けない
		public static string GetLeftByteString(string text, int byteLength)
		{
			int length = 0;
			for (int i = 0; i < text.Length; ++i) {
				int step = (IsHighSurrogate(text[i]) && i + 1 < text.Length && IsLowSurrogate(text[i + 1])) ? 2 : 1;
				// Only the high half of a pair is counted and the low half is skipped by the step,
				// so a pair costs 2 here, while GetStringLengthByte gives it 4.
				length += GetLengthByte(text[i]);
				// Cuts just before the character that overflows. "aあい" with byteLength 4 runs 1,
				// 3, 5 and returns "aあ". Because the cut falls at a pair's start, a pair is never
				// split.
				if (length > byteLength) {
					return text.Substring(0, i);
				}
				i += step - 1;
			}
			return text;
		}

		// 末尾の空白(全角スペース・改行含む)を取り除く
		public static string TrimEnd(string text)
		{
			return text.TrimEnd(' ', '\u3000', '\t', '\r', '\n');
		}

		public static bool StartsWith(string text, string value)
		{
			return text.StartsWith(value, System.StringComparison.Ordinal);
		}

		public static bool EndsWith(string text, string value)
		{
			return text.EndsWith(value, System.StringComparison.Ordinal);
		}

		public static int HexToInt(string hex)
		{
			// Parses as unsigned and then casts, so "ffffffff" becomes -1. More than 8 digits
			// throws OverflowException, and a non-hex character throws FormatException.
			return (int)System.Convert.ToUInt32(hex, 16);
		}

		public static bool IsHighSurrogate(int code)
		{
			return code >= 0xd800 && code <= 0xdbff;
		}

		public static bool IsLowSurrogate(int code)
		{
			return code >= 0xdc00 && code <= 0xdfff;
		}

		public static int GetSurrogatePair(string text, int index)
		{
			// Needs a char at index + 1, and the two chars must form a valid pair; otherwise the
			// conversion throws.
			return char.ConvertToUtf32(text[index], text[index + 1]);
		}

		public static string ConvertFromUtf32(int code)
		{
			return char.ConvertFromUtf32(code);
		}

		public static bool IsVariationSelector(int code)
		{
			return (code >= 0xfe00 && code <= 0xfe0f) || (code >= 0xe0100 && code <= 0xe01ef);
		}

		// 絵文字(サロゲートペア・記号絵文字・異体字セレクタ・ZWJ)を取り除く
		public static string RemoveEmoji(string text)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; ++i) {
				int code = text[i];
				// Every surrogate half is dropped, so every character outside the basic plane
				// disappears, along with ZWJ 0x200d and the symbol block 0x2600–0x27bf.
				if (IsHighSurrogate(code) || IsLowSurrogate(code) || IsVariationSelector(code) || code == 0x200d
					|| (code >= 0x2600 && code <= 0x27bf)) {
					continue;
				}
				sb.Append(text[i]);
			}
			return sb.ToString();
		}

		public static string HiraganaToKatakana(string text)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text) {
				// Moves hiragana 0x3041–0x3096 up by 0x60 to katakana, so あ 0x3042 becomes ア
				// 0x30a2. Everything else passes through unchanged.
				sb.Append((c >= '\u3041' && c <= '\u3096') ? (char)(c + 0x60) : c);
			}
			return sb.ToString();
		}

		public static string KatakanaToHiragana(string text)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text) {
				// Moves katakana 0x30a1–0x30f6 down by 0x60; characters outside that range, such
				// as ヷ, stay as they are.
				sb.Append((c >= '\u30a1' && c <= '\u30f6') ? (char)(c - 0x60) : c);
			}
			return sb.ToString();
		}
	}
}
