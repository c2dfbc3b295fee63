/*
 * Drives the in-match screen: the score bar, lives, sprint meter, card popups, floating messages
 * and tips, plus the pause and end-of-match panels. Each screen change moves a panel with
 * LerpToPosition and registers that panel's touch handler with InputManager.AddToTop.
 * CurrentScreen is shared by the back button, the input handlers, app suspension and the resume
 * event to decide what a press means. At match end, EndGame starts GameOver. GameOver reaches
 * ShowEndGameGUI either directly or after the extra-life purchase offer, and ShowEndGameGUI turns
 * points into coins and reports the results.
 */
using UnityEngine;
using System.Collections;
using RalroRo;
using RalroRo.Extensions;
using RalroRo.Advertise;
using System.Collections.Generic;

public class GUIHUD : RalroRoSingleton<GUIHUD>
{
    public CyriTiaGUIPanel HUDPanel;
    public CyriTiaGUIPanel PausePanel;
    public CyriTiaGUIPanel EndGamePanel;
    public CyriTiaGUIPanel TipPanel;
    /// <summary>
    /// Counter used only to give each newly created floating-message label a distinct name (FM0,
    /// FM1, …).
    /// </summary>
    public int FMCount = 0;
    public enum Screens
    {
        Ingame,
        Pause,
        GameOver
    }
    /// <summary>
    /// Shared state read by Update, OnGameResume, OnApplicationPause and OnInGameGUIClick; each
    /// screen transition sets it.
    /// </summary>
    public Screens CurrentScreen;
    /// <summary>
    /// Pool of idle floating-message labels: FlyMessage takes the first one out, and each animation
    /// coroutine puts its label back when it finishes.
    /// </summary>
    public List<CyriTiaGUILabel> FlyingMessages = new List<CyriTiaGUILabel>();

    public void Update()
    {
        // The back button's meaning depends on the current screen: during play it opens the pause
        // screen, and on the pause or game-over screen it goes to the menu.
        MobileInputManager.OnBackPressed(() =>
        {
            switch (CurrentScreen)
            {
                case Screens.Ingame: PauseGame(); break;
                case Screens.Pause: BackToMenu("test"); break;
                case Screens.GameOver: BackToMenu("test"); break;
            }
        });
    }

    public void Start()
    {
        HUDPanel["BackGround"]["YellowPopup"].SetVisible(false, false);
        HUDPanel["BackGround"]["GreenPopup"].SetVisible(false, false);
        HUDPanel["BackGround"]["RedPopup"].SetVisible(false, false);

#region   PauseScreen
        // Removing the handlers before adding them means they are registered at most once, even if
        // Start runs again on the same instance.
        GameManager.OnPause -= OnGamePause;
        GameManager.OnResume -= OnGameResume;

        GameManager.OnPause += OnGamePause;
        GameManager.OnResume += OnGameResume;

        PausePanel.SetVisible(false);
        EndGamePanel.SetVisible(false);
#endregion

        ShowIngameGUI();

        // Applies the stored sound and music settings to the audio system at scene start; the
        // toggle buttons only change them later.
        SetSound();
        SetMusic();

        UserData.Instance.OnCoinChanged -= OnCoinChanged;
        UserData.Instance.OnCoinChanged += OnCoinChanged;

        AdHandler.Show();
        // A null text makes ShowTipsCoroutine pick a random tip.
        ShowTips(null);
    }

    private void OnGamePause()
    {

    }

    void OnGameResume()
    {
        // A resume raised while the pause panel is up is undone by pausing again, so the game
        // never runs behind the pause screen. Code that leaves the pause screen must change
        // CurrentScreen before calling GameManager.Resume.
        if (CurrentScreen == Screens.Pause)
        {
            GameManager.Pause();
        }
    }

    public void OnDestroy()
    {
        UserData.Instance.OnCoinChanged -= OnCoinChanged;
        GameManager.OnPause -= OnGamePause;
        GameManager.OnResume -= OnGameResume;
    }

    void OnCoinChanged()
    {
        // Keeps the end-screen coin label in step with the stored coin total whenever that total
        // changes.
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line3"]["Coins"].SetText(UserData.Instance.Coins.ToFormattedString());
    }

