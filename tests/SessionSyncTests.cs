/*
 * Checks that session records reach the server only at the start after the run that made them. The
 * first start sends nothing, and each later start sends the previous run's records. The user info
 * goes out once, and the current run's records stay unsynced.
 */
using System.Linq;
using Xunit;

public class SessionSyncTests : ServerTest
{
    [Fact]
    public void EachRunsRecordsReachTheServerOnceAtTheNextStart()
    {
        SessionManager.StartSession();
        RunUntilAnswered();
        Assert.Empty(GameServer.Received("Session"));

        NewProcess();
        SessionManager.StartSession();
        RunUntilAnswered();
        Assert.Equal(2, GameServer.Received("Session").Length);
        // The first record sent carries the id of the session that started first.
        Assert.Contains(SessionManager.SessionId, GameServer.Received("Session")[0]);

        NewProcess();
        SessionManager.StartSession();
        RunUntilAnswered();
        Assert.Equal(4, GameServer.Received("Session").Length);
        Assert.Single(GameServer.Received("SessionUserInfo"));
        Assert.Equal(new[] { true, true, false, false }, StorageManager.Data<SessionHistory>().Sessions.Select(s => s.Synced));
    }
}
