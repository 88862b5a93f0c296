using System.IO;
using System.Net.Json;
using UnityEngine;

/// <summary>
/// Settings files are "name.json" under the streaming assets folder; a missing file reads null.
/// </summary>
public static class MHFileManager
{
    // The last file that IsFile looked for; LoadATS reads the launcher's serial file from there.
    internal static string strATSFile;

    public static JsonObject ReadConfig()
    {
        return Read("config");
    }

    public static JsonObject ReadGameConfig(string name)
    {
        return Read(name);
    }

    public static JsonObject ReadSensorConfig(string name)
    {
        return Read(name);
    }

    static JsonObject Read(string name)
    {
        string strPath = Path.Combine(Application.streamingAssetsPath, name + ".json");
        if (File.Exists(strPath) == false)
        {
            return null;
        }
        return new JsonTextParser().Parse(File.ReadAllText(strPath));
    }

    public static void Write(string name, JsonObject json)
    {
        string strPath = Path.Combine(Application.streamingAssetsPath, name + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(strPath));
        File.WriteAllText(strPath, json.ToString());
    }

    public static bool IsFile(string folder, string file)
    {
        strATSFile = Path.Combine(folder, file);
        return File.Exists(strATSFile);
    }

    public static string LoadATS()
    {
        return File.ReadAllText(strATSFile);
    }
}
