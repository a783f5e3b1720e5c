// Plain stand-in for the game's server: writes replies in the shape the client's own JSON reader
// (AL_jsonmap) takes, and reads the stand-in's own data files.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public static class Json
	{
		// Compact, no escaping (the client does not unescape), integers as digits, null as null.
		public static string Write(object value)
		{
			var sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			switch (value)
			{
				case null: sb.Append("null"); break;
				case string s: sb.Append('"').Append(s).Append('"'); break;
				case int i: sb.Append(i); break;
				case IDictionary<string, object> d:
					sb.Append('{');
					bool first = true;
					foreach (var kv in d)
					{
						if (!first) sb.Append(',');
						first = false;
						sb.Append('"').Append(kv.Key).Append("\":");
						Write(sb, kv.Value);
					}
					sb.Append('}');
					break;
				case IEnumerable list:
					sb.Append('[');
					bool firstItem = true;
					foreach (object item in list)
					{
						if (!firstItem) sb.Append(',');
						firstItem = false;
						Write(sb, item);
					}
					sb.Append(']');
					break;
				default: sb.Append(value); break;
			}
		}

		// Reads a data file into Dictionary<string, object> / List<object> / int / string / null.
		public static object Read(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
			{
				return From(doc.RootElement);
			}
		}

		static object From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) d[p.Name] = From(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (var x in e.EnumerateArray()) l.Add(From(x));
					return l;
				case JsonValueKind.Number: return e.GetInt32();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return 1;
				case JsonValueKind.False: return 0;
				default: return null;
			}
		}
	}
}
