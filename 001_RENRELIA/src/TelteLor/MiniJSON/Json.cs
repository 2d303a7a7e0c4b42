using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace TelteLor.MiniJSON
{
	/// <summary>
	/// JSON text to and from plain objects, handed on to System.Text.Json: an object becomes a
	/// JsonDic, an array a List&lt;object&gt;, every number a double.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// Returns null for null or malformed text.
		/// </summary>
		public static object Deserialize(string json)
		{
			if(json == null)
				return null;
			try
			{
				using(JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch(JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch(e.ValueKind)
			{
			case JsonValueKind.Object:
				JsonDic dic = new JsonDic();
				foreach(JsonProperty p in e.EnumerateObject())
					dic[p.Name] = ToObject(p.Value);
				return dic;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach(JsonElement item in e.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>
		/// Dictionaries become objects, lists arrays; a value of any other type is written as its
		/// ToString() text.
		/// </summary>
		public static string Serialize(object obj)
		{
			using(MemoryStream ms = new MemoryStream())
			{
				using(Utf8JsonWriter w = new Utf8JsonWriter(ms))
				{
					Write(w, obj);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object obj)
		{
			if(obj == null)
				w.WriteNullValue();
			else if(obj is string || obj is char)
				w.WriteStringValue(obj.ToString());
			else if(obj is bool)
				w.WriteBooleanValue((bool)obj);
			else if(obj is IDictionary)
			{
				w.WriteStartObject();
				foreach(DictionaryEntry entry in (IDictionary)obj)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if(obj is IList)
			{
				w.WriteStartArray();
				foreach(object item in (IList)obj)
					Write(w, item);
				w.WriteEndArray();
			}
			else if(obj is float)
				w.WriteNumberValue((float)obj);
			else if(obj is double || obj is decimal)
				w.WriteNumberValue(Convert.ToDouble(obj));
			else if(obj is ulong)
				w.WriteNumberValue((ulong)obj);
			else if(obj is int || obj is uint || obj is long || obj is sbyte || obj is byte || obj is short || obj is ushort)
				w.WriteNumberValue(Convert.ToInt64(obj));
			else
				w.WriteStringValue(obj.ToString());
		}
	}
}
