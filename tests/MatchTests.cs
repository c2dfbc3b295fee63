/*
 * Plays the main scene through the engine host and checks the results in the static Level values,
 * in UserData and in the HUD's label tree. Several tests start with Play, which loads the match,
 * switches the spawner off and waits out the countdown, so only objects placed with Place reach
 * the ball. Hud and Text find HUD elements by name and read their label text. The last tests call
 * static helpers of UserData, Level, Teams, Spawner and BallKick directly, and several reset the
 * shared static state they change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The match as the main scene plays it: steered with taps and keys, watched through the HUD.
/// </summary>
public class MatchTests : ServerTest
{
    /// <summary>
    /// Set after each scene load. A destroyed GUIHUD tests false as a Unity object, so the pause
    /// test uses !hud to see that the scene was replaced.
    /// </summary>
    private GUIHUD hud;

    /// <summary>
    /// Kept after Play turns it off so that tests can take its goal, coin and Enemy_list prefabs.
    /// </summary>
    private Spawner spawner;

    /// <summary>
    /// Place copies its z to put objects in the ball's lane, and the lane tests read it.
    /// </summary>
    private Transform ball;

    /// <summary>
    /// Loads the match and runs the intro and the countdown; the test places the field objects.
    /// </summary>
    private void Play(int maxLives = 1, int coins = 0)
    {
        // Written before the scene loads, so the match starts with these lives and coins.
        UserData.Instance.MaxLives = maxLives;
        UserData.Instance.coins = coins;
        SceneList.Register();
        EngineHost.Seed(3);
        EngineHost.LoadScene("main");
        hud = Object.FindObjectOfType<GUIHUD>();
        spawner = Object.FindObjectOfType<Spawner>();
        ball = BallMovement.instance.transform;
        EngineHost.Frame();
        // Only objects that the test places can meet the ball from here on.
        spawner.enabled = false;
        // The speed first passes 1 when the countdown ends; the first test sees 2 right after GO!.
        // The assert fails if that never happens.
        Assert.True(EngineHost.RunUntil(() => Level.gameSpeed > 1));
    }

    /// <summary>
    /// The cast throws InvalidCastException for any element that is not a CyriTiaGUILabel.
    /// </summary>
    private static string Text(CyriTiaGUIBase label)
    {
        return ((CyriTiaGUILabel)label).Text;
    }

    private CyriTiaGUIBase Hud(string name)
    {
        var bar = hud.HUDPanel["BackGround"];

        // Score and Points sit under BackGround/RedBase, names starting with Life under
        // BackGround/Lives, and any other name directly on HUDPanel. For example, Hud("Life2")
        // gives HUDPanel["BackGround"]["Lives"]["Life2"].
        return name == "Score" || name == "Points" ? bar["RedBase"][name] : name.StartsWith("Life") ? bar["Lives"][name] : hud.HUDPanel[name];
    }

    /// <summary>
    /// Puts a field object in the ball's lane just in front of it, as the spawner places one.
    /// </summary>
    private void Place(BaseFieldObject prefab)
    {
        var o = EnemyPool.GetObject(prefab);

        o.transform.position = new Vector3(-2, 0.01f, ball.position.z);
        o.WakeObject();
        // Half a second of play lets the ball reach the object, so callers can assert on its
        // effect right away.
        EngineHost.Wait(0.5f);
    }

    /// <summary>
    /// Loads the scene without Play, so the countdown and the spawner both run.
    /// </summary>
    [Fact]
    public void TheMatchCountsDownThenSpeedsUpAndSpawnsInTheLanes()
    {
        var messages = new List<string>();
        UserData.Instance.MaxLives = 1;
        SceneList.Register();
        EngineHost.LoadScene("main");
        hud = Object.FindObjectOfType<GUIHUD>();

        EngineHost.RunUntil(() =>
        {
            var shown = Object.FindObjectsOfType<CyriTiaGUILabel>().Where(l => l.name.StartsWith("FM") && l.Visible).Select(l => l.Text).ToList();
            // A text is added only when it differs from the last one collected, so a label shown
            // over many frames counts once.
            messages.AddRange(shown.Where(t => messages.LastOrDefault() != t));
            return messages.Contains("GO!");
        });
        Assert.Equal(new[] { "3", "2", "1", "GO!" }, messages);
        Assert.Equal(2, Level.GameSpeed);

        // After 5.2 s one timed step of 0.1 has raised the speed from 2 to 2.1, and the running
        // spawner has placed objects.
        EngineHost.Wait(5.2f);
        Assert.Equal(2.1f, Level.GameSpeed, 3);
        var field = Object.FindObjectsOfType<BaseFieldObject>();
        Assert.NotEmpty(field);
        // Each object must sit on one of the three lane z values.
        Assert.All(field, o => Assert.Contains(o.transform.position.z, new[] { -1.4f, 0, 1.4f }));
        Assert.True(Level.Meters > 0);
        // The Points label shows meters and points added together.
        Assert.Equal((Level.Meters + Level.Points).ToString(), Text(hud.HUDPanel["BackGround"]["RedBase"]["Points"]));
    }

    /// <summary>
    /// The lanes are at z -1.4, 0 and 1.4. From the middle, a right swipe goes to 1.4 and two left
    /// arrows go to -1.4. A further left swipe stays at -1.4, so the ball never leaves the outer
    /// lanes.
    /// </summary>
    [Fact]
    public void TapsAndArrowsMoveTheBallALaneAndTurboSpendsKers()
    {
        Play();

        Tap(Hud("RightSwipe"));
        EngineHost.Wait(1);
        Assert.Equal(1.4f, ball.position.z, 1);
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        EngineHost.Wait(1);
        Assert.Equal(-1.4f, ball.position.z, 1);
        Tap(Hud("LeftSwipe"));
        EngineHost.Wait(1);
        Assert.Equal(-1.4f, ball.position.z, 1);

        var speed = Level.StaticMovementSpeed;
        // Holding Space uses Kers: after one frame it is below 100, and after the next the
        // movement speed is more than 10 above the value read before.
        EngineHost.KeyDown(KeyCode.Space);
        EngineHost.Frame();
        Assert.True(Level.Kers < 100);
        EngineHost.Frame();
        Assert.True(Level.StaticMovementSpeed > speed + 10);
    }

    [Fact]
    public void GoalsCoinsAndTacklesScoreAndBookThePlayer()
    {
        Play(maxLives: 2);

        // A goal raises PlayerScore, and the HUD shows it as home:away, here "1:0".
        Place(spawner.goal);
        Assert.Equal(1, Level.PlayerScore);
        Assert.Equal("1:0", Text(Hud("Score")));

        var coins = UserData.Instance.Coins;
        var points = Level.Points;
        // A coin adds 3 to both the saved coins and the match points.
        Place(spawner.coin);
        Assert.Equal(coins + 3, UserData.Instance.Coins);
        Assert.Equal(points + 3, Level.Points);

        // The first tackle only raises a yellow flag and keeps both lives. After 1.5 s a second
        // tackle clears the flag and costs a life, and the match stays on the in-game screen.
        Place(spawner.Enemy_list[0]);
        Assert.True(Level.YellowFlag);
        Assert.Equal(2, Level.Lives);
        EngineHost.Wait(1.5f);
        Place(spawner.Enemy_list[1]);
        Assert.False(Level.YellowFlag);
        Assert.Equal(1, Level.Lives);
        Assert.Equal(GUIHUD.Screens.Ingame, hud.CurrentScreen);
    }

    [Fact]
    public void ThePauseButtonStopsTimeAndItsButtonsResumeRestartMuteAndLeave()
    {
        Play();
        // This is the AudioSource whose clip name the Resume checks below read.
        var effects = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        var pause = hud.PausePanel["BackGround"];
        Assert.False(pause["Resume"].Visible);

        // Tapping the HUD background pauses. After a second, timeScale is 0 and the pause panel
        // has moved to y 0.
        Tap(hud.HUDPanel["BackGround"]);
        EngineHost.Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, hud.PausePanel.transform.position.y);
        Assert.True(pause["Resume"].Visible);
        // Both switches are turned off while paused. With sound off, Resume does not leave
        // gomb.mp3 on the effects source.
        Tap(pause["Sound"]);
        Tap(pause["Music"]);
        Assert.False(UserData.Instance.SoundEnabled);
        Assert.False(UserData.Instance.MusicEnabled);
        Tap(pause["Resume"]);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual("Assets/sfx/selected/gomb.mp3", effects.clip.name);

        // The device's pause pauses the match too; its resume leaves it paused.
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        Assert.Equal(GUIHUD.Screens.Pause, hud.CurrentScreen);
        EngineHost.Wait(1);
        Assert.Equal(0, Time.timeScale);
        // Sound is back on, so this Resume leaves gomb.mp3 as the effects clip, unlike the one
        // above.
        Tap(pause["Sound"]);
        Tap(pause["Resume"]);
        Assert.Equal("Assets/sfx/selected/gomb.mp3", effects.clip.name);

        // Restart and Menu leave unpaused: the next scene is built before its own Start runs.
        Key(KeyCode.Escape);
        EngineHost.Wait(1);
        Tap(pause["Restart"], 0);
        // Restart destroys the HUD with the old scene. timeScale 1 afterwards shows that leaving
        // the scene undid the pause.
        Assert.True(EngineHost.RunUntil(() => !hud));
        Assert.Equal(1, Time.timeScale);

        // A fresh match, with hud set again, is needed before Menu can be tested the same way.
        Play();
        Key(KeyCode.Escape);
        EngineHost.Wait(1);
        Tap(hud.PausePanel["BackGround"]["Menu"], 0);
        Assert.True(EngineHost.RunUntil(() => !hud));
        Assert.Equal(1, Time.timeScale);
        // The menu scene is registered by the menus' own scene builder.
        Assert.True(EngineHost.SceneName == "Menu2" || EngineHost.Log.Any(l => l.Contains("'Menu2'")));
    }

    [Fact]
    public void LosingTheLastLifeEndsTheMatchRecordsItAndSharesTheResult()
    {
        // This ID has to turn up in the SRAddScore request checked below.
        StorageManager.Data<SRUser>().ID = 4;
        Play();
        Place(spawner.goal);
        Place(spawner.Enemy_list[0]);
        EngineHost.Wait(1.5f);
        // The second tackle with one life ends the match and slows time to 0.1.
        Place(spawner.Enemy_list[0]);
        Assert.Equal(0.1f, Time.timeScale, 3);

        Assert.True(EngineHost.RunUntil(() => GameObject.Find("PopUpWindow")));
        var popup = GameObject.Find("PopUpWindow").GetComponent<CyriTiaGUIPanel>();
        Assert.Equal("Extra life", Text(popup["Background"]["Title"]));
        // Refusing the extra-life offer lets the end screen pay out.
        Tap(popup["Background"]["Cancel"]);
        var fade = hud.EndGamePanel["BackGround"]["Fade"];
        var score = Level.Score;
        // Coins start at 0 in Play, so a rise marks the payout. The two further frames let the end
        // labels catch up.
        EngineHost.RunUntil(() => UserData.Instance.Coins > 0);
        EngineHost.Frames(2);
        // The payout is Score / 10, shown on the end panel as well.
        Assert.Equal(score / 10, UserData.Instance.Coins);
        Assert.Equal((score / 10).ToString(), Text(fade["Line3"]["Coins"]));
        Assert.Equal("1:0", Text(fade["Line"]["Score"]));
        // The 1:0 win adds its one goal to the team's country score and sets TopScore to 1.
        // EndSpeeds now holds its starting entry plus this match's end speed.
        Assert.Equal(1, UserData.Instance.CountryScores[UserData.Instance.MyTeam]);
        Assert.Equal(1, UserData.Instance.TopScore);
        Assert.Equal(2, UserData.Instance.EndSpeeds.Count);
        RunUntilAnswered();
        Assert.Contains("\"UserID\":4", GameServer.Received("SRAddScore").Single());

        Tap(fade["Twitter"]);
        var team = Teams.Get(UserData.Instance.MyTeam);
        // The share text passes the home name, # plus the short name, and the score "1 - 0" to the
        // activity.
        Assert.Contains("PostToTwitter(" + team.Name + " #" + team.ShortName + " 1 - 0", UnityPlayerActivity.Calls.Last());
    }

    [Fact]
    public void ALifeBoughtWithCoinsIsAskedForAndTheStoreAnswersUnpaid()
    {
        Assert.NotNull(IAPHelper.Instance);
        Play(coins: 5000);

        // Life2 costs 3000 coins. Cancel keeps MaxLives at 1 and leaves the match on the pause
        // screen.
        Tap(Hud("Life2"));
        var panel = PurchaseManager.Instance.panel["Background"];
        Assert.Equal("This costs 3000 coins. Buy it?", Text(panel["Message"]));
        Tap(panel["Cancel"]);
        Assert.Equal(1, UserData.Instance.MaxLives);
        Assert.Equal(GUIHUD.Screens.Pause, hud.CurrentScreen);
        EngineHost.Wait(1);
        Tap(hud.PausePanel["BackGround"]["Resume"]);

        Tap(Hud("Life2"));
        // With 5000 coins, OK pays 3000, which leaves 2000, and adds the life to both the saved
        // maximum and the running match.
        Tap(panel["OK"]);
        Assert.Equal(2000, UserData.Instance.Coins);
        Assert.Equal(2, UserData.Instance.MaxLives);
        Assert.Equal(2, Level.Lives);
        EngineHost.Wait(1);
        Tap(hud.PausePanel["BackGround"]["Resume"]);

        // Life3 costs 40000, far more than the 2000 left, so the panel offers coins instead. OK
        // goes to the store, whose failure changes nothing.
        Tap(Hud("Life3"));
        Assert.Equal("You need 40000 coins. Get more coins?", Text(panel["Message"]));
        Tap(panel["OK"]);
        EngineHost.Frames(5);
        Assert.Equal(2, UserData.Instance.MaxLives);
        Assert.Equal(2000, UserData.Instance.Coins);
        var popup = GameObject.Find("PopUpWindow").GetComponent<CyriTiaGUIPanel>();
        Assert.Equal("Purchase Failed.", Text(popup["Background"]["Message"]));
    }

    [Fact]
    public void TheStartSpeedIsTheMeanOfEndSpeedsEachPulledHalfwayToTwo()
    {
        // With only the starting entry of 2, the start speed is 2. Each added end speed e is
        // stored as (e + 2) / 2, so 6 becomes 4 and 0 becomes 1. The start speed is then the mean
        // (2 + 4 + 1) / 3 = 7/3.
        Assert.Equal(2, UserData.CalculateStartSpeed());
        UserData.AddEndSpeed(6);
        UserData.AddEndSpeed(0);

        Assert.Equal(new[] { 2f, 4f, 1f }, UserData.Instance.EndSpeeds);
        Assert.Equal(7f / 3, UserData.CalculateStartSpeed(), 4);
    }

    [Fact]
    public void FeedMessagesFillInTheTeamsTheirTagsAndTheScore()
    {
        // The placeholders take the team names, their tags (BRA, GER) and both scores. An away
        // team that is not in the list has no short name, so its tag is a bare #.
        UserData.Instance.MyTeam = "Brazil";
        UserData.Instance.EnemyTeam = "Germany";
        Level.playerScore = 2;
        Level.enemyScore = 1;
        UserData.Instance.TwitterTemplate = "{HomeName} {HomeHash} {HomeScore} - {AwayScore} {AwayHash} {AwayName}";

        Assert.Equal("Brazil #BRA 2 - 1 #GER Germany", UserData.TwitterFeedMessage);
        UserData.Instance.EnemyTeam = "Atlantis";
        Assert.StartsWith("Brazil #BRA 2 - 1 # Atlantis in #", UserData.FacebookFeedMessage);
        // These scores are static, so they are reset here to keep them out of other tests.
        Level.playerScore = Level.enemyScore = 0;
    }

    [Fact]
    public void TimedSpeedUpsStopAtSixStepsStayInRangeAndASlowDownFadesOut()
    {
        Play();

        // From 5.95, one timed step gives 6.05 and activates SpeedTram1. A slowdown of 1 shows
        // 5.05, and after 1.1 s the speed is back at 6.05.
        Level.GameSpeed = 5.95f;
        EngineHost.Wait(6.1f);
        Assert.Equal(6.05f, Level.GameSpeed, 3);
        Assert.True(Object.FindObjectOfType<GameControl>().SpeedTram1.gameObject.activeSelf);
        Level.SlowSpeed = 1;
        Assert.Equal(5.05f, Level.GameSpeed, 3);
        EngineHost.Wait(1.1f);
        Assert.Equal(6.05f, Level.GameSpeed, 3);

        // IncreaseSpeed and DecreaseSpeed keep gameSpeed within 1 to 7: 6.98 goes to 7 and 1.02
        // goes to 1.
        Level.gameSpeed = 6.98f;
        Level.IncreaseSpeed();
        Assert.Equal(7, Level.gameSpeed);
        Level.gameSpeed = 1.02f;
        Level.DecreaseSpeed();
        Assert.Equal(1, Level.gameSpeed);

        // A timed step during a slowdown steps the base speed, not the slowed one.
        Level.GameSpeed = 2;
        Level.SlowSpeed = 5;
        EngineHost.Wait(3);
        // gameSpeed is the base value, stepped from 2 to 2.1; the slowed GameSpeed is not checked
        // here.
        Assert.Equal(2.1f, Level.gameSpeed, 3);
    }

    [Fact]
    public void AKickedBallEasesLeftUntilItPassesMinusFourHundredths()
    {
        Transform kicked = null;

        // A bare object carrying only BallKick is built, and after 10 s its x must lie between -4
        // and -3.99.
        EngineHost.Build(() => kicked = new GameObject("Ball", typeof(BallKick)).transform);
        EngineHost.Wait(10);
        Assert.InRange(kicked.position.x, -4, -3.99f);
    }

    [Fact]
    public void TeamIndicesWrapAroundAndAnUnknownKeyGivesABlankTeam()
    {
        var teams = Teams.Instance.TeamsList;
        string error;

        // Indices wrap both ways: the last index is followed by 0, and Previous(0) is the last
        // team.
        Assert.Equal(0, Teams.NextIndex(teams.Count - 1));
        Assert.Same(teams.Last(), Teams.Previous(0));
        Assert.Same(teams[1], Teams.Next(0));
        Assert.All(teams, t => Assert.Equal(t, Teams.At(t.id)));
        // Each team's Eloszlas must add up to 10.
        Assert.All(teams, t => Assert.Equal(10, t.Eloszlas.Sum()));
        Assert.True(Teams.CheckTeamsKeyAttributes(out error));

        // A key that is not in the list logs an error and returns a team with no short name and 8
        // Eloszlas entries.
        var blank = Teams.Get("Atlantis");
        Assert.Null(blank.ShortName);
        Assert.Equal(8, blank.Eloszlas.Length);
        Assert.Contains("Error: Team key not found: Atlantis", EngineHost.Log);
    }

    [Fact]
    public void TheSpawnerPicksFreeLanesOnlyAndAPairNeedsTwo()
    {
        SceneList.Register();
        EngineHost.LoadScene("main");
        spawner = Object.FindObjectOfType<Spawner>();
        // The three lanes are the private fields s1, s2 and s3, read by reflection.
        var lanes = new[] { "s1", "s2", "s3" }.Select(n => (Spawner.SpawnLine)typeof(Spawner).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spawner)).ToArray();

        // A lane whose nextObjectTime is set (1 or 0.5 here) is skipped. With all lanes free, a
        // pair has two distinct lanes; with one busy, the other two. With two busy, both calls
        // give the free lane; with none free, both return null.
        Assert.Equal(2, spawner.SeparateRandomPositions().Distinct().Count());
        lanes[0].nextObjectTime = 1;
        Assert.Equal(lanes.Skip(1), spawner.SeparateRandomPositions());
        lanes[2].nextObjectTime = 1;
        Assert.Same(lanes[1], spawner.RandomPosition());
        Assert.Equal(new[] { lanes[1] }, spawner.SeparateRandomPositions());
        lanes[1].nextObjectTime = 0.5f;
        Assert.Null(spawner.RandomPosition());
        Assert.Null(spawner.SeparateRandomPositions());
    }
}
