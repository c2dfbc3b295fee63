/*
 * Drives the main menu. Start shows the menu panel, resumes play at normal time scale, registers
 * touch handling and applies the stored sound and music settings. It also posts a registration
 * request when the stored user ID is -1. The ball and leaderboard buttons cross-fade the menu into
 * the Prepare or leaderboard panel with FadeOut and FadeIn. The static FadingInProgress blocks new
 * transitions until the incoming panel is fully shown.
 */
using System.Collections.Generic;
using RalroRo;
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;
using System.Collections;

public class Menu : RalroRoSingleton<Menu>
{
    public CyriTiaGUIPanel MenuPanel;
    public CyriTiaGUIPanel Prepare;
    public CyriTiaGUIPanel ShopPanel;
    public CyriTiaGUIPanel LeaderBoardPanel;

    /// <summary>
    /// Set by FadeOut and cleared only by FadeIn, so a cross-fade counts as running until the
    /// incoming panel is opaque.
    /// </summary>
    public static bool FadingInProgress;

    public void Start()
    {
        MenuPanel.gameObject.SetActive(true);
        GameManager.Resume();
        Time.timeScale = 1;
        InputManager.AddToTop(MenuPanel, OnMenuPanelTouch);
        SetSound();
        SetMusic();
        FadingInProgress = false;
        // Only a stored ID of -1 sends the add-user request; once AddUserResult stores the reply,
        // the request is not sent again.
        if (StorageManager.Data<SRUser>().ID == -1)
        {
            NetworkManager.POST(SRLeaderBoardManager.GetAddUserUrl(),
                                StorageManager.Data<SRUser>().ToJson(),
                                AddUserResult, true);
        }
        AudioManager.Assets_sfx_selected_InGame_ingame_loop_mp3.PlayWithVolume(0.5f);
    }

    public void Update()
    {
        // The other panels take the back key back to the menu; only the menu's own panel quits.
        if (MenuPanel.gameObject.activeSelf && !FadingInProgress)
        {
            MobileInputManager.OnBackPressed(Application.Quit);
        }
    }

    /// <summary>
    /// The server reply is encrypted JSON. It replaces the stored user and is saved at once, so the
    /// ID persists across launches. A failed request leaves the user unregistered.
    /// </summary>
    public void AddUserResult(bool success, WWW result)
    {
        if (!success)
        {
            return;
        }

        var user =
            CryptoHelper.Decrypt(result.text)
                        .FromJsonString<SRUser>();
        StorageManager.Set(user);
        StorageManager.Save(typeof(SRUser));
    }

    /// <summary>
    /// Each button gets the same position and event, and its HitTest decides whether to call its
    /// handler.
    /// </summary>
    private void OnMenuPanelTouch(CyriTiaGUIPanel panel, Vector2 mousePos, EventType mouseEvent)
    {
        panel["BackGround"]["Ball"].HitTest(mousePos, mouseEvent, OnBallHit);

        panel["BackGround"]["Sound"].HitTest(mousePos, mouseEvent, OnSoundButton);

        panel["BackGround"]["Music"].HitTest(mousePos, mouseEvent, OnMusicButton);

        panel["BackGround"]["MoreGames"].HitTest(mousePos, mouseEvent, OnMoreGames);

        panel["BackGround"]["LeaderBoard"].HitTest(mousePos, mouseEvent, OnLeaderBoard);

        panel["BackGround"]["GameCenter"].HitTest(mousePos, mouseEvent, OnGameCenter);
    }

    /// <summary>
    /// With no signed-in user, a press only starts sign-in with no callback, so showing the
    /// leaderboard takes a second press.
    /// </summary>
    private void OnGameCenter(string id)
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(null);
        }
    }

    private void OnMoreGames(string id)
    {
        RalroRo.Advertise.Chartboost.MoreGames();
        AudioManager.Assets_sfx_selected_gomb_mp3.Play();
    }

    private void OnLeaderBoard(string id)
    {
        if (FadingInProgress)
        {
            return;
        }

        // Started together with the same duration, the two coroutines cross-fade the panels.
        StartCoroutine(FadeOut(MenuPanel, 1));
        StartCoroutine(FadeIn(LeaderBoardPanel, 1));

        // The closure runs later as the way back, so it rechecks the flag for a fade that may be
        // under way.
        SRLeaderBoardMenu.Show(() =>
                               {
                                   if (FadingInProgress)
                                   {
                                       return;
                                   }
                                   StartCoroutine(FadeOut(LeaderBoardPanel, 1));
                                   StartCoroutine(FadeIn(MenuPanel, 1));
                               });
        AudioManager.Assets_sfx_selected_gomb_mp3.Play();
    }

    private void OnSoundButton(string id)
    {
        // Each press flips the stored flag, then SetSound applies it.
        UserData.Instance.SoundEnabled = !UserData.Instance.SoundEnabled;
        SetSound();
    }

    private void OnMusicButton(string id)
    {
        UserData.Instance.MusicEnabled = !UserData.Instance.MusicEnabled;
        SetMusic();
    }

    /// <summary>
    /// Applies the flag to both the audio and the button graphic, so the two stay in step.
    /// </summary>
    private void SetSound()
    {
        if (UserData.Instance.SoundEnabled == true)
        {
            AudioManager.UnMuteSoundEffects();
            MenuPanel["BackGround"]["Sound"].Switch(true);
        }
        else
        {
            AudioManager.MuteSoundEffects();
            MenuPanel["BackGround"]["Sound"].Switch(false);
        }
    }

    private void SetMusic()
    {
        if (UserData.Instance.MusicEnabled == true)
        {
            AudioManager.UnMuteMusic();
            MenuPanel["BackGround"]["Music"].Switch(true);
        }
        else
        {
            AudioManager.MuteMusic();
            MenuPanel["BackGround"]["Music"].Switch(false);
        }
    }

    private void OnBallHit(string id)
    {
        if (FadingInProgress)
        {
            return;
        }

        StartCoroutine(FadeOut(MenuPanel, 1));
        StartCoroutine(FadeIn(Prepare, 1));
        // Prepare's component is switched on as its panel fades in.
        var prepare = Prepare.GetCachedComponent<Prepare>();
        prepare.enabled = true;

        AudioManager.Assets_sfx_selected_gomb_mp3.Play();
    }

    public IEnumerator FadeOut(CyriTiaGUIPanel panel, float s)
    {
        FadingInProgress = true;

        float t = 0;
        while (t < s)
        {
            // t grows by 0.02/s per frame, so a fade lasts 50·s² frames, not a fixed time: 50
            // frames for s = 1, under a second at 60 fps.
            t += 0.02f / s;
            panel.SetAlpha(1 - t);
            panel.Transform();
            yield return null;
        }
        // The panel ends transparent, hidden and inactive, with FadingInProgress still set for the
        // paired FadeIn to clear.
        panel.SetAlpha(0f, false);
        panel.SetVisible(false);
        panel.gameObject.SetActive(false);
    }

    public IEnumerator FadeIn(CyriTiaGUIPanel panel, float s)
    {
        // Activated, shown and painted before the alpha rises, so the panel is drawn from the
        // first frame.
        panel.gameObject.SetActive(true);
        panel.SetVisible(true);
        panel.Paint();

        float t = 0;
        while (t < s)
        {
            t += 0.02f / s;
            panel.SetAlpha(t);
            panel.Transform();
            yield return null;
        }
        panel.SetAlpha(1, false);

        // Cleared only once the incoming panel is opaque, which lets every button start a
        // transition again.
        FadingInProgress = false;

    }
}
