/*
 * Checks the callbacks of NetworkManager's GET and POST against a local game server. An offline
 * GET fails at once, and a GET to a stopped server fails after its round trip. A repeated GET to a
 * URL still in flight is dropped without a callback, a cancelled GET reports failure, and two
 * POSTs passed true both get their answer.
 */
using System.Collections.Generic;
using RalroRo.Extensions;
using UnityEngine;
using Xunit;

public class NetworkTests : ServerTest
{
    string Template
    {
        get { return RalroRo.Extensions.URLHelper.BaseGamesURLWithBundle + "/templates.php?twitter"; }
    }

    [Fact]
    public void AGetWhileOfflineOrToADeadAddressFails()
    {
        var results = new List<bool>();
        string url = Template;

        EngineHost.InternetReachable = false;
        // No frames run before the assert, so the offline failure must be reported inside GET
        // itself.
        NetworkManager.GET(url, (ok, www) => results.Add(ok));
        Assert.Equal(new[] { false }, results);

        GameServer.Stop();
        EngineHost.InternetReachable = true;
        NetworkManager.GET(url, (ok, www) => results.Add(ok));
        RunUntilAnswered();
        Assert.Equal(new[] { false, false }, results);
    }

    [Fact]
    public void ADuplicateGetIsDroppedAndACancelledOneFails()
    {
        var results = new List<string>();

        NetworkManager.GET(Template, (ok, www) => results.Add(ok ? www.text : "failed"));
        // Same URL while the first is pending; the test expects this callback never to run.
        NetworkManager.GET(Template, (ok, www) => results.Add("duplicate"));
        RunUntilAnswered();
        // Two extra frames give a late duplicate callback time to show up before Assert.Single.
        EngineHost.Frames(2);
        Assert.Single(results);
        Assert.Contains("{HomeName}", results[0]);

        NetworkManager.GET(Template, (ok, www) => results.Add(ok ? www.text : "failed"));
        NetworkManager.CANCEL(Template);
        RunUntilAnswered();
        Assert.Equal("failed", results[1]);
    }

    [Fact]
    public void TwoPostsToOneUrlThatWaitForTheirAnswersBothGetIt()
    {
        var results = new List<bool>();
        string url = SRLeaderBoardManager.GetAddUserUrl();

        NetworkManager.POST(url, new SRUser().ToJson(), (ok, www) => results.Add(ok), true);
        NetworkManager.POST(url, new SRUser().ToJson(), (ok, www) => results.Add(ok), true);
        RunUntilAnswered();
        Assert.Equal(new[] { true, true }, results);
    }
}
