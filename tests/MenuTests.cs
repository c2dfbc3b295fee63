/*
 * Loads each menu scene and plays it with taps, drags and keys, then checks labels, sprites, saved
 * data and the requests the test game server received. Load registers the scenes, loads one and
 * runs a frame. Drag builds a press-move-release gesture with one frame per step. Text, Shown and
 * Music read a label's text, a sprite's atlas item and the music source. Several tests call
 * NewProcess to start over on saved data and see what survives, and RunUntilAnswered to let server
 * requests finish before asserting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalroRo.Managers;
using UnityEngine;
using Xunit;

/// <summary>
/// The start and the menus as the program joins them: start-up, logo, main menu, team and ball
/// selection, loading, shop, leaderboards and country select.
/// </summary>
public class MenuTests : ServerTest
{
    /// <summary>
    /// Every test here loads through this helper, so registration always comes first. The single
    /// frame lets the new scene start before the caller looks up its objects.
    /// </summary>
    private static void Load(string scene)
    {
        SceneList.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Frame();
    }

    /// <summary>
    /// Presses, moves by the steps one a frame, ends with a one-pixel move so that little speed is
    /// left, and lets go.
    /// </summary>
    private static void Drag(float x, float y, float dx, float dy, int steps)
    {
        EngineHost.MouseDown(x, y);
        EngineHost.Frame();

        // For example, Drag(420, 768, -20, 0, 9) moves 180 px left over nine frames and ends at
        // (241, 769) before the release.
        for (int i = 1; i <= steps; i++)
        {
            EngineHost.MouseMove(x + dx * i, y + dy * i);
            EngineHost.Frame();
        }

        EngineHost.MouseMove(x + dx * steps + 1, y + dy * steps + 1);
        EngineHost.Frames(3);
        EngineHost.MouseUp(x + dx * steps + 1, y + dy * steps + 1);
        // The 150 frames let the dragged strip settle before the caller asserts on positions.
        EngineHost.Frames(150);
    }

    private static string Text(CyriTiaGUIBase label)
    {
        return ((CyriTiaGUILabel)label).Text;
    }

    /// <summary>
    /// The cast throws InvalidCastException for any element that is not a CyriTiaGUISprite.
    /// </summary>
    private static AtlasItem Shown(CyriTiaGUIBase sprite)
    {
        return ((CyriTiaGUISprite)sprite).AtlasItem;
    }

    private static AudioSource Music()
    {
        // Index 1 is the source whose clip and mute the music checks read; the index throws if
        // AudioManager has fewer than two sources.
        return GameObject.Find("AudioManager").GetComponents<AudioSource>()[1];
    }

    [Fact]
    public void StartUpRunsItsStepsLogsInAndLoadsTheLogoAndPauseAndQuitSaveAndEndTheSession()
    {
        // On a first run, start-up authenticates once and ends on Logo. It records a start and an
        // end session, asks for no best score, and starts in-app purchases through the activity.
        Load("ApplicationStateManager");
        RunUntilAnswered();

        Assert.Equal("Logo", EngineHost.SceneName);
        Assert.Single(GameServer.Received("Authenticate"));
        Assert.True(StorageManager.Data<User>().ID > 0);
        Assert.Equal(new[] { SessionTypes.TYPE_START, SessionTypes.TYPE_END }, StorageManager.Data<SessionHistory>().Sessions.Select(s => s.Type));
        Assert.Empty(GameServer.Received("GetBestScore"));
        Assert.Contains("IAPInit()", UnityPlayerActivity.Calls);

        // Pausing the app writes both the Settings and the UserData files.
        EngineHost.Pause(true);
        Assert.True(File.Exists(StorageManager.GetFileName(typeof(Settings))));
        Assert.True(File.Exists(StorageManager.GetFileName(typeof(UserData))));

        // The next start knows the player: it fetches the best score and signs in without the server.
        NewProcess();
        Load("ApplicationStateManager");
        RunUntilAnswered();
        Assert.Single(GameServer.Received("GetBestScore"));
        Assert.Single(GameServer.Received("Authenticate"));
        // Across both starts the server has seen two Session requests.
        Assert.Equal(2, GameServer.Received("Session").Length);

        // The timestamp is blanked to "0" so the asserts can see that quitting rewrites it, keeps
        // the entry as TYPE_END and logs Session/Stop.
        var end = StorageManager.Data<SessionHistory>().Sessions.Last();
        end.TimeStamp = "0";
        Analytics.Events.Clear();
        EngineHost.Quit();
        Assert.Equal(SessionTypes.TYPE_END, end.Type);
        Assert.NotEqual("0", end.TimeStamp);
        Assert.Contains("Session/Stop", Analytics.Events);
    }

    [Fact]
    public void BothLogosFadeInAndOutInTurnThenTheMenuAppears()
    {
        Load("Logo");
        var logo = Object.FindObjectOfType<Logo>();
        var shown = new List<string>();
        int frames = 0;

        // Each frame checks that both logos are never visible at once and records which one is
        // fully opaque, adding a name only when it changes. The loop ends once the scene is no
        // longer Logo.
        Assert.True(EngineHost.RunUntil(() =>
        {
            if (EngineHost.SceneName != "Logo")
            {
                return true;
            }

            float first = logo.cyriTiaLogoRenderer.color.a, second = logo.soulLogoRenderer.color.a;
            Assert.False(first > 0 && second > 0);
            string now = first == 1 ? "first" : second == 1 ? "second" : null;

            if (now != null && shown.LastOrDefault() != now)
            {
                shown.Add(now);
            }

            frames++;

            return false;
        }));

        Assert.Equal(new[] { "first", "second" }, shown);
        Assert.Equal("Menu2", EngineHost.SceneName);
        // Both fades together take between 300 and 400 frames, and the second logo has faded to 0
        // by the time the menu loads.
        Assert.InRange(frames, 300, 400);
        Assert.Equal(0, logo.soulLogoRenderer.color.a);
    }

    [Fact]
    public void TheMenuSwitchesSoundAndMusicAndRegistersThePlayerOnce()
    {
        Load("Menu2");
        RunUntilAnswered();
        // The menu registers the SR user, which gives an ID above 0.
        var id = StorageManager.Data<SRUser>().ID;
        var menu = Menu.Instance.MenuPanel["BackGround"];

        Assert.True(id > 0);
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/sound_on.png"], Shown(menu["Sound"]));
        // The Sound and Music taps turn both settings off and swap their sprites for the off
        // images. The music keeps its in-game loop clip but is muted.
        Tap(menu["Sound"]);
        Tap(menu["Music"]);
        Assert.False(UserData.Instance.SoundEnabled);
        Assert.False(UserData.Instance.MusicEnabled);
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/sound_off.png"], Shown(menu["Sound"]));
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/music_off.png"], Shown(menu["Music"]));
        Assert.EndsWith("ingame_loop.mp3", Music().clip.name);
        Assert.True(Music().mute);
        // Turning music back on unmutes it, and MoreGames calls Chartboost through the activity.
        Tap(menu["Music"]);
        Tap(menu["MoreGames"]);
        Assert.True(UserData.Instance.MusicEnabled);
        Assert.False(Music().mute);
        Assert.Contains("ChartboostMoreGames()", UnityPlayerActivity.Calls);
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/music_on.png"], Shown(menu["Music"]));

        // The next start keeps the music off as the player left it.
        NewProcess();
        // After the restart the saved ID is reused, so SRAddUser has been sent only once over both
        // starts.
        UserData.Instance.MusicEnabled = false;
        Load("Menu2");
        RunUntilAnswered();
        Assert.Single(GameServer.Received("SRAddUser"));
        Assert.Equal(id, StorageManager.Data<SRUser>().ID);
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/music_off.png"], Shown(Menu.Instance.MenuPanel["BackGround"]["Music"]));
        Assert.True(Music().mute);
    }

    [Fact]
    public void TheLeaderboardFadesInWithTheCountriesRankedAndThePlayersTeamMarkedAndTheBackKeyFadesOutThenQuits()
    {
        // Germany is the player's team, with 3 saved. Country ID 2 shows as Argentina with 5,
        // ranked first, and ID 1 as Germany with 3. Adding a further 5 for ID 1 later makes
        // Germany 8 and ranks it first.
        UserData.Instance.MyTeam = "Germany";
        UserData.Instance.CountryScores["Germany"] = 3;
        SRLeaderBoardManager.AddScore(new SRScore { CountryID = 2, Score = 5, UserID = 1 });
        SRLeaderBoardManager.AddScore(new SRScore { CountryID = 1, Score = 3, UserID = 1 });
        RunUntilAnswered();
        Load("Menu2");
        var menu = Menu.Instance;

        Tap(menu.MenuPanel["BackGround"]["Sound"]);
        // After 30 frames the LeaderBoard text is mid-fade, with alpha between 0.2 and 0.8. The
        // next 45 frames finish the switch to the board.
        Tap(menu.MenuPanel["BackGround"]["LeaderBoard"], 30);
        Assert.InRange(((CyriTiaGUILabel)menu.MenuPanel["BackGround"]["LeaderBoard"]["Text"]).ColorTint.a, 0.2f, 0.8f);
        EngineHost.Frames(45);
        RunUntilAnswered();
        var board = menu.LeaderBoardPanel["Background"];

        Assert.False(menu.MenuPanel.gameObject.activeSelf);
        Assert.Equal(new[] { "1", "Argentina", "5" }, new[] { "Number", "Name", "Score" }.Select(l => Text(board["Scores"]["Argentina"][l])));
        Assert.Equal("2", Text(board["Scores"]["Germany"]["Number"]));
        // The player's team row is red and the other rows are white.
        Assert.Equal(Color.red, board["Scores"]["Germany"]["Name"].GetComponent<CyriTiaGUILabel>().ColorTint);
        Assert.Equal(Color.white, board["Scores"]["Argentina"]["Name"].GetComponent<CyriTiaGUILabel>().ColorTint);
        Assert.Equal("Your score with Germany: 3", Text(board["FrontLayer"]["TitleBottom"]["YourScore"]));

        // The back key goes back to the menu, whose switches show what they were left at; there it quits.
        Key(KeyCode.Escape, 75);
        Assert.False(EngineHost.HasQuit);
        Assert.True(menu.MenuPanel.gameObject.activeSelf);
        Assert.False(menu.LeaderBoardPanel.gameObject.activeSelf);
        // Returning restores the LeaderBoard text to full alpha. Sound is then switched back on
        // from the off state it was left in.
        Assert.Equal(1, ((CyriTiaGUILabel)menu.MenuPanel["BackGround"]["LeaderBoard"]["Text"]).ColorTint.a);
        Assert.Same(AtlasManager.Elements["Assets/GUI/ingame/sound_off.png"], Shown(menu.MenuPanel["BackGround"]["Sound"]));
        Tap(menu.MenuPanel["BackGround"]["Sound"]);
        Assert.True(UserData.Instance.SoundEnabled);

        // A second visit ranks Germany first in the same rows.
        SRLeaderBoardManager.AddScore(new SRScore { CountryID = 1, Score = 5, UserID = 1 });
        RunUntilAnswered();
        Tap(menu.MenuPanel["BackGround"]["LeaderBoard"], 75);
        RunUntilAnswered();
        // The board from the first visit is reused, and its Germany row is found by name.
        var germany = board["Scores"].Elements.Values.Single(r => r.name == "Germany");
        Assert.Equal(new[] { "1", "Germany", "8" }, new[] { "Number", "Name", "Score" }.Select(l => Text(germany[l])));
        Assert.Equal(Color.red, germany["Name"].GetComponent<CyriTiaGUILabel>().ColorTint);
        // A second score from user 1 still leaves a single player in each TopPlayerDictionary
        // list.
        Assert.All(SRLeaderBoardManager.TopPlayerDictionary.Values, players => Assert.Single(players));
        Key(KeyCode.Escape, 75);
        // The first Escape leaves the board; the second, on the menu, quits.
        Key(KeyCode.Escape);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void OfflineTheStartAndTheMenusGoOnAndTheLeaderboardReportsTheConnectionError()
    {
        // With the server stopped, start-up and the menu run on without logging an exception, and
        // the SR user ID stays -1. Opening the leaderboard shows a connection error; Cancel and
        // then Back return to the menu.
        GameServer.Stop();
        Load("ApplicationStateManager");
        EngineHost.Frames(10);
        Load("Menu2");
        EngineHost.Frames(10);
        var menu = Menu.Instance;

        RunUntilAnswered();
        Assert.Equal(-1, StorageManager.Data<SRUser>().ID);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
        Tap(menu.MenuPanel["BackGround"]["LeaderBoard"], 75);
        var popup = Object.FindObjectsOfType<CyriTiaGUIPanel>().Single(p => p.name == "PopUpWindow");
        Assert.Equal("Connection error.", Text(popup["Background"]["Message"]));

        Tap(popup["Background"]["Cancel"]);
        Tap(menu.LeaderBoardPanel["Background"]["FrontLayer"]["TitleTop"]["BackButton"], 75);
        Assert.True(menu.MenuPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TeamAndBallSelectionScrollsSnapsWrapsBuysAndPlays()
    {
        // Home starts at Brazil with 5000 coins. The away team is whatever the scene shows first,
        // read back as its id.
        UserData.Instance.MyTeam = "Brazil";
        UserData.Instance.coins = 5000;
        Load("Menu2");
        Tap(Menu.Instance.MenuPanel["BackGround"]["Ball"], 75);
        var prepare = Object.FindObjectOfType<Prepare>();
        var panel = prepare.Panel;
        var away = Teams.Get(Text(panel["AwayTitle"])).id;

        Assert.True(prepare.enabled);
        Assert.Equal("Brazil", Text(panel["HomeTitle"]));
        Assert.Equal("5000", Text(panel["Coins"]["CoinsText"]));
        // A 180 px left drag on the home strip at y 768 moves it one team on, to Germany, which
        // snaps to x 320.
        Drag(420, 768, -20, 0, 9);
        Assert.Equal("Germany", Text(panel["HomeTitle"]));
        Assert.Equal(320, prepare.HomeFlags.Single(f => f.name == "Germany").transform.position.x, 0);

        // Three slots to the right go three teams back, past the strip's wrap.
        Drag(20, 557, 16, 0, 36);
        // Eight teams are assumed, so three back is (away + 5) % 8. For away 1 that gives 6, the
        // same as 1 - 3 = -2 wrapped.
        Assert.Equal(Teams.KeyAt((away + 5) % 8), Text(panel["AwayTitle"]));

        // A 360 px left drag on the ball strip centres ball 2 at x 320. It is locked and priced "3
        // 000", so the button reads Buy.
        Drag(500, 346, -20, 0, 18);
        var ball = prepare.SelectableBalls[2];
        Assert.Equal(320, ball.transform.position.x, 0);
        Assert.Equal("Buy", Text(panel["PlayButton"]));
        Assert.True(ball["Lock"].Visible);
        Assert.Equal("3 000", Text(ball["Price"]));

        // Buying pays 3000 of the 5000, unlocks the ball, adds index 2 to AvailableBalls and
        // changes the button to Play.
        Tap(ball);
        var buy = PurchaseManager.Instance.panel["Background"];
        Tap(buy["OK"]);
        Assert.Equal(2000, UserData.Instance.Coins);
        Assert.Contains(2, UserData.Instance.AvailableBalls);
        Assert.False(ball["Lock"].Visible);
        Assert.Equal("Play", Text(panel["PlayButton"]));

        // The coin counter asks the store, which answers unpaid; the game runs on after it.
        Assert.NotNull(IAPHelper.Instance);
        Tap(panel["Coins"]);
        var popup = Object.FindObjectsOfType<CyriTiaGUIPanel>().Single(p => p.name == "PopUpWindow");
        Assert.Equal("Purchase Failed.", Text(popup["Background"]["Message"]));
        Assert.Equal(1, Time.timeScale);
        Tap(popup["Background"]["Cancel"]);

        // Play saves the home team, the away team and the ball name "Old School", then opens
        // Loading with main queued.
        Tap(panel["PlayButton"]);
        Assert.Equal("Germany", UserData.Instance.MyTeam);
        Assert.Equal(Teams.KeyAt((away + 5) % 8), UserData.Instance.EnemyTeam);
        Assert.Equal("Old School", UserData.Instance.ActiveBall);
        Assert.Equal("Loading", EngineHost.SceneName);
        Assert.Equal("main", GameManager.NextScene);
    }

    [Fact]
    public void LoadingWantsTwoTapsForItsBlendsTheFirstTimeThenKicksOffOnATap()
    {
        // NextScene is set before Loading starts.
        GameManager.NextScene = "main";
        Load("Loading");
        var loading = Object.FindObjectOfType<Loading>();
        var play = loading.Panel["Play"];

        EngineHost.Frames(30);
        Assert.Equal("Tap to Continue...", Text(play));
        // The first tap sets _Blend1 to 1. The second sets _Blend2 to 1 and changes the prompt to
        // "Kick off!". Only the third tap opens main.
        Tap(0, 0, 40);
        Assert.Equal(1, loading.mr.material.GetFloat("_Blend1"));
        Assert.Equal(0, loading.mr.material.GetFloat("_Blend2"));
        Assert.Equal("Tap to Continue...", Text(play));
        Tap(0, 0, 40);
        Assert.Equal(1, loading.mr.material.GetFloat("_Blend2"));
        Assert.Equal("Kick off!", Text(play));
        Assert.Equal("Loading", EngineHost.SceneName);
        Tap(0, 0, 1);
        Assert.Equal("main", EngineHost.SceneName);

        // A second visit skips the blends: the prompt reads "Kick off!" at once, and one tap opens
        // main.
        Load("Loading");
        EngineHost.Frames(30);
        Assert.Equal("Kick off!", Text(Object.FindObjectOfType<Loading>().Panel["Play"]));
        Tap(0, 0, 1);
        Assert.Equal("main", EngineHost.SceneName);

        // The menu's loading screen goes to the menu unless a scene is queued.
        GameManager.NextScene = null;
        Load("Loading_Menu");
        EngineHost.Frames(30);
        Assert.Equal("Tap to Continue...", Text(Object.FindObjectOfType<Loading_Menu>().Panel["Play"]));
        Tap(0, 0, 1);
        Assert.Equal("Menu2", EngineHost.SceneName);
    }

    [Fact]
    public void TheShopListsThePacksATapSelectsAnotherDeselectsAndADragScrolls()
    {
        Load("Shop");
        var elements = Shop.Instance.Panel["Elements"];
        var packs = Options.Instance.Purchases;
        var first = elements[packs[0].Title];
        var size = first.transform.localScale;

        // There is one element per purchase pack, keyed by title, with its title, price and
        // description.
        Assert.Equal(packs.Length, elements.Elements.Count);
        Assert.Equal(new[] { packs[1].Title, packs[1].Price.ToString(), packs[1].Description }, new[] { "Title", "Price", "Description" }.Select(l => Text(elements[packs[1].Title][l])));

        // A tap scales the pack to 1.1 times its width and 1.2 times its height; tapping it again
        // restores the size.
        Tap(first);
        Assert.Equal(size.x * 1.1f, first.transform.localScale.x, 3);
        Assert.Equal(size.x * 1.2f, first.transform.localScale.y, 3);
        Tap(first);
        Assert.Equal(size, first.transform.localScale);

        // Dragging up 200 px in 10 px steps moves the list up by more than 100. After the release
        // the pack keeps its normal size, so a drag does not select it.
        var top = elements.transform.position.y;
        EngineHost.MouseDown(320, 300);
        EngineHost.Frame();

        for (int y = 310; y <= 500; y += 10)
        {
            EngineHost.MouseMove(320, y);
            EngineHost.Frame();
        }

        Assert.True(elements.transform.position.y > top + 100);
        EngineHost.MouseUp(320, 500);
        EngineHost.Frames(15);
        Assert.Equal(size, first.transform.localScale);
    }

    [Fact]
    public void TheLeaderboardMenusLoadTheirRowsScoresAndTotalsTheFriendsTabAsksForFacebookAndBackGoesOn()
    {
        // Before the scene loads, the logged-in user posts 42, and country ID 3, shown as
        // Netherlands, gets 7.
        UserManager.Login();
        RunUntilAnswered();
        LeaderBoardManager.PostResult(StorageManager.Data<User>().ID, 42);
        SRLeaderBoardManager.AddScore(new SRScore { CountryID = 3, Score = 7, UserID = 1 });
        RunUntilAnswered();
        UserData.Instance.BestScore = 42;
        UserData.Instance.TotalGoals = 9;
        Load("LeaderBoards");
        EngineHost.Frame();
        RunUntilAnswered();
        var player = LeaderBoardMenu.Instance.ScoresPanel["Background"];
        var row = player["Scores"].Elements.Values.Single();
        var tabs = player["FrontLayer"]["BottomTop"];

        Assert.Equal(new[] { "1", "Player 1", "42" }, new[] { "Number", "Name", "Score" }.Select(l => Text(row[l])));
        Assert.Equal(new[] { "Player 1", "1" }, new[] { "Name", "Rank" }.Select(l => Text(player["MyScore"][l])));
        Assert.Equal("Total Users: 1", Text(player["FrontLayer"]["BottomBottom"]["TotalUsers"]));
        Assert.Equal("Your Best Score: 42", Text(player["FrontLayer"]["TitleBottom"]["BestScore_Label"]));
        Assert.Equal("Connect", Text(tabs["Friends"]["Friends_Label"]));

        // With no Facebook login, the first Friends tap leaves the player logged out. After a test
        // login and one friend score, the next tap fills the same row with Ann's 12 and relabels
        // the tab.
        Tap(tabs["Friends"]);
        Assert.False(FB.IsLoggedIn);
        FB.TestAcceptLogin("7");
        FB.Scores.Add(new Dictionary<string, object> { { "score", 12 }, { "user", new Dictionary<string, object> { { "id", "7" }, { "name", "Ann" } } } });
        Tap(tabs["Friends"]);
        RunUntilAnswered();
        Assert.Equal(new[] { "1", "Ann", "12" }, new[] { "Number", "Name", "Score" }.Select(l => Text(row[l])));
        Assert.Equal("Friends", Text(tabs["Friends"]["Friends_Label"]));

        // Back on the player board opens the country board, and Back there returns to Menu2.
        Tap(player["FrontLayer"]["TitleTop"]["BackButton"]);
        RunUntilAnswered();
        var country = LeaderBoardCountryMenu.Instance.ScoresPanel["Background"];
        row = country["Scores"].Elements.Values.Single();
        Assert.Equal(new[] { "1", "Netherlands", "7" }, new[] { "Number", "Name", "Score" }.Select(l => Text(row[l])));
        Assert.Equal("Your Total Goals: 9", Text(country["FrontLayer"]["TitleBottom"]["BestScore_Label"]));

        Tap(country["FrontLayer"]["TitleTop"]["BackButton"]);
        Assert.Equal("Menu2", EngineHost.SceneName);
    }

    [Fact]
    public void TheCountryListSnapsToTheNearestCountryRefreshesThePitchAndKeepsItAtQuit()
    {
        // Clearing first means only this scene's StartSpeed event is counted.
        Analytics.Events.Clear();
        Load("CountrySelect");
        var select = Object.FindObjectOfType<CountrySelect>();
        var countries = select.coutryPanel["Countries"];
        var control = GameControl.instance;
        var players = new[] { control.p1, control.p2, control.p3, control.p4, control.p5 };
        var selected = UserData.Instance.SelectedTeam;

        // A refresh during the intro plays it, and then the countdown, once.
        GameControl.Refresh();
        EngineHost.Wait(6);
        Assert.Single(Analytics.Events, e => e.StartsWith("Settings/StartSpeed"));
        Assert.Equal(480, countries[selected].transform.position.y, 0);
        // The textures are cleared so the last assert can see that changing country sets them
        // again.
        players.SelectMany(p => p).ToList().ForEach(p => p.renderer.material.mainTexture = null);

        // Up brings the next country to the middle, down the one before when the last is chosen.
        Drag(320, 480, 0, selected == Teams.KeyAt(7) ? -10 : 10, 20);
        // The country nearest y 480 after the drag must differ from the starting one, be saved as
        // selected and sit at 480. Each player row then has exactly one active player, and that
        // player has a texture.
        var nearest = countries.Elements.Values.OrderBy(c => Mathf.Abs(c.transform.position.y - 480)).First().name;
        Assert.NotEqual(selected, nearest);
        Assert.Equal(nearest, UserData.Instance.SelectedTeam);
        Assert.Equal(480, countries[nearest].transform.position.y, 0);
        Assert.All(players, row => Assert.NotNull(row.Single(p => p.activeSelf).renderer.material.mainTexture));

        // Quitting keeps the country for the next start.
        EngineHost.Quit();
        NewProcess();
        Assert.Equal(nearest, UserData.Instance.SelectedTeam);
    }
}
