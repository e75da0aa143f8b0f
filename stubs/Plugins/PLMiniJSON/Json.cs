// Stand-in for the PLMiniJSON plug-in (the real plug-in is not in the repository): reads JSON as MiniJSON's stand-in does and writes it back.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace PLMiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}

		public static class Serializer
		{
			/// <summary>
			/// Writes dictionaries, lists and arrays, strings, numbers, bools and null. Enums are
			/// written as their number and DateTime as "yyyy-MM-dd HH:mm:ss", the forms that
			/// JsonBaseImpl reads back; a real number always keeps a fraction or exponent so it
			/// reads back as a double. With escape, every non-ASCII character is written as \uXXXX.
			/// </summary>
			public static string Serialize(object obj, bool escape)
			{
				var sb = new StringBuilder();
				Write(sb, obj, escape);
				return sb.ToString();
			}

			static void Write(StringBuilder sb, object obj, bool escape)
			{
				if (obj == null) { sb.Append("null"); return; }
				if (obj is string || obj is char) { WriteString(sb, obj.ToString(), escape); return; }
				if (obj is bool) { sb.Append((bool)obj ? "true" : "false"); return; }
				if (obj is Enum) { sb.Append(Convert.ToInt64(obj).ToString(CultureInfo.InvariantCulture)); return; }
				if (obj is DateTime) { WriteString(sb, ((DateTime)obj).ToString("yyyy-MM-dd HH':'mm':'ss", CultureInfo.InvariantCulture), escape); return; }
				if (obj is float || obj is double || obj is decimal)
				{
					string s = obj is float ? ((float)obj).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(obj, CultureInfo.InvariantCulture);
					if (s.IndexOfAny(new[] { '.', 'E' }) < 0) s += ".0";
					sb.Append(s);
					return;
				}
				if (obj is IConvertible && ((IConvertible)obj).GetTypeCode() >= TypeCode.SByte && ((IConvertible)obj).GetTypeCode() <= TypeCode.UInt64)
				{
					sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
					return;
				}
				if (obj is IDictionary)
				{
					sb.Append('{');
					bool first = true;
					foreach (DictionaryEntry kv in (IDictionary)obj)
					{
						if (!first) sb.Append(',');
						first = false;
						WriteString(sb, kv.Key.ToString(), escape);
						sb.Append(':');
						Write(sb, kv.Value, escape);
					}
					sb.Append('}');
					return;
				}
				if (obj is IEnumerable)
				{
					sb.Append('[');
					bool first = true;
					foreach (object item in (IEnumerable)obj)
					{
						if (!first) sb.Append(',');
						first = false;
						Write(sb, item, escape);
					}
					sb.Append(']');
					return;
				}
				WriteString(sb, obj.ToString(), escape);
			}

			static void WriteString(StringBuilder sb, string s, bool escape)
			{
				sb.Append('"');
				foreach (char c in s)
				{
					switch (c)
					{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ' || (escape && c > '~')) sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
					}
				}
				sb.Append('"');
			}
		}
	}
}
