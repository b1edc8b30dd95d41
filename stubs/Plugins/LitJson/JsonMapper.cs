// Stand-in for LitJSON's JsonMapper: ToObject reads JSON text into JsonData, ToJson writes values as JSON text.
// The JSON syntax itself is handed on to System.Text.Json.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
	/// <summary>Reads and writes JSON text.</summary>
	public static class JsonMapper
	{
		private static readonly JsonWriterOptions _writer_options = new JsonWriterOptions {
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		/// <summary>Reads JSON text; JSON null, and null or blank text, give null.</summary>
		public static JsonData ToObject(string json)
		{
			json = json?.TrimStart('\uFEFF');
			if (string.IsNullOrWhiteSpace(json)) {
				return null;
			}
			// Malformed text throws System.Text.Json's JsonException here, not
			// LitJson.JsonException as in LitJSON, so catches for the latter miss it. Comments and
			// single-quoted strings, which LitJSON's reader accepts by default, are rejected here.
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Read(document.RootElement);
			}
		}

		/// <summary>Writes a value as JSON: JsonData, dictionaries (keys as text), lists and arrays, strings,
		/// numbers, booleans, null; anything else (dates, ...) as System.Text.Json writes it.</summary>
		public static string ToJson(object value)
		{
			ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, _writer_options)) {
				Write(writer, value);
			}
			return Encoding.UTF8.GetString(buffer.WrittenSpan);
		}

		private static JsonData Read(JsonElement element)
		{
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					OrderedDictionary<string, JsonData> members = new OrderedDictionary<string, JsonData>();
					foreach (JsonProperty property in element.EnumerateObject()) {
						members[property.Name] = Read(property.Value);
					}
					return new JsonData(members);
				case JsonValueKind.Array:
					List<JsonData> items = new List<JsonData>();
					foreach (JsonElement item in element.EnumerateArray()) {
						items.Add(Read(item));
					}
					return new JsonData(items);
				case JsonValueKind.String:
					return new JsonData(element.GetString());
				case JsonValueKind.Number:
					if (element.TryGetInt32(out int int_value)) {
						return new JsonData(int_value);
					}
					if (element.TryGetInt64(out long long_value)) {
						return new JsonData(long_value);
					}
					return new JsonData(element.GetDouble());
				case JsonValueKind.True:
					return new JsonData(true);
				case JsonValueKind.False:
					return new JsonData(false);
				default:
					return null;
			}
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value) {
				case null:
					writer.WriteNullValue();
					break;
				case JsonData data when data.IsObject:
					WriteObject(writer, data);
					break;
				case JsonData data when data.IsArray:
					WriteArray(writer, data);
					break;
				case JsonData data:
					Write(writer, data.ScalarValue);
					break;
				case string text:
					writer.WriteStringValue(text);
					break;
				case double number:
					WriteDouble(writer, number);
					break;
				case float number:
					WriteDouble(writer, double.Parse(number.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
					break;
				case IDictionary dictionary:
					WriteObject(writer, dictionary);
					break;
				case IEnumerable items:
					WriteArray(writer, items);
					break;
				default:
					JsonSerializer.Serialize(writer, value, value.GetType());
					break;
			}
		}

		private static void WriteObject(Utf8JsonWriter writer, IDictionary dictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in dictionary) {
				writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}

		private static void WriteArray(Utf8JsonWriter writer, IEnumerable items)
		{
			writer.WriteStartArray();
			foreach (object item in items) {
				Write(writer, item);
			}
			writer.WriteEndArray();
		}

		/// <summary>Writes a double with a decimal point, so that it reads back as a double.</summary>
		private static void WriteDouble(Utf8JsonWriter writer, double number)
		{
			if (double.IsNaN(number) || double.IsInfinity(number)) {
				throw new ArgumentException("JSON has no number " + number);
			}
			string text = number.ToString("R", CultureInfo.InvariantCulture);
			if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0) {
				text += ".0";
			}
			writer.WriteRawValue(text);
		}
	}
}
