/*
 * Wraps a list produced by JsonDecoder and reads its elements by index. Scalars are unboxed
 * directly. Nested lists and objects are wrapped in new JsonArray or JsonObject views over the
 * same element.
 */
using System.Collections.Generic;

namespace Briletro
{
    // JavaScript Object Notation - Array class
    public class JsonArray
    {
        List<object> _jsonArray;

        // コンストラクタ(Emptyで初期化)
        public JsonArray()
        {
            _jsonArray = new List<object>();
        }

        // コンストラクタ(JsonArray文字列からデコードして初期化)
        public JsonArray(string json)
        {
            // A failed decode leaves _jsonArray null, so it is replaced with an empty list and the
            // instance reports zero elements.
            if(!Decode(json))
                _jsonArray = new List<object>();
        }

        // コンストラクタ(object型から初期化) - internal constructor
        public JsonArray(object value)
        {
            // GetArray uses this for a nested element; the cast throws InvalidCastException unless
            // the value is a List<object>.
            _jsonArray = (List<object>)value;
        }

        // コンストラクタ(cast型から初期化) - internal constructor
        public JsonArray(List<object> value)
        {
            _jsonArray = value;
        }

        // JsonArray文字列からデコードして初期化
        public bool Decode(string json)
        {
            // The as cast yields null both when decoding fails and when the root is not an array,
            // such as a JSON object. Callers of Decode itself must check the result before
            // reading.
            _jsonArray = JsonDecoder.Decode(json) as List<object>;
            return _jsonArray != null;
        }

        // セットされている配列の要素数を取得する
        public int GetCount()
        {
            return _jsonArray.Count;
        }

        // セットされている配列indexに相当するstring値を取得する
        public string GetString(int index) { return (string)_jsonArray[index]; }

        // セットされている配列indexに相当するJsonObjectを取得する
        public JsonObject GetObject(int index) { return new JsonObject(_jsonArray[index]); }

        // セットされている配列indexに相当するJsonArrayを取得する
        public JsonArray GetArray(int index) { return new JsonArray(_jsonArray[index]); }

        // セットされている配列indexに相当する論理値を取得する
        public bool GetBool(int index) { return (bool)_jsonArray[index]; }

        // セットされている配列indexに相当する数値を取得する
        public float GetNumber(int index) { return (float)_jsonArray[index]; }

        // セットされている配列indexに相当する整数型として値を取得する
        public int GetInt(int index) { return (int)GetNumber(index); }

        // セットされている配列indexに相当するlong値を取得する
        public long GetLong(int index) { return (long)GetNumber(index); }

        // セットされている配列indexに相当するfloat値を取得する
        public float GetFloat(int index) { return GetNumber(index); }

        // セットされている配列indexに相当するdouble値を取得する
        public double GetDouble(int index) { return GetNumber(index); }
    }
}
