/*
 * Holds the program's main configuration as a JSON object read by MHFileManager.ReadConfig in the
 * constructor, and passes typed reads and writes to the shared MHJsonParser against that one
 * object. Setter changes stay in memory until Save writes the whole object back under the name
 * "config". Release drops the object, so calls made after it hand null to the parser.
 */
using System;

using System.Net.Json;

public class Config : SingletonA<Config>
{
    /// <summary>
    /// Publicly readable so other singletons can inspect it; Warning casts it to
    /// JsonObjectCollection before loading its own file.
    /// </summary>
    public JsonObject m_json { get; private set; }

    Config()
    {
        m_json = MHFileManager.ReadConfig();
    }

    public void Release()
    {
        m_json = null;
    }

    public void Save()
    {
        MHFileManager.Write("config", m_json);
    }

    public bool GetValueBool(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetBoolValue(m_json, key);
    }

    public int GetValueInt(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetIntegerValue(m_json, key);
    }

    /// <summary>
    /// Looks up key as a nested JSON object, reads element nIdx as text, and returns 0 when that
    /// text is null; otherwise Convert.ToInt32 parses it, which throws FormatException for text
    /// such as "1.5".
    /// </summary>
    public int GetValueInt(string key, int nIdx)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        string tempA = SingletonA<MHJsonParser>.Instance.GetArrayValue(jsonObject, nIdx);
        if (tempA == null)
        {
            return 0;
        }
        else
        {
            return Convert.ToInt32(tempA);
        }
    }

    public double GetValueDouble(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetDoubleValue(m_json, key);
    }

    public double GetValueDouble(string key, int nIdx)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        string tempA = SingletonA<MHJsonParser>.Instance.GetArrayValue(jsonObject, nIdx);
        if (tempA == null)
        {
            return 0;
        }
        else
        {
            return Convert.ToDouble(tempA);
        }
    }
    public string GetValueString(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetStringValue(m_json, key);
    }

    public void SetObjectValue(string key, string value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    public void SetObjectValue(string key, int value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    /// <summary>
    /// When key does not resolve to a JSON object the call returns without writing, so a missing
    /// key is never created.
    /// </summary>
    public void SetArrayValue(string key, int nIdx, string value)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        if (jsonObject == null)
        {
            return;
        }
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject, nIdx, value);
    }

    public void SetArrayValue(string key, int nIdx, int value)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        if (jsonObject == null)
        {
            return;
        }
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject,nIdx,value);
    }
}
