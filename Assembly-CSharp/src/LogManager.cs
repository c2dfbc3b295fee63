/*
 * Gates debug logging behind a constant switch; both Enabled overloads return the constant false
 * whatever type is asked, so LogTest prints nothing.
 */
using UnityEngine;

public static class LogManager {
    /// <summary>
    /// Flag values combine bitwise; All sets the low 24 bits.
    /// </summary>
    [System.Flags]
    public enum LogType
    {
        Null = 0,
        All = 0xFFFFFF,
        Event = 0x001,
        Network = 0x002,
        Session = 0x004,
        ApplicationState = 8
    }

    private const bool LogEnabled = false;
    public const LogType Type = LogType.Null;

    public static bool Enabled()
    {
        return LogEnabled;
    }

    public static bool Enabled(LogType type)
    {
        return LogEnabled;
    }

    public static void LogTest()
    {
        if (Enabled(LogType.All)) Debug.Log("Log enabled");
        if (Enabled(LogType.Event)) Debug.Log("LogEvent enabled");
        if (Enabled(LogType.Network)) Debug.Log("LogNetwork enabled");
    }
}