    public static void ShowIngameGUI()
    {
        // Resets the displayed score to 0:0 for a new match.
        SetScore(0, 0);

        RalroRoSingleton<GUIHUD>.Instance.CurrentScreen = Screens.Ingame;

        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Home"].SetText(Teams.Get(UserData.Instance.MyTeam).ShortName);
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Away"].SetText(Teams.Get(UserData.Instance.EnemyTeam).ShortName);

        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["HomeFlag"].SetTexture(Teams.Get(UserData.Instance.MyTeam).Flag);
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["AwayFlag"].SetTexture(Teams.Get(UserData.Instance.EnemyTeam).Flag);

        InputManager.AddToTop(RalroRoSingleton<GUIHUD>.Instance.HUDPanel, RalroRoSingleton<GUIHUD>.Instance.OnInGameGUIClick);

        // The HUD is placed at a height of Rows and then slid down to 0 over about 50 frames.
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel.cachedTransform.position = RalroRoSingleton<GUIHUD>.Instance.HUDPanel.cachedTransform.position.SetY(RalroRoSingleton<GUIHUD>.Instance.HUDPanel.Rows);
        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.LerpToPosition(RalroRoSingleton<GUIHUD>.Instance.HUDPanel, 1, RalroRoSingleton<GUIHUD>.Instance.HUDPanel.cachedTransform.position.SetY(0)));
    }



    public static void ShowTips(string Text = null)
    {
        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.ShowTipsCoroutine(Text));
    }

    IEnumerator ShowTipsCoroutine(string Text = null)
    {
        // Null and empty text both fall back to a random tip.
        if (string.IsNullOrEmpty(Text))
        {
            RalroRoSingleton<GUIHUD>.Instance.TipPanel["Tips"]["TipsText"].SetText(Tips.GetRandom());
        }
        else
        {
            RalroRoSingleton<GUIHUD>.Instance.TipPanel["Tips"]["TipsText"].SetText(Text);
        }
        RalroRoSingleton<GUIHUD>.Instance.TipPanel.cachedTransform.position = RalroRoSingleton<GUIHUD>.Instance.TipPanel.cachedTransform.position.SetY(-RalroRoSingleton<GUIHUD>.Instance.TipPanel.Rows);
        // The tip slides up from -Rows to 0.1 × Rows when ads are shown, or to 0 when the user is
        // ad-free. For example, with Rows = 10 it stops at height 1 with ads, or 0 without. It
        // stays there for 5 seconds, then slides back to -Rows.
        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.LerpToPosition(RalroRoSingleton<GUIHUD>.Instance.TipPanel, 1, RalroRoSingleton<GUIHUD>.Instance.TipPanel.cachedTransform.position.SetY(RalroRoSingleton<GUIHUD>.Instance.TipPanel.Rows * (!UserData.Instance.AdFree ? 0.1f : 0))));

        yield return new WaitForSeconds(5);
        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.LerpToPosition(RalroRoSingleton<GUIHUD>.Instance.TipPanel, 1, RalroRoSingleton<GUIHUD>.Instance.TipPanel.cachedTransform.position.SetY(-RalroRoSingleton<GUIHUD>.Instance.TipPanel.Rows)));
    }
#region OptionsScreen
    private void OnSoundButton(string id)
    {
        // Flips the stored setting, applies it to the audio system, then updates the pause-panel
        // icon to match.
        UserData.Instance.SoundEnabled = !UserData.Instance.SoundEnabled;
        SetSound();
        SetSoundIcons();
    }

    void SetSoundIcons()
    {

        if (UserData.Instance.SoundEnabled)
        {
            PausePanel["BackGround"]["Sound"].Switch(true);
        }
        else
        {
            PausePanel["BackGround"]["Sound"].Switch(false);

        }
    }

    void SetSound()
    {
        if (UserData.Instance.SoundEnabled)
        {
            AudioManager.UnMuteSoundEffects();
        }
        else
        {
            AudioManager.MuteSoundEffects();
        }
    }

    private void OnMusicButton(string id)
    {
        UserData.Instance.MusicEnabled = !UserData.Instance.MusicEnabled;
        SetMusic();
        SetMusicIcons();
    }

    void SetMusic()
    {
        if (UserData.Instance.MusicEnabled)
        {
            AudioManager.UnMuteMusic();
        }
        else
        {
            AudioManager.MuteMusic();
        }
    }

    void SetMusicIcons()
    {

        if (UserData.Instance.MusicEnabled)
        {
            PausePanel["BackGround"]["Music"].Switch(true);
        }
        else
        {
            PausePanel["BackGround"]["Music"].Switch(false);

        }
    }
