using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes every Debug log line, with its time and type, to a file of the day under the Log folder.
/// </summary>
public static class MHLogManager
{
    static StreamWriter m_writer;

    public static void LoadLog()
    {
        Destroy();

        string strFolder = Path.Combine(Application.persistentDataPath, "Log");
        Directory.CreateDirectory(strFolder);
        m_writer = new StreamWriter(Path.Combine(strFolder, DateTime.Now.ToString("yyyyMMdd") + ".txt"), true);
        m_writer.AutoFlush = true;

        Application.logMessageReceived += OnLogMessage;
    }

    static void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        m_writer.WriteLine(string.Format("[{0}] [{1}] {2}", DateTime.Now.ToString("HH:mm:ss.fff"), type, condition));
    }

    public static void Destroy()
    {
        Application.logMessageReceived -= OnLogMessage;

        if (m_writer != null)
        {
            m_writer.Close();
            m_writer = null;
        }
    }
}
