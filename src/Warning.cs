/*
 * Loads a sensor configuration JSON whose file is chosen by the "warningtype" value in Config, and
 * offers typed reads and writes on it through the shared MHJsonParser. Because the constructor
 * reads Config.Instance, Config's data must already be loaded when this singleton is created.
 * Changes stay in memory until Save writes them back under the same type name.
 */
using System;

using System.Net.Json;

public class Warning : SingletonA<Warning>
{
    public JsonObject m_json { get; set; }
    string m_strWarningType;

    Warning()
    {
        // If Config holds no JSON, the constructor returns early and leaves both the type name and
        // m_json null.
        JsonObjectCollection configCollection = (JsonObjectCollection)Config.Instance.m_json;
        if (configCollection == null)
        {
            return;
        }
        // This one value decides both which sensor file is read and the name Save later writes to.
        m_strWarningType = Config.Instance.GetValueString("warningtype");
        m_json = MHFileManager.ReadSensorConfig(m_strWarningType);
        // Logged at error level even though this is a normal load message.
        UnityEngine.Debug.LogError(string.Format("{0} Load...", m_strWarningType));
    }

    public void Release()
    {
        m_json = null;
    }

    /// <summary>
    /// Saves back under the warning file it was read from.
    /// </summary>
    public void Save()
    {
        MHFileManager.Write(m_strWarningType,m_json);
    }

    public int GetValueInt(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetIntegerValue(m_json,key);
    }

    /// <summary>
    /// Returns 0 when the array element is null; otherwise Convert.ToInt32 parses the text and
    /// throws FormatException if it is not an integer.
    /// </summary>
    public int GetValueInt(string key,int nIdx)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        string tempA = SingletonA<MHJsonParser>.Instance.GetArrayValue(jsonObject, nIdx);
        if(tempA == null)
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
        return SingletonA<MHJsonParser>.Instance.GetDoubleValue(m_json,key);
    }

    public double GetValueDouble(string key,int nIdx)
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

    public void SetObjectValue(string key,string value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json,key,value);
    }

    public void SetObjectValue(string key,int value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    /// <summary>
    /// Both array setters return silently if key does not resolve to a JSON object, so nothing is
    /// added for a missing key.
    /// </summary>
    public void SetArrayValue(string key, int nIdx, string value)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        if (jsonObject == null)
        {
            return;
        }
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject,nIdx,value);
    }

    public void SetArrayValue(string key, int nIdx, int value)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        if (jsonObject == null)
        {
            return;
        }
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject, nIdx, value);
    }
}
