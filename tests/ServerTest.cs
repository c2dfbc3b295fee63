using RalroRo.Settings.Component;
using UnityEngine;

/// <summary>
/// A test against the game server stand-in, started with empty tables on a free port; the game's
/// setting points at it.
/// </summary>
public abstract class ServerTest : EngineTest
{
    protected ServerTest()
    {
        ComponentSettings.Instance.BaseGamesURL = "http://localhost:" + GameServer.Start(0) + "/games";
    }

    /// <summary>
    /// Runs frames until every request started so far has been answered and handled.
    /// </summary>
    protected static void RunUntilAnswered()
    {
        EngineHost.RunUntil(() => NetworkManager.Requests.Count == 0);
    }
}
