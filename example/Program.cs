using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scenes in build order, loads the first (or the one named in the
/// arguments), runs frames in real time and reads the device's input from stdin, one command a
/// line: tap X Y, down X Y, move X Y, up X Y, key NAME, wait SECONDS, screen, pause, resume, quit.
/// The end of the input quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var commands = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;

            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }

            commands.Add("quit");
        });

        reader.IsBackground = true;
        reader.Start();

        SceneList.Register();
        EngineHost.RealTime = true;
        EngineHost.LoadScene(args.Length > 0 ? args[0] : SceneList.First);

        while (!EngineHost.HasQuit)
        {
            EngineHost.Frame();

            string command;

            while (!EngineHost.HasQuit && commands.TryTake(out command))
            {
                Run(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Run(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }

        switch (words[0])
        {
            case "tap":
                EngineHost.MouseDown(Number(words[1]), Number(words[2]));
                EngineHost.Frame();
                EngineHost.MouseUp(Number(words[1]), Number(words[2]));
                EngineHost.Frame();
                break;
            case "down":
                EngineHost.MouseDown(Number(words[1]), Number(words[2]));
                EngineHost.Frame();
                break;
            case "move":
                EngineHost.MouseMove(Number(words[1]), Number(words[2]));
                EngineHost.Frame();
                break;
            case "up":
                EngineHost.MouseUp(Number(words[1]), Number(words[2]));
                EngineHost.Frame();
                break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);

                EngineHost.KeyDown(key);
                EngineHost.Frame();
                EngineHost.KeyUp(key);
                break;
            case "wait":
                EngineHost.Wait(Number(words[1]));
                break;
            case "screen":
                ScreenPrinter.Print();
                break;
            case "pause":
                EngineHost.Pause(true);
                break;
            case "resume":
                EngineHost.Pause(false);
                break;
            case "quit":
                EngineHost.Quit();
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }
}
