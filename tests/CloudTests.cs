/*
 * Checks that a cloud restore brings back the server's Settings after a local loss, but a second
 * restore keeps the newer local value and the server logs one Restore.
 */
using System.IO;
using Xunit;

public class CloudTests : ServerTest
{
    [Fact]
    public void RestoreBringsBackTheServerCopyOnlyWhenItIsNewer()
    {
        FB.TestAcceptLogin("fb-1");
        FacebookManager.Login();
        StorageManager.Data<Settings>().Music = true;
        StorageManager.Save<Settings>();
        // The uploaded copy carries an early fixed timestamp, set after the local save.
        StorageManager.Data<Settings>().TimeStamp = "20000101000000";
        StorageManager.SaveToCloud(typeof(Settings));
        RunUntilAnswered();

        // Deleting the file and clearing static state makes the game start from default settings.
        File.Delete(StorageManager.GetFileName(typeof(Settings)));
        NewProcess();
        Assert.False(StorageManager.Data<Settings>().Music);
        StorageManager.RestoreFromCloud();
        RunUntilAnswered();
        Assert.True(StorageManager.Data<Settings>().Music);

        StorageManager.Data<Settings>().Music = false;
        StorageManager.Save<Settings>();
        StorageManager.RestoreFromCloud();
        RunUntilAnswered();
        Assert.False(StorageManager.Data<Settings>().Music);
        Assert.Single(GameServer.Received("Restore"));
    }
}
