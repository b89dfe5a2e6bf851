// Stand-in for MiniJSON (as bundled with the Everyplay SDK), handed on to System.Text.Json. It gives
// MiniJSON's shapes: Dictionary<string, object>, List<object>, long, double, string, bool and null;
// text that is not JSON gives null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace EveryplayMiniJSON
{
	public static class Json
	{
		public static object Deserialize (string json)
		{
			if (json == null)
				return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse (json))
					return Value (doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Value (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object> ();
				foreach (JsonProperty p in e.EnumerateObject ())
					d [p.Name] = Value (p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> list = new List<object> ();
				foreach (JsonElement item in e.EnumerateArray ())
					list.Add (Value (item));
				return list;
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64 (out l) ? (object)l : e.GetDouble ();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize (object obj)
		{
			using (MemoryStream stream = new MemoryStream ()) {
				using (Utf8JsonWriter writer = new Utf8JsonWriter (stream))
					Write (writer, obj);
				return Encoding.UTF8.GetString (stream.ToArray ());
			}
		}

		static void Write (Utf8JsonWriter w, object o)
		{
			if (o == null)
				w.WriteNullValue ();
			else if (o is string || o is char)
				w.WriteStringValue (o.ToString ());
			else if (o is bool)
				w.WriteBooleanValue ((bool)o);
			else if (o is IDictionary) {
				w.WriteStartObject ();
				foreach (DictionaryEntry kv in (IDictionary)o) {
					w.WritePropertyName (kv.Key.ToString ());
					Write (w, kv.Value);
				}
				w.WriteEndObject ();
			} else if (o is IList) {
				w.WriteStartArray ();
				foreach (object item in (IList)o)
					Write (w, item);
				w.WriteEndArray ();
			} else if (o is float || o is double || o is decimal)
				w.WriteNumberValue (System.Convert.ToDouble (o, CultureInfo.InvariantCulture));
			else if (o is int || o is long || o is short || o is byte || o is uint || o is ulong || o is sbyte || o is ushort || o is System.Enum)
				w.WriteNumberValue (System.Convert.ToInt64 (o, CultureInfo.InvariantCulture));
			else
				w.WriteStringValue (o.ToString ());
		}
	}
}
