/*
 * Gives typed read access to decoded JSON through extension methods on the Dictionary<string,
 * object> and List<object> values JsonDecoder returns, and through JsonObject, which wraps such a
 * dictionary. Dictionary lookups return null, false or 0 when a key is missing, while list lookups
 * index directly. Every getter casts or unboxes the stored object, so a value of another type
 * throws InvalidCastException. Numbers must be boxed floats, as the decoder makes them, and the
 * int, long and double variants convert from that float.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
	public static class JsonExtension
	{
		public static string GetString(this Dictionary<string, object> dict, string key)
		{
			object value;

			if (dict.TryGetValue(key, out value)) {
				// A missing key returns null, but a key present with a non-string value throws.
				return (string)value;
			}

			return null;
		}

		public static Dictionary<string, object> GetObject(this Dictionary<string, object> dict, string key)
		{
			object value;

			if (dict.TryGetValue(key, out value)) {
				return (Dictionary<string, object>)value;
			}

			return null;
		}

		public static List<object> GetArray(this Dictionary<string, object> dict, string key)
		{
			object value;

			if (dict.TryGetValue(key, out value)) {
				return (List<object>)value;
			}

			return null;
		}

		public static bool GetBool(this Dictionary<string, object> dict, string key)
		{
			object value;

			if (dict.TryGetValue(key, out value)) {
				return (bool)value;
			}

			return false;
		}

		public static float GetNumber(this Dictionary<string, object> dict, string key)
		{
			object value;

			if (dict.TryGetValue(key, out value)) {
				return (float)value;
			}

			return 0;
		}

		#region implicit cast extension for value type

		public static int GetInt(this Dictionary<string, object> dict, string key)
		{
			// Truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
			return (int)GetNumber(dict, key);
		}

		public static long GetLong(this Dictionary<string, object> dict, string key)
		{
			return (long)GetNumber(dict, key);
		}

		public static float GetFloat(this Dictionary<string, object> dict, string key)
		{
			return GetNumber(dict, key);
		}

		public static double GetDouble(this Dictionary<string, object> dict, string key)
		{
			// Widens the float, so 0.1 comes back as about 0.100000001490116.
			return GetNumber(dict, key);
		}

		#endregion

		#region index access extenstion

		public static string GetString(this List<object> list, int index)
		{
			// An index outside the list throws ArgumentOutOfRangeException.
			return (string)list[index];
		}

		public static Dictionary<string, object> GetObject(this List<object> list, int index)
		{
			return (Dictionary<string, object>)list[index];
		}

		public static List<object> GetArray(this List<object> list, int index)
		{
			return (List<object>)list[index];
		}

		public static bool GetBool(this List<object> list, int index)
		{
			return (bool)list[index];
		}

		public static float GetNumber(this List<object> list, int index)
		{
			return (float)list[index];
		}

		#endregion

		#region index access, implicit cast extension for value type

		public static int GetInt(this List<object> list, int index)
		{
			return (int)GetNumber(list, index);
		}

		public static long GetLong(this List<object> list, int index)
		{
			return (long)GetNumber(list, index);
		}

		public static float GetFloat(this List<object> list, int index)
		{
			return (float)GetNumber(list, index);
		}

		public static double GetDouble(this List<object> list, int index)
		{
			return (double)GetNumber(list, index);
		}

		#endregion
	}

	public class JsonObject
	{
		private Dictionary<string, object> _jsonObject;

		#region convenient methods

		public JsonObject()
		{
			_jsonObject = new Dictionary<string, object>();
		}

		public JsonObject(string json)
		{
			// When the text does not decode to an object, Decode has set the field to null, so it
			// is replaced with an empty dictionary.
			if(!Decode(json)) {
				_jsonObject = new Dictionary<string, object>();
			}
		}

		public JsonObject(object value)
		{
			// Throws if value is not a dictionary; the dictionary is shared, not copied.
			_jsonObject = (Dictionary<string, object>)value;
		}

		public JsonObject(Dictionary<string, object> value)
		{
			_jsonObject = value;
		}

		public bool Decode(string json)
		{
			// A result that is not an object, such as an array or a failed parse, leaves the field
			// null, and every getter then throws until a Decode succeeds.
			_jsonObject = JsonDecoder.Decode(json) as Dictionary<string, object>;
			return _jsonObject != null;
		}

		#endregion

		public int GetCount()
		{
			return _jsonObject.Count;
		}

		public string GetString(string key)
		{
			object value;

			if (_jsonObject.TryGetValue(key, out value)) {
				return (string)value;
			}

			return null;
		}

		public JsonObject GetObject(string key)
		{
			object value;

			if (_jsonObject.TryGetValue(key, out value)) {
				// The nested dictionary is shared with this object, not copied.
				return new JsonObject(value);
			}

			return null;
		}

		public JsonArray GetArray(string key)
		{
			object value;

			if (_jsonObject.TryGetValue(key, out value)) {
				// The stored value is passed unchanged to the JsonArray constructor.
				return new JsonArray(value);
			}

			return null;
		}

		public bool GetBool(string key)
		{
			object value;

			if (_jsonObject.TryGetValue(key, out value)) {
				return (bool)value;
			}

			return false;
		}

		public float GetNumber(string key)
		{
			object value;

			if (_jsonObject.TryGetValue(key, out value)) {
				return (float)value;
			}

			return 0;
		}

		#region value type extension

		public int GetInt(string key)
		{
			return (int)GetNumber(key);
		}

		public long GetLong(string key)
		{
			return (long)GetNumber(key);
		}

		public float GetFloat(string key)
		{
			return GetNumber(key);
		}

		public double GetDouble(string key)
		{
			return GetNumber(key);
		}

		#endregion
	}
}
