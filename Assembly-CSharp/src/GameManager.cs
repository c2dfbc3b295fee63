using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pausing, slow motion and scene changes. Pause stops the game's time and Resume gives back the
/// speed it ran at; the UI keeps running on unscaled time.
/// </summary>
public static class GameManager
{
    private static float pausedTimeScale = 1;

    /// <summary>
    /// The scene the loading scene loads.
    /// </summary>
    public static string NextScene { get; set; }

    public static event Action OnPause;

    public static event Action OnResume;

    public static void Pause()
    {
        if (Time.timeScale > 0)
        {
            pausedTimeScale = Time.timeScale;
        }

        Time.timeScale = 0;

        if (OnPause != null)
        {
            OnPause();
        }
    }

    public static void Resume()
    {
        if (Time.timeScale == 0)
        {
            Time.timeScale = pausedTimeScale;
        }

        if (OnResume != null)
        {
            OnResume();
        }
    }

    /// <summary>
    /// A match starts unpaused at normal speed, whatever the previous one left.
    /// </summary>
    public static void SetDefault()
    {
        pausedTimeScale = 1;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Slows the game to the given speed for that many real seconds; a pause in between keeps the
    /// game paused and resumes it at the old speed.
    /// </summary>
    public static void BulletTime(float timeScale, float seconds)
    {
        CoroutineHandler.Instance.StartCoroutine(SlowMotion(timeScale, seconds));
    }

    private static IEnumerator SlowMotion(float timeScale, float seconds)
    {
        var normal = Time.timeScale;

        Time.timeScale = timeScale;

        for (var t = 0f; t < seconds; t += Time.unscaledDeltaTime)
        {
            yield return null;
        }

        if (Time.timeScale == 0)
        {
            pausedTimeScale = normal;
        }
        else
        {
            Time.timeScale = normal;
        }
    }

    /// <summary>
    /// Opens the loading scene, which then loads the level, after delay real seconds; the callback
    /// runs just before.
    /// </summary>
    public static void LoadLevel(string level, float delay, string loadingLevel, Action callback)
    {
        NextScene = level;
        CoroutineHandler.Instance.StartCoroutine(LoadAfter(delay, loadingLevel, callback));
    }

    private static IEnumerator LoadAfter(float delay, string loadingLevel, Action callback)
    {
        for (var t = 0f; t < delay; t += Time.unscaledDeltaTime)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }

        Application.LoadLevel(loadingLevel);
    }

    /// <summary>
    /// Changes to the level at the end of this frame, with no loading scene.
    /// </summary>
    public static void LoadLevelImmediately(string level)
    {
        Application.LoadLevel(level);
    }
}
