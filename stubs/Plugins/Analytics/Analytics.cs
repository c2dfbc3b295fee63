// Stand-in for the analytics service: events are kept in memory and logged, and a dispatch sends
// nothing anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
    /// <summary>
    /// Every event logged in this run: "category/action[/label][/value]".
    /// </summary>
    public static readonly List<string> Events = new List<string>();

    public static void Dispatch()
    {
        Debug.Log("Analytics: dispatch " + Events.Count + " events");
    }

    public static void LogEvent(string category, string action, string label = null, string value = null)
    {
        string e = string.Join("/", new[] { category, action, label, value }, 0, value != null ? 4 : label != null ? 3 : 2);

        Events.Add(e);
        Debug.Log("Analytics: " + e);
    }

    public static void LogButtonPressed(string screen, string button, string extra = null)
    {
        LogEvent("Button", screen, button, extra);
    }
}
