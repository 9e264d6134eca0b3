/*
 * Parses JSON text by recursive descent into plain .NET values. Objects become Dictionary<string,
 * object>, arrays become List<object>, strings stay string, true and false become bool, null stays
 * null, and every number becomes float. One index is passed by ref through all parsers, each
 * moving it past what it used and reporting success through the result flag. Container parsers
 * return null at the first failed child. Only the first value is parsed, and text after it is not
 * examined.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Briletro
{
	public static class JsonDecoder
	{
		public static object Decode(string json)
		{
			int index = 0;
			bool result;

			// The success flag is dropped here; TryDecode returns it.
			return ParseValue(json, ref index, out result);
		}

		public static bool TryDecode(string json, out object value)
		{
			int index = 0;
			bool result;

			value = ParseValue(json, ref index, out result);

			return result;
		}

		static object ParseValue(string json, ref int index, out bool result)
		{
			SkipWhiteSpace(json, ref index);

			if(index < json.Length) {
				char c = json[index];

				// The first non-space character picks the parser; any other character, or empty
				// input, fails.
				if(c == '"') return ParseString(json, ref index, out result);
				else if(c == '{') return ParseObject(json, ref index, out result);
				else if(c == '[') return ParseArray(json, ref index, out result);
				else if(c == 't') return ParseTrue(json, ref index, out result);
				else if(c == 'f') return ParseFalse(json, ref index, out result);
				else if(c == 'n') return ParseNull(json, ref index, out result);
				else if(c == '-' || ('0' <= c && c <= '9')) return ParseNumber(json, ref index, out result);
			}

			result = false;
			return null;
		}

		static string ParseString(string json, ref int index, out bool result)
		{
			// Steps over the opening quote, since callers arrive with index on it.
			++index;
				
			StringBuilder sb = new StringBuilder();

			while(index < json.Length) {
				char c = json[index++];

				if(c == '"') {
					result = true;
					return sb.ToString();
				} else if(c == '\\') {
					// A backslash as the last character leaves the string unterminated, so parsing
					// fails.
					if(index == json.Length) break;
						
					c = json[index++];
					if(c == '"') sb.Append('\"');
					else if(c == '\\') sb.Append('\\');
					else if(c == '/') sb.Append('/');
					else if(c == 'b') sb.Append('\b');
					else if(c == 'f') sb.Append('\f');
					else if(c == 'n') sb.Append('\n');
					else if(c == 'r') sb.Append('\r');
					else if(c == 't') sb.Append('\t');
					else if(c == 'u') {
						if(json.Length - index < 4) break;

						char[] hex = new char[4];

						for(int i=0; i<4; ++i) {
							hex[i] = json[index + i];
						}

						int code;
						if(!int.TryParse(new string(hex), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) break;

						sb.Append((char)code);
							
						index += 4;
					} else {
						// Any other escaped character fails the whole string.
						break;
					}
				} else {
					sb.Append(c);
				}
			}

			result = false;
			return null;
		}

		static float ParseNumber(string json, ref int index, out bool result)
		{
			int length = 0;

			// Takes the longest run of digits, signs, dots and exponent letters, and leaves
			// checking to float.TryParse: "-1.5e3," gives -1500 with length 6.
			for(int i=index; i<json.Length; ++i) {
				char c = json[i];

				if('0' <= c && c <= '9' ||
				   c == '+' ||
				   c == '-' ||
				   c == '.' ||
				   c == 'e' ||
				   c == 'E') {
					++length;
				} else {
					break;
				}
			}

			char[] chars = new char[length];

			for(int i=0; i<length; ++i) {
				chars[i] = json[index + i];
			}

			float value;

			if(float.TryParse(new string(chars), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
				// The index moves only on success. As float, integers above 16777216 lose
				// precision: 16777217 reads as 16777216.
				index += length;
				result = true;
				return value;
			} else {
				result = false;
				return 0.0f;
			}
		}

		static Dictionary<string, object> ParseObject(string json, ref int index, out bool result)
		{
			++index;
				
			Dictionary<string, object> dic = new Dictionary<string, object>();

			while(true) {
				SkipWhiteSpace(json, ref index);
					
				if(index >= json.Length) {
					result = false;
					return null;
				}

				char c = json[index];

				// Commas are skipped wherever they stand, with no check that a member came before,
				// so {"a":1,} also parses.
				if(c == ',') {
					++index;
					continue;
				} else if(c == '}') {
					++index;
					break;
				}

				SkipWhiteSpace(json, ref index);

				string key = ParseString(json, ref index, out result);

				if(! result) {
					result = false;
					return null;
				}

				SkipWhiteSpace(json, ref index);

				if(index >= json.Length) {
					result = false;
					return null;
				}

				c = json[index];

				if(c != ':') {
					result = false;
					return null;
				}

				++index;

				object value = ParseValue(json, ref index, out result);

				if(!result) {
					result = false;
					return null;
				}

				// A repeated key keeps its last value.
				dic[key] = value;
			}

			result = true;
			return dic;
		}

		static List<object> ParseArray(string json, ref int index, out bool result)
		{
			++index;
				
			List<object> list = new List<object>();

			while(true) {
				SkipWhiteSpace(json, ref index);

				if(index >= json.Length) {
					result = false;
					return null;
				}

				char c = json[index];

				if(c == ',') {
					++index;
					continue;
				} else if(c == ']') {
					++index;
					break;
				}

				object value = ParseValue(json, ref index, out result);

				if(! result) {
					result = false;
					return null;
				}

				list.Add(value);
			}

			result = true;
			return list;
		}

		static bool ParseTrue(string json, ref int index, out bool result)
		{
			if(json.Length - index >= 4 &&
			   json[index + 0] == 't' &&
			   json[index + 1] == 'r' &&
			   json[index + 2] == 'u' &&
			   json[index + 3] == 'e') {
				index += 4;
				result = true;
				// The returned bool is the parsed value, so callers must check result, not the
				// return value, to know whether parsing worked.
				return true;
			} else {
				result = false;
				return true;
			}
		}

		static bool ParseFalse(string json, ref int index, out bool result)
		{
			if(json.Length - index >= 5 &&
			   json[index + 0] == 'f' &&
			   json[index + 1] == 'a' &&
			   json[index + 2] == 'l' &&
			   json[index + 3] == 's' &&
			   json[index + 4] == 'e') {
				index += 5;
				result = true;
				return false;
			} else {
				result = false;
				return false;
			}
		}

		static object ParseNull(string json, ref int index, out bool result)
		{
			if(json.Length - index >= 4 &&
			   json[index + 0] == 'n' &&
			   json[index + 1] == 'u' &&
			   json[index + 2] == 'l' &&
			   json[index + 3] == 'l') {
				index += 4;
				result = true;
				// Null is a success value here, and only result tells it apart from a failure.
				return null;
			} else {
				result = false;
				return null;
			}
		}

		static void SkipWhiteSpace(string json, ref int index)
		{
			while(index < json.Length) {
				char c = json[index];

				// Only space, tab, carriage return and line feed count as white space.
				if(c == ' ' || c == '\t' || c == '\r' || c == '\n')
					++index;
				else
					break;
			}
		}
	}
}
