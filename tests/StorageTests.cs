/*
 * Checks StorageManager persistence. Data<T> returns a stored object per type: loaded from a file
 * under DataPath, or new when that file is missing or unreadable. Saving stamps TimeStamp and
 * writes no readable field names, and JsonIgnore members do not come back. The Settings and
 * Purchases constructors take their starting values from PlayerPrefs. NewProcess drops in-memory
 * objects, so each read after it comes from disk.
 */
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class StorageTests : EngineTest
{
    public class IgnoreProbe
    {
        public int Kept;

        [JsonIgnore] public int Ignored;

        /// <summary>
        /// Written to the file but skipped when read back, so it also comes back as 0.
        /// </summary>
        [JsonIgnore(JsonIgnoreWhen.Deserializing)] public int WrittenOnly;
    }

    [Fact]
    public void SavedDataIsEncryptedAndReadBackByAFreshProcess()
    {
        var settings = StorageManager.Data<Settings>();
        settings.Music = true;
        settings.isFirstNail = false;
        StorageManager.SaveAll();

        var file = StorageManager.GetFileName(typeof(Settings));
        Assert.StartsWith(DataPath, file);
        // A field name in plain text would mean the file is readable as-is.
        Assert.DoesNotContain("isFirstNail", File.ReadAllText(file));

        NewProcess();
        var loaded = StorageManager.Data<Settings>();
        // A fresh object is loaded from disk, not the one cached before NewProcess.
        Assert.NotSame(settings, loaded);
        Assert.True(loaded.Music);
        Assert.False(loaded.isFirstNail);
        Assert.Equal(settings.TimeStamp, loaded.TimeStamp);
    }

    [Fact]
    public void MissingOrUnreadableFileGivesANewObject()
    {
        // A new User has ID -1, and reading it does not create its file.
        Assert.Equal(-1, StorageManager.Data<User>().ID);
        Assert.False(File.Exists(StorageManager.GetFileName(typeof(User))));

        File.WriteAllText(StorageManager.GetFileName(typeof(User)), "not a saved file");
        NewProcess();
        Assert.Equal(-1, StorageManager.Data<User>().ID);
    }

    [Fact]
    public void IgnoredMembersAreNeitherWrittenNorRead()
    {
        StorageManager.Set(new IgnoreProbe { Kept = 1, Ignored = 2, WrittenOnly = 3 });
        NewProcess();

        var loaded = StorageManager.Data<IgnoreProbe>();
        Assert.Equal(1, loaded.Kept);
        Assert.Equal(0, loaded.Ignored);
        Assert.Equal(0, loaded.WrittenOnly);
    }

    [Fact]
    public void EachSaveStampsASortableFourteenDigitTime()
    {
        var purchases = StorageManager.Data<Purchases>();
        // An old stamp; Save must replace it with a later fourteen-digit one, and such stamps sort
        // as text in time order.
        purchases.TimeStamp = "20140101000000";
        StorageManager.Save<Purchases>();

        Assert.Equal(14, purchases.TimeStamp.Length);
        Assert.True(string.CompareOrdinal("20140101000000", purchases.TimeStamp) < 0);
    }

    [Fact]
    public void SettingsAndPurchasesStartFromPlayerPrefs()
    {
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetInt("Vibration", 1);
        PlayerPrefs.SetInt("isFirstNail", 1);
        PlayerPrefs.SetInt("Balls", 3);
        PlayerPrefs.SetInt("CoinDoubler", 1);
        // The test expects AdRemoved 2 to read as false, while CoinDoubler 1 reads as true.
        PlayerPrefs.SetInt("AdRemoved", 2);

        var settings = new Settings();
        Assert.True(settings.Music);
        Assert.False(settings.Sound);
        Assert.False(settings.Vibration);
        Assert.False(settings.isFirstNail);
        Assert.True(settings.isFirstKers);
        Assert.True(settings.ShowTutorial);

        var purchases = new Purchases();
        Assert.Equal(3, purchases.Balls);
        Assert.True(purchases.CoinDoubler);
        Assert.False(purchases.AdRemoved);
    }
}
