using System;
using RalroRo.Attributes;
using RalroRo.Settings.Component;
using UnityEngine;

/// <summary>
/// Ad container singleton that is added into the unity scenes. Add builds will use this singleton
/// to add ad banners to the scene if any exist.
/// </summary>
[RalroRoSingleton(DontDestroyOnLoad = true)]
public class AdHandler : RalroRoSingleton<AdHandler>
{
    /// <summary>
    /// Alignments used by this ad
    /// </summary>
    public enum LayoutEnum
    {
        /// <summary>
        /// Some names share a value: Top and TopLeft are 0, Bottom and BottomLeft are 1.
        /// Comparisons cannot tell them apart, and 3 and 7 are not used.
        /// </summary>
        Manual = -1,
        Top = 0,
        TopLeft = 0,
        BottomLeft = 1,
        Bottom = 1,

        CenterLeft = 2,

        TopRight = 4,
        BottomRight = 5,

        CenterRight = 6,

        TopCenter = 8,
        BottomCenter = 9,

        Center = 10,
    }

    // This is the call back event that will get call on a close button press
    public static event Action OnCloseButtonHit = () => { };

    // Whether or not this was initialized
    private static bool isInitialized;

    public static bool IsAdFree
    {
        get
        {
            // Any of three flags suppresses ads. It is read on every access, so a later Show picks
            // up a change.
            return StorageManager.Data<UserData>().AdFree || StorageManager.Data<UserData>().Pro || ComponentSettings.Instance.Target.BuildProVersion;
        }
    }

    /// <summary>
    /// This is the type of ad host we will use. On methods get called into the AdHandlerAndroidClient class.
    /// </summary>
    private static readonly IAdHandlerFactory factory = new AdHandlerAndroidClient();

    /// <summary>
    /// Initializes the ad handler type also
    /// </summary>
    public override void RalroRoAwake()
    {
        // The base awake runs first; the factory then attaches its ad components to
        // cachedGameObject.
        base.RalroRoAwake();

        // calls into the factory onAwake method
        factory.OnAwake(cachedGameObject);
    }

    /// <summary>
    /// Initializes the ad code. MUST call this before this class is usable.
    /// </summary>
    /// <param name="layout">Layout position in editor</param>
    public void Init(LayoutEnum layout = LayoutEnum.BottomCenter)
    {
        // Don't init it if it isn't needed
        if (isInitialized || IsAdFree)
            return;

        //Calls the platform specific init
        factory.Init(layout);

        // Set only when ads are needed, so for ad-free users Show and Hide log an error and return
        // without reaching the factory.
        isInitialized = true;
    }

    /// <summary>
    /// This will show the ad banner
    /// </summary>
    public static void Show()
    {
        if (!isInitialized)
        {
            Debug.LogError("You must initialize AdHandler before calling Show(). Use Init(Layout) first.");
            return;
        }

        // Re-checked here so an existing banner is hidden once the user becomes ad-free.
        if (IsAdFree)
            factory.Hide();
        else
            factory.Show();
    }

    /// <summary>
    /// This will hide the ad banner
    /// </summary>
    public static void Hide()
    {
        if (!isInitialized)
        {
            Debug.LogError("You must initialize AdHandler before calling Hide(). Use Init(Layout) first.");
            return;
        }

        factory.Hide();
    }

    /// <summary>
    /// This callback method is hit by the native client proxy
    /// </summary>
    public void OnCloseButton(string empty)
    {
        // The parameter is unused; native messages into Unity always carry one string argument.
        OnCloseButtonHit();
    }
}
