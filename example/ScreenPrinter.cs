using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The "screen" command: the scene's name and what is visible in it.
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
    }
}
