/*
 * Turns .NET values into JSON text, using the types JsonDecoder produces: null, string, float,
 * Dictionary<string, object>, List<object> and bool. SerializeValue picks a writer by runtime type
 * and recurses into containers. Any other type, including int and double, makes it return false,
 * and Encode then returns null rather than partial text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Briletro
{
	public static class JsonEncoder
	{
		public static string Encode(object value)
		{
			StringBuilder sb = new StringBuilder();

			if(SerializeValue(value, sb)) {
				return sb.ToString();
			} else {
				return null;
			}
		}

		public static bool TryEncode(object value, out string json)
		{
			StringBuilder sb = new StringBuilder();

			bool result = SerializeValue(value, sb);

			if(result) {
				json = sb.ToString();
			} else {
				json = null;
			}

			return result;
		}

		static bool SerializeValue(object value, StringBuilder sb)
		{
			if(value == null) {
				sb.Append("null");
			} else if(value is string) {
				return SerializeString((string)value, sb);
			} else if(value is float) {
				return SerializeNumber((float)value, sb);
			} else if(value is Dictionary<string, object>) {
				return SerializeObject((Dictionary<string, object>)value, sb);
			} else if(value is List<object>) {
				return SerializeArray((List<object>)value, sb);
			} else if(value is bool) {
				bool b = (bool)value;

				if(b) {
					sb.Append("true");
				} else {
					sb.Append("false");
				}
			} else {
				return false;
			}

			return true;
		}

		static bool SerializeString(string value, StringBuilder sb)
		{
			sb.Append("\"");

			for(int i=0; i<value.Length; ++i) {
				char c = value[i];

				if(c == '\"') sb.Append("\\\"");
				else if(c == '\\') sb.Append("\\\\");
				else if(c == '/') sb.Append("\\/");
				else if(c == '\b') sb.Append("\\b");
				else if(c == '\f') sb.Append("\\f");
				else if(c == '\n') sb.Append("\\n");
				else if(c == '\r') sb.Append("\\r");
				else if (c == '\t') sb.Append("\\t");
				else {
					int code = Convert.ToInt32(c);

					if(32 <= code && code <= 126) {
						sb.Append(c);
					} else {
						sb.Append("\\u");
						sb.Append(Convert.ToString(code, 16).PadLeft(4, '0'));
					}
				}
			}

			sb.Append("\"");

			return true;
		}

		static bool SerializeObject(Dictionary<string, object> value, StringBuilder sb)
		{
			sb.Append("{");

			bool first = true;

			foreach (KeyValuePair<string, object> kv in value) {
				if(! first) {
					// Members and elements are separated by a comma and a space, and each key is
					// followed by a colon with no space.
					sb.Append(", ");
				}

				SerializeString(kv.Key, sb);
				sb.Append(":");

				if(! SerializeValue(kv.Value, sb)) {
					return false;
				}

				first = false;
			}

			sb.Append("}");

			return true;
		}

		static bool SerializeArray(List<object> value, StringBuilder sb)
		{
			sb.Append("[");

			bool first = true;

			int i = 0, n = value.Count;
			for (; i < n; ++i) {
				if(! first) {
					sb.Append(", ");
				}

				if(! SerializeValue(value[i], sb)) {
					return false;
				}

				first = false;
			}

			sb.Append("]");

			return true;
		}

		static bool SerializeNumber(float value, StringBuilder sb)
		{
			// The "R" format gives a string that parses back to the same float, and forms like
			// 1E+20 fit JsonDecoder's number scan.
			sb.Append(value.ToString("R", CultureInfo.InvariantCulture));
			return true;
		}
	}
}
