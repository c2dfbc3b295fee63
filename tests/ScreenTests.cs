/*
 * Builds scenes, drives them with simulated taps, swipes and frames, and checks the GUI state and
 * stored data each screen leaves behind. Tap on a GUIElement turns its viewport position into
 * pixels. Click finds an immediate-mode control by its label in EngineHost.GUIControls and turns
 * its top-down rect into a bottom-up tap point. Swipe presses at a strip's centre and releases the
 * given number of pixels to the side. Parent records the messages that the pop-ups send. Most
 * tests build a scene, run one frame, then find components by type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalroRo.Managers;
using RalroRo.Settings.Component;
using UnityEngine;
using UnityTest;
using Xunit;

public class ScreenTests : EngineTest
{
    /// <summary>
    /// Its private methods are never called in the shown code; Unity messages reach them by name,
    /// so their names and the int parameter must match what the pop-ups send.
    /// </summary>
    private class Parent : MonoBehaviour
    {
        public readonly List<string> Got = new List<string>();

        private void ResumeGame() { Got.Add("ResumeGame"); }

        private void AddLives(int lives) { Got.Add("AddLives " + lives); }

        private void ResetContinueGame() { Got.Add("ResetContinueGame"); }

        private void EndGame() { Got.Add("EndGame"); }
    }

    private static void Tap(float x, float y)
    {
        Tap(x, y, 1);
    }

    private static void Tap(GUIElement element)
    {
        // GUIElement positions are fractions of the screen, so x 0.5 on a 640-wide screen taps
        // pixel 320.
        Tap(element.transform.position.x * Screen.width, element.transform.position.y * Screen.height, 1);
    }

    private static void Click(string control)
    {
        EngineHost.Frame();
        // A frame runs first so the list holds this frame's controls; First throws if no control
        // carries that label.
        var rect = EngineHost.GUIControls.First(c => c.Value == control).Key;

        // GUI rects count y down from the top while taps count up from the bottom: a 20-high rect
        // at y 0 on a 960-high screen is tapped at y 960 - 0 - 10 = 950.
        Tap(rect.x + rect.width / 2, Screen.height - rect.y - rect.height / 2);
    }

    private static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void OptionsTogglesFlipTheirSettingResetAsksAndBackSaves()
    {
        EngineHost.Build(OptionsScene.Build);
        EngineHost.Frame();
        var options = UnityEngine.Object.FindObjectOfType<OptionsGUI>();
        var settings = StorageManager.Data<Settings>();

        // Music starts off, so the first tap turns it on and must also enable the Menumusic audio
        // source.
        Assert.False(options.music_on.gameObject.activeSelf);
        Tap(options.music_on);
        Assert.True(settings.Music && options.music_on.gameObject.activeSelf && Find<AudioSource>("Menumusic").enabled);
        Tap(options.music_on);
        Assert.False(settings.Music || options.music_on.gameObject.activeSelf);
        Tap(options.tutorial_on);
        // The tutorial toggle clears both ShowTutorial and isFirstKers.
        Assert.False(settings.ShowTutorial || settings.isFirstKers || options.tutorial_on.gameObject.activeSelf);
        Tap(options.Back);
        // Reading the settings in a fresh process shows that Back saved them to disk.
        NewProcess();
        Assert.False(StorageManager.Data<Settings>().ShowTutorial);

        Tap(options.reset_btn);
        Assert.True(options.PopUp.activeSelf);
        Tap(options.No_btn);
        // Answering No closes the pop-up and leaves the saved settings unchanged.
        Assert.False(options.PopUp.activeSelf || StorageManager.Data<Settings>().ShowTutorial);

        // Reset must also clear the coin count kept in PlayerPrefs, not only the stored settings.
        PlayerPrefs.SetInt("Coins", 5);
        Tap(options.reset_btn);
        Tap(options.Yes_btn);
        settings = StorageManager.Data<Settings>();
        Assert.True(settings.Music && settings.Sound && settings.Vibration && settings.FacebookAuto && settings.TwitterAuto && settings.ShowTutorial);
        // tweet_on is visible again because the reset turns TwitterAuto back on.
        Assert.True(options.tweet_on.gameObject.activeSelf && !options.PopUp.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void HowToPlayShowsEachPageInTurnAndPaysTheRewardOnce()
    {
        EngineHost.Build(HowToPlayScene.Build);
        EngineHost.Frame();
        var pages = UnityEngine.Object.FindObjectOfType<HowToPlay>().scenes;

        // One tap moves from the first page to the second.
        Tap(320, 480);
        Assert.Equal(new[] { false, true, false }, pages.Select(p => p.activeSelf));
        // Three more taps run past the last page; it stays shown, and the total of 5000 coins
        // shows that the reward was paid only once.
        Tap(320, 480);
        Tap(320, 480);
        Tap(320, 480);
        Assert.True(pages[2].activeSelf);
        Assert.Equal(5000, UserData.Instance.Coins);
    }

    [Fact]
    public void TheTeamAndBallMenuTurnsByArrowsAndSwipesAndStartsTheMatchWithAnOwnedBall()
    {
        // Ball ownership is seeded in PlayerPrefs before the menu reads it.
        PlayerPrefs.SetInt("Balls", 2);
        // Registers an empty "main" scene so that Start has a scene to load.
        EngineHost.AddScene("main", () => { });
        EngineHost.Build(PrepareMenuScene.Build);
        EngineHost.Frame();
        var menu = UnityEngine.Object.FindObjectOfType<PrepareMenu>();
        string home = UserData.Instance.MyTeam, away = UserData.Instance.EnemyTeam;

        Tap(menu.MYRotateRight);
        // The right arrow moves the home team to the next key, and a swipe of +200 pixels on the
        // enemy strip moves the away team to the previous key.
        Swipe(menu.ENEMYSwipe, 200);
        Assert.Equal(Teams.NextKey(home), UserData.Instance.MyTeam);
        Assert.Equal(Teams.PrevKey(away), UserData.Instance.EnemyTeam);
        Assert.Equal(Teams.NextKey(home), menu.MyTeam.text);

        // Three swipes to the left land on Speed Ball, for which the menu hides Start and marks
        // ball3 rather than ball2.
        Swipe(menu.BALLSwipe, -200);
        Swipe(menu.BALLSwipe, -200);
        Swipe(menu.BALLSwipe, -200);
        Assert.Equal("Speed Ball", menu.Ballname.text);
        Assert.False(menu.Start_btn.gameObject.activeSelf);
        Assert.True(menu.ball3.transform.GetChild(0).gameObject.activeSelf && !menu.ball2.transform.GetChild(0).gameObject.activeSelf);
        // One step back reaches Old School; Start then loads main with that ball active.
        Tap(menu.BALLRotateLeft);
        Tap(menu.Start_btn);
        EngineHost.Frame();
        Assert.Equal("main", EngineHost.SceneName);
        Assert.Equal("Old School", UserData.Instance.ActiveBall);
    }

    /// <summary>
    /// Press and release happen a frame apart, so the menu sees a separate down and up; by is in
    /// pixels, positive to the right.
    /// </summary>
    private static void Swipe(GUIElement strip, float by)
    {
        var p = strip.transform.position;

        EngineHost.MouseDown(p.x * Screen.width, p.y * Screen.height);
        EngineHost.Frame();
        EngineHost.MouseUp(p.x * Screen.width + by, p.y * Screen.height);
        EngineHost.Frame();
    }

    [Fact]
    public void TheLegacyMenuShowsTheSelectedFlagNumbersTheLoadedBoardAndFillsItsElements()
    {
        // GameServer.Start(0) returns the free port it bound, which goes into the base URL.
        ComponentSettings.Instance.BaseGamesURL = "http://localhost:" + GameServer.Start(0) + "/games";
        UserData.Instance.SelectedTeam = "Germany";
        EngineHost.Build(LegacyMenuScene.Build);
        EngineHost.Frame();
        var menu = UnityEngine.Object.FindObjectOfType<MenuElements>();

        // Assert.Same requires the very atlas entry for the selected team's flag, not an equal
        // copy.
        Assert.Same(AtlasManager.Elements["Assets/GUI/flags/germany.png"], ((CyriTiaGUISprite)menu.CountryChangeFlag).AtlasItem);
        LeaderBoardManager.GetLeaderBoard(new LeaderBoard());
        // Runs frames until the board request has been answered and handled.
        EngineHost.RunUntil(() => NetworkManager.Requests.Count == 0);
        Assert.Equal("3", menu.LeaderBoard["LeaderBoardElement2"]["Title2"].GetComponent<CyriTiaGUILabel>().Text);

        var row = menu.LeaderBoard1;
        // A parent scale of 2 by 4 checks that SetElement sets the score text's scale in world
        // terms: it ends at 0.1 by 0.1 / 1.5 whatever the parent's scale.
        row.transform.localScale = new Vector3(2, 4, 1);
        row.SetElement(2, Teams.Get("Brazil"), "120");
        menu.LatestResult.SetElement(Teams.Get("Brazil"), Teams.Get("Spain"), "3", "1");
        // The rank is shown with a trailing period: 2 becomes "2.".
        Assert.Equal(new[] { "2.", "Brazil", "120" }, new[] { row.Title, row.Country, row.Score }.Select(t => t.GuiText.text));
        Assert.Equal(0.1f, row.Score.transform.lossyScale.x, 4);
        Assert.Equal(0.1f / 1.5f, row.Score.transform.lossyScale.y, 4);
        Assert.Equal("3 - 1", menu.LatestResult.HomeScore.text + " - " + menu.LatestResult.AwayScore.text);
    }

    [Fact]
    public void TheTutorialPausesUntilOkAndTheOffersMessageTheirParentAndClose()
    {
        EngineHost.Build(PopUpsScene.Build);
        // Parent is added before the first frame, so it is already in place when the pop-ups send
        // their messages.
        var parent = GameObject.Find("Game").AddComponent<Parent>();
        EngineHost.Frame();
        Assert.True(Camera.main.orthographicSize > 0);
        var tutorial = UnityEngine.Object.FindObjectOfType<PopUpTutorial>();
        var offer = UnityEngine.Object.FindObjectOfType<Continue>();
        var adFree = UnityEngine.Object.FindObjectOfType<ADFree>();

        // The tutorial pauses the game with timeScale 0 until OK is tapped.
        Assert.Equal(0, Time.timeScale);
        Tap(tutorial.ok_btn);
        // Unity's == null is true for a destroyed object, so this checks that OK destroyed the
        // tutorial and resumed time.
        Assert.True(tutorial == null && Time.timeScale == 1);
        // Accepting the offer sends AddLives 1 and then ResetContinueGame; cancelling the ad-free
        // offer sends EndGame; both pop-ups close themselves.
        Tap(offer.ok);
        Tap(adFree.cancel);

        Assert.True(offer == null && adFree == null);
        Assert.Equal(new[] { "ResumeGame", "AddLives 1", "ResetContinueGame", "EndGame" }, parent.Got);

        // Declining the continue offer goes on unpaused too.
        EngineHost.Build(PopUpsScene.Build);
        // With the tutorial removed before the first frame, the pause that follows can only come
        // from the continue offer.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("Tutorial"));
        EngineHost.Frame();
        offer = UnityEngine.Object.FindObjectOfType<Continue>();
        Assert.Equal(0, Time.timeScale);
        Tap(offer.cancel);
        Assert.True(offer == null && Time.timeScale == 1);
    }

    [Fact]
    public void ProTimeCountsDownOutlivesAQuitAndPurchasesSetWhatTheyName()
    {
        EngineHost.Build(ProFeaturesScene.Build);
        EngineHost.Frame();
        Assert.False(ProFeatures.isProFeaturesActived());

        // After three frames the label has counted down to 4:5x, and the reward flag is set.
        GameObject.Find("ProFeatures").SendMessage("StartProTime", "5");
        EngineHost.Frames(3);
        Assert.StartsWith("Pro time: 4:5", ProFeatures.text.text);
        Assert.True(ProFeatures.isProFeaturesActived() && ProFeatures.isRewardReceived);

        // Quitting keeps the pro time for the next start.
        EngineHost.Quit();
        // Clearing Availability in memory makes the rebuilt scene depend on the pro time saved at
        // quit.
        ProFeatures.Availability = default(DateTime);
        EngineHost.Build(ProFeaturesScene.Build);
        EngineHost.Frame();
        Assert.True(ProFeatures.isProFeaturesTimeActived());

        // An availability of now makes the pro time run out within three frames; the label then
        // goes empty.
        ProFeatures.Availability = DateTime.Now;
        EngineHost.Frames(3);
        Assert.Equal("", ProFeatures.text.text);
        Assert.False(ProFeatures.isProFeaturesActived());

        // IAP1 only makes the player ad-free; IAP2 turns the pro features on.
        ProFeatures.BUYPROFINISH("IAP1");
        Assert.True(ProFeatures.isAdFree && !ProFeatures.isProFeaturesActived());
        ProFeatures.BUYPROFINISH("IAP2");
        Assert.True(ProFeatures.isProFeaturesActived());
    }

    [Fact]
    public void CheckAssertionsCountsEveryCheckAndMarksTheFailedOnes()
    {
        GameObject a = null, b = null;
        AssertionComponent touching = null, active = null, hidden = null;

        EngineHost.Build(() =>
        {
            a = new GameObject("A");
            b = new GameObject("B");
            a.AddComponent<BoxCollider>();
            b.AddComponent<BoxCollider>();
            // Unit boxes half a unit apart overlap, so the bounds check passes; moved 2 units
            // apart they no longer touch and it fails.
            b.transform.position = new Vector3(0.5f, 0, 0);
            var bounds = ScriptableObject.CreateInstance<ColliderComparer>();
            bounds.go = a;
            bounds.thisPropertyPath = "BoxCollider.bounds";
            bounds.other = b;
            bounds.otherPropertyPath = "BoxCollider.bounds";
            touching = a.AddComponent<AssertionComponent>();
            touching.Action = bounds;
            // This comparer fails against the active B; a failing check still counts as performed.
            var flag = ScriptableObject.CreateInstance<BoolComparer>();
            flag.go = b;
            flag.thisPropertyPath = "activeSelf";
            active = b.AddComponent<AssertionComponent>();
            active.Action = flag;
            var off = new GameObject("Off");
            hidden = off.AddComponent<AssertionComponent>();
            // The component on the inactive object is skipped, so hidden keeps zero checks.
            off.SetActive(false);
        });

        Assertions.CheckAssertions();
        Assert.True(touching.checksPerformed == 1 && !touching.hasFailed);
        Assert.True(active.checksPerformed == 1 && active.hasFailed);
        Assert.Equal(0, hidden.checksPerformed);

        b.transform.position = new Vector3(2, 0, 0);
        // The call with a as its argument runs touching a second time; its failure is logged as an
        // error that names the comparer.
        Assertions.CheckAssertions(a);
        Assert.True(touching.checksPerformed == 2 && touching.hasFailed);
        Assert.Contains(EngineHost.Log, l => l.StartsWith("Error: ColliderComparer"));
    }

    [Fact]
    public void TheDebugBarOpensTheLogAndTheTestButtonsMakeTheirCalls()
    {
        EngineHost.InternetReachable = false;
        EngineHost.Build(InAppTestScene.Build);
        EngineHost.Frame();
        // Building the scene leaves three session events in local history in this order.
        Assert.Equal(new[] { "Start", "Work", "Stop" }, StorageManager.Data<SessionHistory>().SessionInfos.Select(i => i.Description));

        DebugHandler.DebugLog("last line");
        EngineHost.Frame();
        // The newest log line is drawn in a 20-high row along the top edge of the GUI rects, that
        // is, at the bottom of the screen.
        Assert.Equal(Screen.height - 20, EngineHost.GUIControls.First(c => c.Value == "last line").Key.y);
        // Clicking the line opens a full-height log; clicking the log control then shows "clicked
        // again" in a 20-high row.
        Click("last line");
        EngineHost.Frame();
        Assert.Contains(EngineHost.GUIControls, c => c.Key.height == Screen.height && c.Value.Contains("last line"));
        Click(DebugHandler.Log);
        EngineHost.Frame();
        Assert.Contains(EngineHost.GUIControls, c => c.Value == "clicked again" && c.Key.height == 20);

        // Each test button makes its own call: InappTest sends Test1(), Twitter posts a score to
        // the device, and Login and Feed go through FB.
        Click("InappTest");
        Click("Twitter");
        FB.TestAcceptLogin("7");
        Click("Login");
        Click("Feed");
        Assert.Equal("Test1()", UnityPlayerActivity.Calls[0]);
        Assert.StartsWith("PostToTwitter(Brasil", UnityPlayerActivity.Calls[1]);
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("USA 15 - 1 Brazil", FB.Posts.Last());
    }

    [Fact]
    public void AScreenshotIsABlankPictureTwiceTheScreenNamedAfterTheGameAndTime()
    {
        var folder = Path.Combine(AppContext.BaseDirectory, "ScreenShots");

        // A 320x480 screen gives a 640x960 shot, twice each side, saved in a folder named after
        // its size; the folder is deleted before the assert on the name.
        EngineHost.SetScreen(320, 480);
        ScreenCaptureManager.TakeScreenShot();
        var shot = Directory.GetFiles(Path.Combine(folder, "640x960")).Single();
        Directory.Delete(folder, true);

        // The file name starts with the game id, then the year, month name, day and hour.
        Assert.StartsWith("com.RalroRo.football" + DateTime.Now.ToString("yyyy-MMM-dd-HH-"), Path.GetFileName(shot));
    }

    [Fact]
    public void FittingComponentsScaleAndMoveForThePortraitAspectsTheyList()
    {
        Transform resized = null, store = null, other = null, slide = null;
        Camera camera = null;

        // 768x1024 has an aspect of 0.75, wider than the 0.5 safe aspect.
        EngineHost.SetScreen(768, 1024);
        EngineHost.Build(() =>
        {
            camera = SceneObjects.MainCamera();
            var safe = camera.gameObject.AddComponent<SafeFrame>();
            safe.SafeAspect = 0.5f;
            safe.AdditionalCameras = new Camera[0];
            resized = SceneObjects.Object("Resized").transform;
            resized.localScale = new Vector3(1.5f, 1, 1);
            resized.gameObject.AddComponent<AspectResizer>();
            store = SceneObjects.Object("StoreButton").transform;
            store.gameObject.AddComponent<AdReposition>();
            other = SceneObjects.Object("Banner").transform;
            other.gameObject.AddComponent<AdReposition>();
            slide = SceneObjects.Object("Slide").transform;
            slide.gameObject.AddComponent<SlideIn>().type = SlideIn.SlideType.FromLeft;
        });

        // SlideIn FromLeft places the object one unit to the left before any frame runs.
        Assert.Equal(-1, slide.position.x);
        // 120 frames give the slide time to come to rest near x -0.1.
        EngineHost.Frames(120);
        Assert.Equal(2, resized.localScale.y, 4);
        Assert.Equal(-0.02f, store.localPosition.y, 4);
        Assert.Equal(-0.09f, other.localPosition.y, 4);
        // The camera size is 5 * 0.5 / 0.75, about 3.33, for the 0.75 screen aspect.
        Assert.Equal(5 * 0.5f / 0.75f, camera.orthographicSize, 4);
        Assert.InRange(slide.position.x, -0.15f, -0.05f);
    }
}