#endregion
    /// <summary>
    /// Moves a panel toward target in fixed per-frame steps rather than by elapsed time, so it
    /// keeps advancing even when the time scale is zero. With s = 1, t grows by 0.02 each frame, so
    /// the loop runs 50 frames. Each frame lerps from the current position by fraction t, which
    /// gives an ease-out that closes faster near the end. The final assignment snaps the panel
    /// exactly onto target.
    /// </summary>
    IEnumerator LerpToPosition(CyriTiaGUIPanel panel, float s, Vector3 target)
    {
        var t = 0f;
        while (t < s)
        {
            t += 0.02f / s;
            // Vector2.Lerp works on x and y only, and the result is converted back to a Vector3
            // for position.
            panel.cachedTransform.position = Vector2.Lerp(panel.cachedTransform.position, target, t);
            panel.Transform();
            yield return null;
        }
        panel.cachedTransform.position = target;
    }

    /// <summary>
    /// There are four life slots. The loop sets slots 1..MaxLives to on or off by the lives left
    /// and clears any purchase effects on them. If MaxLives is below 4, the next slot becomes a
    /// pulsing, blinking purchase slot, and any slots after it are hidden. Example: MaxLives = 2,
    /// lives = 1 gives Life1 on, Life2 off, Life3 as the purchase slot and Life4 hidden. With
    /// MaxLives = 4, only the first loop does anything.
    /// </summary>
    public static void SetLives(int lives)
    {
        for (var i = 1; i < UserData.Instance.MaxLives + 1; i++)
        {
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].Switch(lives >= i);
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].Pulsing = false;
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].Blinking = false;
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].SetAlpha(1); 
        }

        if (UserData.Instance.MaxLives < 4)
        {
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + (UserData.Instance.MaxLives + 1)].SetVisible(true);
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + (UserData.Instance.MaxLives + 1)].Pulsing = true;
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + (UserData.Instance.MaxLives + 1)].Blinking = true;
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + (UserData.Instance.MaxLives + 1)].SetTexture("Assets/GUI/elements/cutted/life_empty_plus.png");
        }

        for (var i = UserData.Instance.MaxLives + 2; i < 5; i++)
        {
            RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].SetVisible(false);
        }
    }

    public static void SetKers(float kers)
    {
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Sprint"]["SprintLine"].SetPercentage(kers / 100, UnityEngine.SpriteAlignment.LeftCenter);
        // kers is read as a 0–100 percentage. The bar fills kers/100 from the left, and the shoe
        // icon moves between 0.68 and 0.93 of the panel's Columns. For example, kers = 50 gives
        // half fill and x = 0.805 × Columns.
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Sprint"]["Shoe"].cachedTransform.position = RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Sprint"]["Shoe"].cachedTransform.position.SetX(Mathf.Lerp(0.68f * RalroRoSingleton<GUIHUD>.Instance.HUDPanel.Columns, 0.93f * RalroRoSingleton<GUIHUD>.Instance.HUDPanel.Columns, kers / 100));
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Sprint"]["Shoe"].Transform(false);
    }

    public static void SetSmallYellowFlag(bool yellowFlag)
    {
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["YellowCard"].SetVisible(yellowFlag, false);
    }

    public static void PopUpCard(CardType ct)
    {
        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.PopUpCardEnumerator(ct));
    }

    /// <summary>
    /// Any card type that is neither yellow nor green shows the red popup. After 0.5 seconds of
    /// scaled time, all three popups are hidden, including one shown by an overlapping call.
    /// </summary>
    public IEnumerator PopUpCardEnumerator(CardType ct)
    {
        if (ct == CardType.Yellow)
        {
            HUDPanel["BackGround"]["YellowPopup"].SetVisible(true);
        }
        else if (ct == CardType.Green)
        {
            HUDPanel["BackGround"]["GreenPopup"].SetVisible(true);
        }
        else
        {
            HUDPanel["BackGround"]["RedPopup"].SetVisible(true);
        }

        yield return new WaitForSeconds(0.5f);
        HUDPanel["BackGround"]["YellowPopup"].SetVisible(false);
        HUDPanel["BackGround"]["GreenPopup"].SetVisible(false);
        HUDPanel["BackGround"]["RedPopup"].SetVisible(false);
    }

    private void OnInGameGUIClick(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent)
    {
        // For a press, the checks run in priority order: left swipe area, right swipe area, the
        // background (which pauses), and last the life slots. One press triggers only the first
        // match.
        if (mouseEvent == EventType.MouseDown)
        {
            if (panel["LeftSwipe"].HitTest(mousePos)) //Begin taps left/right
            {
                BallMovement.MoveLeft();
            }
            else
            {
                if (panel["RightSwipe"].HitTest(mousePos))
                {
                    BallMovement.MoveRight();
                }
                else
                {
                    if (panel["BackGround"].HitTest(mousePos)) //Pause tap
                    {
                        PauseGame();
                    }
                    else
                    {
                        if (UserData.Instance.MaxLives < 4)
                        {
                            // All four slots are tested, but only the purchase slot is a useful
                            // target. The price is read at index MaxLives, which is the tier of
                            // the next life to buy.
                            for (var i = 1; i < 5; i++)
                            {
                                if (RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["Lives"]["Life" + i].HitTest(mousePos))
                                {
                                    PurchaseManager.Buy(Options.Instance.Lives[UserData.Instance.MaxLives].Price, OnPurchaseCallback);
                                }
                            }
                        }
                    }
                }
            }
        }
        //since now touch events will be fired on touch position changes also

        if (mouseEvent == EventType.MouseDown || mouseEvent == EventType.MouseDrag)
        {
            if (CurrentScreen == Screens.GameOver)
            {
                // While set, ConvertScoreToCoins runs three times faster, taking 1 second instead
                // of 3.
                ApplyCoinFaster = true;
            }
            if (panel["Turbo"].HitTest(mousePos))
            {
                BallMovement.ActivateKers();
            }
        }
        else
        {
            if (mouseEvent == EventType.MouseUp)
            {
                ApplyCoinFaster = false;
            }
        }

        if (mouseEvent == EventType.KeyDown)
        {
            // Arrow keys and Escape are mutually exclusive for one key event, while Space is
            // checked separately so it can combine with them.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                BallMovement.MoveLeft();
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                BallMovement.MoveRight();
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                PauseGame();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                BallMovement.ActivateKers();
            }
        }

        // Space held during any key-down event, including a different key, also activates the
        // sprint.
        if (mouseEvent == EventType.KeyDown && Input.GetKey(KeyCode.Space))
        {
            BallMovement.ActivateKers();
        }
    }

    bool ApplyCoinFaster;

    /// <summary>
    /// Whether or not the purchase succeeded, the end-of-match screen follows.
    /// </summary>
    void OnEndgamePurchaseCallback(bool l)
    {
        if (l)
        {
            UserData.Instance.AddLife();
        }
        StartCoroutine(ShowEndGameGUI());
    }

    void OnPurchaseCallback(bool l)
    {
        if (l)
        {
            UserData.Instance.AddLife();
            // A successful purchase raises the permanent maximum and refills the current match's
            // lives, then the pause screen reopens either way.
            Level.ReFillLives();
        }
        PauseGame();
    }

    private void OnPauseTouch(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent)
    {
        // Each button's HitTest receives the handler for that button. The first HitTest that
        // returns true ends the chain, so later buttons are not tested for that touch.
        if (panel["BackGround"]["Menu"].HitTest(mousePos, mouseEvent, BackToMenu))
        {
        }
        else
        {
            if (panel["BackGround"]["Restart"].HitTest(mousePos, mouseEvent, Restart))
            {

            }
            else
            {
                if (panel["BackGround"]["Resume"].HitTest(mousePos, mouseEvent, Resume))
                {

                }
                else
                {
                    if (panel["BackGround"]["Sound"].HitTest(mousePos, mouseEvent, OnSoundButton))
                    {

                    }
                    else
                    {
                        if (panel["BackGround"]["Music"].HitTest(mousePos, mouseEvent, OnMusicButton))
                        {

                        }
                    }
                }
            }
        }
    }

    private void OnEndGameTouch(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent)
    {
        if (panel["BackGround"]["Fade"]["Menu"].HitTest(mousePos, mouseEvent, BackToMenu))
        {
        }
        else
        {
            if (panel["BackGround"]["Fade"]["Restart"].HitTest(mousePos, mouseEvent, Restart))
            {

            }
            else
            {
                if (panel["BackGround"]["Fade"]["Facebook"].HitTest(mousePos, mouseEvent, OnFacebookButton))
                {

                }
                else
                {
                    if (panel["BackGround"]["Fade"]["Twitter"].HitTest(mousePos, mouseEvent, OnTwitterButton))
                    {

                    }
                }
            }
        }
    }

    public override void OnApplicationPause(bool pause)
    {
        base.OnApplicationPause(pause);

        if (pause)
        {
            // Sending the app to the background during play opens the pause screen. On the pause
            // or game-over screen nothing extra happens.
            if (CurrentScreen == Screens.Ingame)
            {
                PauseGame();
            }
        }
    }

    public static void FlyMessage(string text, Color color, MessageAnimType at = MessageAnimType.Pop)
    {
        CyriTiaGUILabel fm;
        // Reuses a pooled label when one is idle. Otherwise it loads the FlyMessage prefab from
        // Resources as a new HUD child at (0.5, 0.5) with a unique name.
        if (RalroRoSingleton<GUIHUD>.Instance.FlyingMessages.Count > 0)
        {
            fm = RalroRoSingleton<GUIHUD>.Instance.FlyingMessages[0];
            RalroRoSingleton<GUIHUD>.Instance.FlyingMessages.Remove(fm);
        }
        else
        {
            fm = RalroRoSingleton<GUIHUD>.Instance.HUDPanel.AddChild((GameObject)Resources.Load("FlyMessage"), 
                new Vector2(0.5f, 0.5f),
                "FM" + RalroRoSingleton<GUIHUD>.Instance.FMCount
                ).GetComponent<CyriTiaGUILabel>();
            RalroRoSingleton<GUIHUD>.Instance.FMCount++;
        }

        fm.SetColor(color);
        fm.SetText(text);
        // Pop is the default animation, Hit uses the rising fade, and any other type uses the
        // static counting display.
        if (at == MessageAnimType.Pop)
        {
            RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.FlyMessagePop(fm));
        }
        else
        {
            if (at == MessageAnimType.Hit)
            {
                RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.FlyMessageStartAnimation(fm));
            }
            else
            {
                RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.FlyMessageCounting(fm));
            }
        }
    }

    /// <summary>
    /// Shows the label without moving it for about 0.5 seconds of unscaled time, because t runs
    /// from 0.5 to just over 1. The label is then hidden and returned to the pool.
    /// </summary>
    IEnumerator FlyMessageCounting(CyriTiaGUILabel fm)
    {
        fm.SetVisible(true);
        fm.cachedTransform.localScale = Vector3.one;
        var t = 0.5f;
        while (t <= 1)
        {
            t += Time.unscaledDeltaTime;
            yield return 0;
        } 
        fm.SetVisible(false);    
        FlyingMessages.Add(fm);
    }

    /// <summary>
    /// Because unscaled time is used, the animation plays at normal speed even when the time scale
    /// is reduced. t moves from 0.3 to 0.7 at 0.3 per second, so the animation takes about 1.3
    /// seconds. Over that time the label rises from 0.3 × Rows to 0.7 × Rows while alpha fades from
    /// 1 to 0.
    /// </summary>
    IEnumerator FlyMessageStartAnimation(CyriTiaGUILabel fm)
    {
        fm.SetVisible(true);
        fm.cachedTransform.localScale = Vector3.one;
        var t = 0.3f;
        while (t <= 0.7f)
        {
            t += Time.unscaledDeltaTime * 0.3f;
            fm.cachedTransform.position = fm.cachedTransform.position.SetY(t * HUDPanel.Rows);
            fm.SetAlpha(Mathf.InverseLerp(0.7f, 0.3f, t));
            fm.Transform();
            yield return 0;
        }
        fm.SetVisible(false);
        FlyingMessages.Add(fm);
    }

    /// <summary>
    /// t moves from 0.5 to 0.8 at 0.5 per unscaled second, which takes about 0.6 seconds. The scale
    /// is 1 + (3t − 0.5), growing from 2.0 to 2.9. Height is t × Rows, rising from 0.5 to 0.8 of
    /// the panel.
    /// </summary>
    IEnumerator FlyMessagePop(CyriTiaGUILabel fm)
    {
        fm.SetVisible(true);
        fm.cachedTransform.localScale = Vector3.one;
        var t = 0.5f;
        while (t <= 0.8f)
        {
            t += Time.unscaledDeltaTime * 0.5f;
            fm.cachedTransform.localScale = Vector3.one + Vector3.one * (t * 3 - 0.5f);
            fm.cachedTransform.position = fm.cachedTransform.position.SetY(t * HUDPanel.Rows);
            fm.Transform(false);
            yield return 0;
        }
        fm.SetVisible(false);
        FlyingMessages.Add(fm);
    }

    private void OnFacebookButton(string id)
    {
        // When the user is not logged in, the call only starts the login, and no post is made for
        // that tap.
        if (FB.IsLoggedIn)
        {
            FB.Feed(string.Empty, "https://www.facebook.com/ExampleGamePage", "Striker Rush Champion Edition", UserData.Instance.MyTeam + " - " + UserData.Instance.EnemyTeam, UserData.FacebookFeedMessage);
        }
        else
        {
            FacebookManager.Login();
        }
    }

    private void OnTwitterButton(string id)
    {
        SocialManager.PostToTwitter(UserData.TwitterFeedMessage);
    }

    void OnGoalBuyCallback(bool l)
    {
        if (l)
        {
            // A successful purchase adds one goal to the player's score and updates the end-screen
            // score.
            Level.PlayerScore++;
            RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line"]["Score"].SetText(Level.PlayerScore + ":" + Level.EnemyScore);
        }
    }

    void BackToMenu(string id)
    {
        // The game is resumed before the scene change, so the next scene does not start paused;
        // leaving the pause screen first keeps OnGameResume from pausing it again.
        CurrentScreen = Screens.Ingame;
        GameManager.Resume();
        InputManager.Remove(RalroRoSingleton<GUIHUD>.Instance.PausePanel);
        AdHandler.Hide();
        GameManager.LoadLevelImmediately("Menu2");
    }

    void Restart(string id)
    {
        // CurrentScreen is reset before the resume, so OnGameResume does not pause the game again.
        CurrentScreen = Screens.Ingame;
        GameManager.Resume();        
        InputManager.Remove(RalroRoSingleton<GUIHUD>.Instance.PausePanel);
        GameManager.LoadLevelImmediately("main");

        AudioManager.Assets_sfx_selected_gomb_mp3.Play();

    }

    /// <summary>
    /// Reverses PauseGame: the pause panel slides back up to Rows, the HUD slides back to 0, and
    /// touch input returns to the HUD handler. CurrentScreen is changed before the resume so
    /// OnGameResume does not pause again.
    /// </summary>
    void Resume(string id)
    {
        CurrentScreen = Screens.Ingame;

        GameManager.Resume();
        StartCoroutine(LerpToPosition(PausePanel, 1, PausePanel.cachedTransform.position.SetY(PausePanel.Rows)));
        StartCoroutine(LerpToPosition(HUDPanel, 1, HUDPanel.cachedTransform.position.SetY(0)));
        InputManager.Remove(PausePanel);

        AudioManager.Assets_sfx_selected_gomb_mp3.Play();
    }

    public static void SetScore(int homescore, int awayscore)
    {
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Score"].SetText(homescore + ":" + awayscore);
    }

    public static void SetPoints(int score)
    {
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedBase"]["Points"].SetText(score.ToString());
    }

    /// <summary>
    /// The icons are refreshed from the stored settings before the panel shows. The pause panel
    /// starts at Rows and slides to 0 while the HUD slides up to Rows. Its touch handler is
    /// registered on top so pause buttons take the input. CurrentScreen is set last, after
    /// GameManager.Pause, so OnGameResume does not act on the pause being set up here.
    /// </summary>
    void PauseGame()
    {
        Debug.Log("pause");
        GameManager.Pause();
        SetSoundIcons();
        SetMusicIcons();

        PausePanel.SetVisible(true);

        PausePanel.cachedTransform.position = PausePanel.cachedTransform.position.SetY(PausePanel.Rows);
        StartCoroutine(LerpToPosition(PausePanel, 1, PausePanel.cachedTransform.position.SetY(0)));
        StartCoroutine(LerpToPosition(HUDPanel, 1, HUDPanel.cachedTransform.position.SetY(PausePanel.Rows)));
        InputManager.AddToTop(PausePanel, OnPauseTouch);
        CurrentScreen = Screens.Pause;
    }

    /// <summary>
    /// Clears any card popup still showing before the game-over sequence starts.
    /// </summary>
    public static void EndGame()
    {
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["YellowPopup"].SetVisible(false, false);
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["GreenPopup"].SetVisible(false, false);
        RalroRoSingleton<GUIHUD>.Instance.HUDPanel["BackGround"]["RedPopup"].SetVisible(false, false);

        RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(RalroRoSingleton<GUIHUD>.Instance.GameOver());
        UserData.AddEndSpeed(Level.gameSpeed);
    }

    public IEnumerator GameOver()
    {        
        // WaitForSeconds below counts scaled time, so the two messages are spaced by 0.1 seconds
        // of game time.
        GameManager.BulletTime(0.1f, 2);
        FlyMessage(LanguageManager.Get("gameover_message_1"), Color.white, MessageAnimType.Hit);
        yield return new WaitForSeconds(0.1f);
        FlyMessage(LanguageManager.Get("gameover_message_2"), Color.white, MessageAnimType.Hit);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(LerpToPosition(HUDPanel, 1, HUDPanel.cachedTransform.position.SetY(HUDPanel.Rows)));

        Level.EndGame = true;
        EnemyPool.StopAll();
        // From here the back button goes to the menu, and holding a touch speeds up the coin
        // count.
        CurrentScreen = Screens.GameOver;
        yield return StartCoroutine(GameControl.instance.WinAnim());

        // When another life can still be bought, the purchase offer appears on about half of all
        // matches. Every branch leads to ShowEndGameGUI: directly, after declining the offer, or
        // through the purchase callback whatever the purchase result.
        if (UserData.Instance.MaxLives < 4 && UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            PopUpWindow.Show(new PopUpWindow.Window()
            {
                cancelButton = true,
                okButton = true,
                Title = "Extra life",
                Message = "Do you want to buy a permanent extra life?",
                callback = OnEndgamePurchaseWindow
            }); 
        }
        else
        {
            StartCoroutine(ShowEndGameGUI());
        }
    }

    void OnEndgamePurchaseWindow(bool l)
    {
        if (l)
        {
            PurchaseManager.Buy(Options.Instance.Lives[UserData.Instance.MaxLives].Price, OnEndgamePurchaseCallback);
        }
        else
        {
            StartCoroutine(ShowEndGameGUI());    
        }
    }
    void OnContinueCallback(bool l)
    {
        if (l)
        {
            GameManager.Resume();
            Level.ReFillLives();
        }
        else
        {
            StartCoroutine(ShowEndGameGUI());
            RalroRo.Advertise.Chartboost.Init();
        }
    }

    public static void OnTwitterTemplateResult(bool success, WWW result, params object[] holder)
    {
        // A response is accepted only if it succeeded and contains the {HomeName} placeholder.
        // Otherwise the previously stored template is kept.
        if (success && result.text.Contains("{HomeName}"))
        {
            UserData.Instance.TwitterTemplate = result.text;
        }
    }

    public static void OnFacebookTemplateResult(bool success, WWW result, params object[] holder)
    {
        if (success && result.text.Contains("{HomeName}"))
        {
            UserData.Instance.FacebookTemplate = result.text;
        }
    }

    public IEnumerator ShowEndGameGUI()
    {
        // Both template requests are asynchronous, so their results may arrive after the panel is
        // already filled in.
        GameManager.Pause();
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel.SetVisible(true);
        NetworkManager.GET(string.Format("{0}/templates.php?twitter", URLHelper.BaseGamesURLWithBundle), OnTwitterTemplateResult);
        NetworkManager.GET(string.Format("{0}/templates.php?facebook", URLHelper.BaseGamesURLWithBundle), OnFacebookTemplateResult);
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line"]["HomeFlag"].SetTexture(Teams.Get(UserData.Instance.MyTeam).Flag);
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line"]["AwayFlag"].SetTexture(Teams.Get(UserData.Instance.EnemyTeam).Flag);
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line"]["Score"].SetText(Level.PlayerScore + ":" + Level.EnemyScore);

        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line2"]["Score"].SetText(Level.Score.ToString());
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line3"]["Coins"].SetText(UserData.Instance.Coins.ToFormattedString());

        // The panel starts at Rows and slides to 0. The yield waits for the slide to end before
        // logging and converting points.
        RalroRoSingleton<GUIHUD>.Instance.EndGamePanel.cachedTransform.position =
            RalroRoSingleton<GUIHUD>.Instance.EndGamePanel.cachedTransform.position.SetY(RalroRoSingleton<GUIHUD>.Instance.EndGamePanel.Rows);
        yield return RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(
            RalroRoSingleton<GUIHUD>.Instance.LerpToPosition(
               RalroRoSingleton<GUIHUD>.Instance.EndGamePanel, 1f,
               RalroRoSingleton<GUIHUD>.Instance.EndGamePanel.cachedTransform.position.SetY(0)));

        Analytics.LogEvent("Score", UserData.Instance.MyTeam + " " + Level.PlayerScore + " : " + Level.EnemyScore + " " + UserData.Instance.EnemyTeam);
        yield return RalroRoSingleton<GUIHUD>.Instance.StartCoroutine(ConvertScoreToCoins());

        // Scores go to the game's own leaderboard only when the stored user ID is above -1.
        if (StorageManager.Data<SRUser>().ID > -1)
        {
            SRLeaderBoardManager.AddScore(new SRScore() { UUID = System.Guid.NewGuid().ToString(), Score = Level.PlayerScore, CountryID = Teams.Get(UserData.Instance.MyTeam).id, UserID = StorageManager.Data<SRUser>().ID });
        }

        UserData.AddResult(Level.PlayerScore);
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(UserData.Instance.TopScore, SocialSettings.Instance.GetLeaderboardId("Top Score"), null);
            Social.ReportScore(UserData.Instance.TotalGoals, SocialSettings.Instance.GetLeaderboardId("Total Score"), null);
        }
        // The end-screen buttons are registered only after the conversion and score reporting
        // finish, so taps during the count do not act as buttons.
        InputManager.AddToTop(RalroRoSingleton<GUIHUD>.Instance.EndGamePanel, RalroRoSingleton<GUIHUD>.Instance.OnEndGameTouch);
        Chartboost.Show();
    }

    /// <summary>
    /// Uses unscaled time because ShowEndGameGUI paused the game first. ApplyCoinFaster is re-read
    /// every frame, so holding partway through speeds up only the remaining part. Points count down
    /// from Level.Score to 0 while coins count up by Score/10. For example, Score = 1234 adds
    /// (int)123.4 = 123 coins. The coins are actually stored only once, after the animation ends.
    /// </summary>
    IEnumerator ConvertScoreToCoins()
    {
        var t = 0.0f;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime / (ApplyCoinFaster ? 1 : 3);
            RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line2"]["Score"].SetText(((int)Mathf.Lerp(Level.Score, 0, t)).ToString());
            RalroRoSingleton<GUIHUD>.Instance.EndGamePanel["BackGround"]["Fade"]["Line3"]["Coins"].SetText(Mathf.Lerp(UserData.Instance.Coins, UserData.Instance.Coins + (int)(Level.Score / 10f), t).ToFormattedString());
            yield return null;
        }
        UserData.AddCoins((int)(Level.Score / 10f));
    }
}
