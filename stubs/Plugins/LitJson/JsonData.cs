// Stand-in for LitJSON's JsonData: one JSON value as JsonMapper.ToObject reads it (object, array, string,
// number or boolean; JSON null is a null reference). Integers are ints where they fit, else longs; other numbers
// are doubles. Objects keep their members in the order read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LitJson
{
	/// <summary>A JSON value; null stands for JSON null.</summary>
	public class JsonData : IDictionary, IList
	{
		private enum Kind { Object, Array, String, Int, Long, Double, Boolean }

		private readonly Kind _kind;
		private readonly OrderedDictionary<string, JsonData> _object;
		private readonly List<JsonData> _array;
		private readonly object _value;

		internal JsonData(OrderedDictionary<string, JsonData> members)
		{
			_kind = Kind.Object;
			_object = members;
		}

		internal JsonData(List<JsonData> items)
		{
			_kind = Kind.Array;
			_array = items;
		}

		internal JsonData(string value) : this(Kind.String, value) { }
		internal JsonData(int value) : this(Kind.Int, value) { }
		internal JsonData(long value) : this(Kind.Long, value) { }
		internal JsonData(double value) : this(Kind.Double, value) { }
		internal JsonData(bool value) : this(Kind.Boolean, value) { }

		private JsonData(Kind kind, object value)
		{
			_kind = kind;
			_value = value;
		}

		public bool IsObject => _kind == Kind.Object;
		public bool IsArray => _kind == Kind.Array;
		public bool IsString => _kind == Kind.String;
		public bool IsInt => _kind == Kind.Int;
		public bool IsLong => _kind == Kind.Long;
		public bool IsDouble => _kind == Kind.Double;
		public bool IsBoolean => _kind == Kind.Boolean;

		/// <summary>The string, int, long, double or bool of a scalar value.</summary>
		internal object ScalarValue => _value;

		/// <summary>Number of members of an object, or of items of an array.</summary>
		public int Count => _kind == Kind.Object ? _object.Count : AsArray().Count;

		/// <summary>Member names of an object, in the order read.</summary>
		public ICollection<string> Keys => AsObject().Keys;

		/// <summary>Member of an object; a missing name throws KeyNotFoundException.</summary>
		public JsonData this[string key]
		{
			get { return AsObject()[key]; }
			set { AsObject()[key] = value; }
		}

		/// <summary>Item of an array, or value of an object's member at that position.</summary>
		public JsonData this[int index]
		{
			get { return _kind == Kind.Object ? _object.GetAt(index).Value : AsArray()[index]; }
			set
			{
				if (_kind == Kind.Object) {
					_object.SetAt(index, value);
				} else {
					AsArray()[index] = value;
				}
			}
		}

		public static explicit operator string(JsonData data)
		{
			return data == null ? null : (string)Scalar(data, Kind.String);
		}

		public static explicit operator int(JsonData data)
		{
			return (int)Scalar(data, Kind.Int);
		}

		public static explicit operator long(JsonData data)
		{
			if (data != null && data._kind == Kind.Int) {
				return (int)data._value;
			}
			return (long)Scalar(data, Kind.Long);
		}

		public static explicit operator double(JsonData data)
		{
			if (data != null && (data._kind == Kind.Int || data._kind == Kind.Long)) {
				return Convert.ToDouble(data._value, CultureInfo.InvariantCulture);
			}
			return (double)Scalar(data, Kind.Double);
		}

		public static explicit operator bool(JsonData data)
		{
			return (bool)Scalar(data, Kind.Boolean);
		}

		/// <summary>JSON text of this value.</summary>
		public string ToJson()
		{
			return JsonMapper.ToJson(this);
		}

		/// <summary>A string as it is, a number or boolean as text, an object or array as JSON.</summary>
		public override string ToString()
		{
			switch (_kind) {
				case Kind.Object:
				case Kind.Array:
					return ToJson();
				case Kind.Double:
					return ((double)_value).ToString("R", CultureInfo.InvariantCulture);
				default:
					return Convert.ToString(_value, CultureInfo.InvariantCulture);
			}
		}

		private static object Scalar(JsonData data, Kind kind)
		{
			if (data == null || data._kind != kind) {
				throw new InvalidCastException("JsonData " + (data == null ? "null" : data._kind.ToString()) + " is not " + kind);
			}
			return data._value;
		}

		private OrderedDictionary<string, JsonData> AsObject()
		{
			if (_kind != Kind.Object) {
				throw new InvalidOperationException("JsonData " + _kind + " is not an object");
			}
			return _object;
		}

		private List<JsonData> AsArray()
		{
			if (_kind != Kind.Array) {
				throw new InvalidOperationException("JsonData " + _kind + " is not an array");
			}
			return _array;
		}

		private static string KeyOf(object key)
		{
			if (key is string name) {
				return name;
			}
			throw new ArgumentException("JsonData member names are strings");
		}

		private static JsonData ValueOf(object value)
		{
			if (value == null || value is JsonData) {
				return (JsonData)value;
			}
			throw new ArgumentException("JsonData holds JsonData values, not " + value.GetType());
		}

		// IDictionary: an object's members as DictionaryEntry (string, JsonData).
		object IDictionary.this[object key]
		{
			get { return AsObject().TryGetValue(KeyOf(key), out JsonData value) ? value : null; }
			set { AsObject()[KeyOf(key)] = ValueOf(value); }
		}

		ICollection IDictionary.Keys => new List<string>(AsObject().Keys);
		ICollection IDictionary.Values => new List<JsonData>(AsObject().Values);
		bool IDictionary.IsFixedSize => false;
		bool IDictionary.IsReadOnly => false;
		bool IDictionary.Contains(object key) => AsObject().ContainsKey(KeyOf(key));
		void IDictionary.Add(object key, object value) => AsObject().Add(KeyOf(key), ValueOf(value));
		void IDictionary.Clear() => AsObject().Clear();
		void IDictionary.Remove(object key) => AsObject().Remove(KeyOf(key));
		IDictionaryEnumerator IDictionary.GetEnumerator() => ((IDictionary)AsObject()).GetEnumerator();

		// IList: an array's items.
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = ValueOf(value); }
		}

		bool IList.IsFixedSize => false;
		bool IList.IsReadOnly => false;
		bool IList.Contains(object value) => AsArray().Contains(value as JsonData);
		int IList.IndexOf(object value) => AsArray().IndexOf(value as JsonData);
		void IList.Insert(int index, object value) => AsArray().Insert(index, ValueOf(value));
		void IList.Remove(object value) => AsArray().Remove(value as JsonData);
		void IList.RemoveAt(int index) => AsArray().RemoveAt(index);
		void IList.Clear() => AsArray().Clear();

		int IList.Add(object value)
		{
			List<JsonData> items = AsArray();
			items.Add(ValueOf(value));
			return items.Count - 1;
		}

		// ICollection / IEnumerable: DictionaryEntry items for an object, JsonData items for an array.
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (object item in this) {
				array.SetValue(item, index++);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			if (_kind == Kind.Object) {
				return ((IDictionary)this).GetEnumerator();
			}
			return ((IEnumerable)AsArray()).GetEnumerator();
		}
	}
}
