// Stand-in for the MiniJSON helper: JSON text to and from dictionaries, lists, longs, doubles, strings, bools and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		// Returns null when the text is not valid JSON.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				var p = new Parser { s = json };
				var v = p.Value();
				p.Skip();
				// Any text left after the first value makes the result null here, while MiniJSON
				// returns the first value and ignores what follows.
				return p.i == json.Length ? v : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		class Parser
		{
			public string s;
			public int i;

			public void Skip()
			{
				while (i < s.Length && char.IsWhiteSpace(s[i]))
					i++;
			}

			void Expect(char c)
			{
				Skip();
				if (s[i++] != c)
					throw new FormatException();
			}

			bool Next(char c)
			{
				Skip();
				if (s[i] != c)
					return false;
				i++;
				return true;
			}

			bool Word(string w)
			{
				if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0)
					throw new FormatException();
				i += w.Length;
				return true;
			}

			public object Value()
			{
				Skip();
				switch (s[i])
				{
					case '{':
						i++;
						var d = new Dictionary<string, object>();
						if (Next('}'))
							return d;
						do
						{
							Skip();
							string k = String();
							Expect(':');
							d[k] = Value();
						}
						while (Next(','));
						Expect('}');
						return d;
					case '[':
						i++;
						var l = new List<object>();
						if (Next(']'))
							return l;
						do
							l.Add(Value());
						while (Next(','));
						Expect(']');
						return l;
					case '"':
						return String();
					case 't':
						return Word("true");
					case 'f':
						return !Word("false");
					case 'n':
						Word("null");
						return null;
				}
				int start = i;
				while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
					i++;
				string n = s.Substring(start, i - start);
				if (n.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(n, NumberStyles.Integer, CultureInfo.InvariantCulture, out long v))
					return v;
				return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
			}

			string String()
			{
				if (s[i++] != '"')
					throw new FormatException();
				var sb = new StringBuilder();
				for (char c; (c = s[i++]) != '"';)
				{
					if (c != '\\')
					{
						sb.Append(c);
						continue;
					}
					c = s[i++];
					switch (c)
					{
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'u':
							sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
							i += 4;
							break;
						default: sb.Append(c); break;
					}
				}
				return sb.ToString();
			}
		}

		public static string Serialize(object obj)
		{
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object o)
		{
			switch (o)
			{
				case null:
					sb.Append("null");
					break;
				case bool b:
					sb.Append(b ? "true" : "false");
					break;
				case string _:
				case char _:
				case Enum _:
					sb.Append('"');
					foreach (char c in o.ToString())
						if (c == '"' || c == '\\')
							sb.Append('\\').Append(c);
						else if (c == '\n')
							sb.Append("\\n");
						else if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
					sb.Append('"');
					break;
				case IDictionary d:
					sb.Append('{');
					bool first = true;
					foreach (DictionaryEntry e in d)
					{
						if (!first)
							sb.Append(',');
						first = false;
						Write(sb, e.Key.ToString());
						sb.Append(':');
						Write(sb, e.Value);
					}
					sb.Append('}');
					break;
				case IEnumerable list:
					sb.Append('[');
					bool head = true;
					foreach (var x in list)
					{
						if (!head)
							sb.Append(',');
						head = false;
						Write(sb, x);
					}
					sb.Append(']');
					break;
				case float f:
					sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
					break;
				case IFormattable n:
					sb.Append(n.ToString(null, CultureInfo.InvariantCulture));
					break;
				default:
					Write(sb, o.ToString());
					break;
			}
		}
	}
}
