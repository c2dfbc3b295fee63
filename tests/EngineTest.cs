using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine, a data folder of its own, and the game's static state as a
/// fresh process has it.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "ralroro-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = DataPath;
        Directory.CreateDirectory(DataPath);
        FB.TestAcceptLogin(null);
        NewProcess();
    }

    /// <summary>
    /// Forgets what the game keeps in static fields, as a restart does; files stay.
    /// </summary>
    protected static void NewProcess()
    {
        ((IDictionary)GetStatic(typeof(StorageManager), "data")).Clear();
        SetStatic(typeof(SessionManager), "sessionHistory", null);
        SetStatic(typeof(SessionManager), "sessionEnd", null);
        NetworkManager.Requests.Clear();
        LoginManager.userid = null;
        SetStatic(typeof(UserManager), "OnAuthenticateComplete", (Action<User>)(u => { }));
        SetStatic(typeof(UserManager), "OnUpdateFacebook", (Action<UpdateInfo>)(u => { }));
        SetStatic(typeof(FacebookManager), "OnFacebookLogin", (Action)(() => { }));
        SetStatic(typeof(IAPHelper), "InAppEnabled", false);
        InputManager.IsButtonPressed = false;
        SetStatic(typeof(UserData), "instance", null);
        SetStatic(typeof(AdHandler), "isInitialized", false);

        foreach (var e in new[] { "OnLeaderBoardLoaded", "OnLeaderBoardLoadCancelled", "OnScoreUpdated", "OnTableChanged" })
        {
            SetStatic(typeof(LeaderBoardManager), e, (Action)(() => { }));
        }
    }

    /// <summary>
    /// A touch down and up at a screen point, then frames for what the tap starts.
    /// </summary>
    protected static void Tap(float x, float y, int frames = 15)
    {
        EngineHost.MouseDown(x, y);
        EngineHost.Frame();
        EngineHost.MouseUp(x, y);
        EngineHost.Frames(frames);
    }

    protected static void Tap(Component at, int frames = 15)
    {
        Tap(at.transform.position.x, at.transform.position.y, frames);
    }

    /// <summary>
    /// A key pressed for a frame, then frames for what it starts.
    /// </summary>
    protected static void Key(KeyCode key, int frames = 30)
    {
        EngineHost.KeyDown(key);
        EngineHost.Frame();
        EngineHost.KeyUp(key);
        EngineHost.Frames(frames);
    }

    protected static object GetStatic(Type type, string field)
    {
        return type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    public void Dispose()
    {
        EngineHost.Reset();

        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}
