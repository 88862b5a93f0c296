/*
 * Loads a named game settings JSON file on request and offers typed reads and writes through the
 * shared MHJsonParser, mirroring Config with extra float and bool overloads. Load must run before
 * any other member, because the constructor leaves the JSON object null. Load remembers the file
 * name, and Save writes the edited object back under that name prefixed with "Output/", so
 * Load("stage1") followed by Save writes "Output/stage1".
 */
using System;

using System.Net.Json;

public class Setting: SingletonA<Setting>
{
    /// <summary>
    /// Name passed to Load; Save reuses it to build the output path.
    /// </summary>
    string paths;
    JsonObject m_json;

    Setting()
    {

    }

    public void Release()
    {
        m_json = null;
    }

    /// <summary>
    /// Replaces any previously loaded settings, and Save will target the new name from then on.
    /// </summary>
    public void Load(string setting)
    {
        paths = setting;
        m_json = MHFileManager.ReadGameConfig(setting);
    }

    public void Save()
    {
        MHFileManager.Write(string.Format("Output/{0}", paths), m_json);
    }

    public bool GetValueBool(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetBoolValue(m_json, key);
    }

    /// <summary>
    /// The array element is compared as text, exactly and case-sensitively: only "True" gives true,
    /// while "False", "true", "1" or a null element all give false.
    /// </summary>
    public bool GetValueBool(string key, int nIdx)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        string tempA = SingletonA<MHJsonParser>.Instance.GetArrayValue(jsonObject, nIdx);
        if (tempA == null)
        {
            return false;
        }
        else
        {
            bool tempBool = false;
            if (tempA.Equals("False"))
            {
                tempBool = false;
            }
            else if (tempA.Equals("True"))
            {
                tempBool = true;
            }
            return tempBool;
        }
    }

    public int GetValueInt(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetIntegerValue(m_json, key);
    }

    /// <summary>
    /// Returns 0 for a null element; non-numeric text makes Convert.ToInt32 throw FormatException.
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

    public float GetValueFloat(string key)
    {
        return SingletonA<MHJsonParser>.Instance.GetfloatValue(m_json, key);
    }

    /// <summary>
    /// Parses as double and then narrows to float, so digits beyond float precision are dropped;
    /// for example "0.1234567891" comes back as about 0.1234568.
    /// </summary>
    public float GetValueFloat(string key, int nIdx)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        string tempA = SingletonA<MHJsonParser>.Instance.GetArrayValue(jsonObject, nIdx);
        if (tempA == null)
        {
            return 0;
        }
        else
        {
            return (float)Convert.ToDouble(tempA);
        }
    }

    public void SetObjectValue(string key, string value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    public void SetObjectValue(string key, int value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    public void SetObjectValue(string key, float value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    /// <summary>
    /// Declared internal, unlike the other setters, so only code in the same assembly can call it.
    /// </summary>
    internal void SetObjectValue(string key, bool value)
    {
        SingletonA<MHJsonParser>.Instance.SetObjectValue(m_json, key, value);
    }

    /// <summary>
    /// All four array setters return silently when key does not resolve to a JSON object, leaving
    /// the settings unchanged.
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

    public void SetArrayValue(string key, int nIdx, bool value)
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
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject, nIdx, value);
    }

    public void SetArrayValue(string key, int nIdx, float value)
    {
        JsonObject jsonObject = SingletonA<MHJsonParser>.Instance.GetJsonObject(m_json, key);
        if (jsonObject == null)
        {
            return;
        }
        SingletonA<MHJsonParser>.Instance.SetArrayValue(jsonObject, nIdx, value);
    }
}
