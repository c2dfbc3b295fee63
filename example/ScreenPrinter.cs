using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The "screen" command: the scene's name, its root objects and the texts of its visible labels on
/// the screen.
/// </summary>
public static class ScreenPrinter
{
    public static void Print()
    {
        Console.WriteLine("scene: " + EngineHost.SceneName);

        foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
        {
            Console.WriteLine("  " + go.name);
        }

        foreach (var label in UnityEngine.Object.FindObjectsOfType<CyriTiaGUILabel>().Where(l => l.Visible && !string.IsNullOrEmpty(l.Text) && OnScreen(l.transform.position)))
        {
            Console.WriteLine("  \"" + (label.LanguageKey != null ? LanguageManager.Get(label.LanguageKey) : label.Text) + "\"");
        }
    }

    private static bool OnScreen(Vector3 p)
    {
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }
}
