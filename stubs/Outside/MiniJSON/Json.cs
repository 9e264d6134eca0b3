// Stand-in for the MiniJSON library (MiniJSON.Json): parses JSON text into dictionaries, lists and plain values.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// An object becomes Dictionary&lt;string, object&gt;, an array List&lt;object&gt;, a whole number int
		/// (long when it does not fit), any other number double; null for text that is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			var p = new Parser { s = json };
			try
			{
				object v = p.Value();
				p.Space();
				return p.i == json.Length ? v : null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		private class Parser
		{
			public string s;
			public int i;

			public void Space()
			{
				while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
			}

			public object Value()
			{
				Space();
				char c = s[i];
				if (c == '{')
				{
					var d = new Dictionary<string, object>();
					i++; Space();
					if (s[i] == '}') { i++; return d; }
					while (true)
					{
						Space();
						string k = String();
						Space(); Expect(':');
						d[k] = Value();
						Space();
						if (s[i] == ',') { i++; continue; }
						Expect('}');
						return d;
					}
				}
				if (c == '[')
				{
					var l = new List<object>();
					i++; Space();
					if (s[i] == ']') { i++; return l; }
					while (true)
					{
						l.Add(Value());
						Space();
						if (s[i] == ',') { i++; continue; }
						Expect(']');
						return l;
					}
				}
				if (c == '"') return String();
				if (Word("true")) return true;
				if (Word("false")) return false;
				if (Word("null")) return null;
				int start = i;
				while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
				string n = s.Substring(start, i - start);
				long whole;
				if (long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
				{
					// A whole number comes back as int when it fits ("42" gives int 42,
					// "3000000000" gives a long), whereas MiniJSON itself gives long for every
					// whole number, so a cast such as (long)value throws here on small numbers.
					return whole >= int.MinValue && whole <= int.MaxValue ? (object)(int)whole : whole;
				}
				return double.Parse(n, CultureInfo.InvariantCulture);
			}

			private string String()
			{
				Expect('"');
				var b = new StringBuilder();
				while (s[i] != '"')
				{
					char c = s[i++];
					if (c != '\\') { b.Append(c); continue; }
					c = s[i++];
					switch (c)
					{
					case 'b': b.Append('\b'); break;
					case 'f': b.Append('\f'); break;
					case 'n': b.Append('\n'); break;
					case 'r': b.Append('\r'); break;
					case 't': b.Append('\t'); break;
					case 'u': b.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: b.Append(c); break;
					}
				}
				i++;
				return b.ToString();
			}

			private bool Word(string w)
			{
				if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
				i += w.Length;
				return true;
			}

			private void Expect(char c)
			{
				if (s[i] != c) throw new System.FormatException("expected " + c);
				i++;
			}
		}
	}
}
