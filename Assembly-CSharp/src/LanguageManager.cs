using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, from the language file in Resources: one "key=text" a line.
/// </summary>
public static class LanguageManager
{
    private const string LanguageFile = "Languages/English";

    private static Dictionary<string, string> texts;

    private static Dictionary<string, string> Texts
    {
        get
        {
            if (texts == null)
            {
                Initialize();
            }

            return texts;
        }
    }

    public static void Initialize()
    {
        texts = new Dictionary<string, string>();

        foreach (var line in ((TextAsset)Resources.Load(LanguageFile)).text.Split('\n'))
        {
            var separator = line.IndexOf('=');

            if (separator > 0)
            {
                texts[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }
    }

    /// <summary>
    /// A key the file lacks gives the key itself, so the missing text shows where it belongs.
    /// </summary>
    public static string Get(string key)
    {
        string text;

        return Texts.TryGetValue(key, out text) ? text : key;
    }

    public static bool ContainsKey(string key)
    {
        return Texts.ContainsKey(key);
    }
}
