/*
 * Checks the local session history with no network. A start, an event and an end leave one start
 * record, one end record and the event, and the first record carries the session id. After a
 * restart and a new start there are two end records, still one event, and nothing marked synced.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SessionTests : EngineTest
{
    [Fact]
    public void ARunKeepsOneEndRecordAndItsEventsAcrossRestarts()
    {
        EngineHost.InternetReachable = false;

        SessionManager.StartSession();
        SessionManager.LogEvent("Level started");
        SessionManager.EndSession();

        var history = StorageManager.Data<SessionHistory>();
        Assert.Equal(1, history.Sessions.Count(s => s.Type == SessionTypes.TYPE_START));
        Assert.Equal(1, history.Sessions.Count(s => s.Type == SessionTypes.TYPE_END));
        Assert.Equal("Level started", history.SessionInfos.Single().Description);
        Assert.Equal(SessionManager.SessionId, history.Sessions[0].Id);
        Assert.NotNull(history.UserInfo);

        NewProcess();
        SessionManager.StartSession();

        history = StorageManager.Data<SessionHistory>();
        Assert.Equal(2, history.Sessions.Count(s => s.Type == SessionTypes.TYPE_END));
        Assert.Single(history.SessionInfos);
        Assert.DoesNotContain(history.Sessions, s => s.Synced);
    }
}
