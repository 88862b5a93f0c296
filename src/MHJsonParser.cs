/*
 * Reads typed values from objects parsed with System.Net.Json and writes values into them. Every
 * getter goes through GetJsonObject, which gives null when the object is not a key collection; the
 * typed getters then convert the stored value with Convert. The setters only replace an entry that
 * already exists, and CreateValue builds the new entry from the value's runtime type.
 */
using System;
using System.Net.Json;

/// <summary>
/// Reads and writes members of the settings JSON. A null object, or a missing key, reads 0, false
/// or null and takes no write.
/// </summary>
public class MHJsonParser : SingletonA<MHJsonParser>
{
    MHJsonParser()
    {

    }

    public JsonObject GetJsonObject(JsonObject json, string key)
    {
        JsonObjectCollection collection = json as JsonObjectCollection;
        if (collection == null)
        {
            return null;
        }
        return collection[key];
    }

    public bool GetBoolValue(JsonObject json, string key)
    {
        JsonObject jsonObject = GetJsonObject(json, key);
        return jsonObject == null ? false : Convert.ToBoolean(jsonObject.GetValue());
    }

    public int GetIntegerValue(JsonObject json, string key)
    {
        JsonObject jsonObject = GetJsonObject(json, key);
        // Convert.ToInt32 rounds a stored double to the nearest even integer, so 2.5 reads 2 and
        // 3.5 reads 4.
        return jsonObject == null ? 0 : Convert.ToInt32(jsonObject.GetValue());
    }

    public double GetDoubleValue(JsonObject json, string key)
    {
        JsonObject jsonObject = GetJsonObject(json, key);
        return jsonObject == null ? 0 : Convert.ToDouble(jsonObject.GetValue());
    }

    public float GetfloatValue(JsonObject json, string key)
    {
        JsonObject jsonObject = GetJsonObject(json, key);
        return jsonObject == null ? 0 : Convert.ToSingle(jsonObject.GetValue());
    }

    public string GetStringValue(JsonObject json, string key)
    {
        JsonObject jsonObject = GetJsonObject(json, key);
        return jsonObject == null ? null : Convert.ToString(jsonObject.GetValue());
    }

    public string GetStringValue(string json, string key)
    {
        return GetStringValue(new JsonTextParser().Parse(json), key);
    }

    /// <summary>
    /// Element nIdx of an array as its value's text ("True", "5", "0.5"); null when there is none.
    /// </summary>
    public string GetArrayValue(JsonObject json, int nIdx)
    {
        JsonArrayCollection array = json as JsonArrayCollection;
        if (array == null || nIdx < 0 || nIdx >= array.Count)
        {
            return null;
        }
        object value = array[nIdx].GetValue();
        return value == null ? null : value.ToString();
    }

    public void SetObjectValue(JsonObject json, string key, object value)
    {
        JsonObjectCollection collection = json as JsonObjectCollection;
        // A setter never adds a key; writing a key that has no entry changes nothing.
        if (collection == null || collection[key] == null)
        {
            return;
        }
        collection[key] = CreateValue(key, value);
    }

    public void SetArrayValue(JsonObject json, int nIdx, object value)
    {
        JsonArrayCollection array = json as JsonArrayCollection;
        if (array == null || nIdx < 0 || nIdx >= array.Count)
        {
            return;
        }
        // The new entry is given no name, since array elements are unnamed.
        array[nIdx] = CreateValue(null, value);
    }

    JsonObject CreateValue(string key, object value)
    {
        if (value is string)
        {
            return new JsonStringValue(key, (string)value);
        }
        if (value is bool)
        {
            return new JsonBooleanValue(key, (bool)value);
        }
        return new JsonNumericValue(key, Convert.ToDouble(value));
    }
}
