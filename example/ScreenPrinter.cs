using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The "screen" command: the scene's name, its root objects, and where the texts of its visible
/// labels, the GUI elements and the immediate-mode controls are on the screen (screen pixels,
/// origin bottom left).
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
            Console.WriteLine("  \"" + (label.LanguageKey != null ? LanguageManager.Get(label.LanguageKey) : label.Text) + "\" at " + (int)label.transform.position.x + " " + (int)label.transform.position.y);
        }

        foreach (var element in UnityEngine.Object.FindObjectsOfType<GUIElement>().Where(e => e.enabled && !(e is GUIText && string.IsNullOrEmpty(((GUIText)e).text))))
        {
            var text = element is GUIText ? "\"" + ((GUIText)element).text + "\"" : "[" + element.name + "]";

            Console.WriteLine("  " + text + " at " + (int)(element.transform.position.x * Screen.width) + " " + (int)(element.transform.position.y * Screen.height));
        }

        foreach (var control in EngineHost.GUIControls)
        {
            Console.WriteLine("  [" + control.Value + "] at " + (int)(control.Key.x + control.Key.width / 2) + " " + (int)(Screen.height - control.Key.y - control.Key.height / 2));
        }
    }

    private static bool OnScreen(Vector3 p)
    {
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }
}
