using RalroRo.Advertise;
using RalroRo.Settings.Component;
using RalroRo.Settings.Platform;
using UnityEngine;

/// <summary>
/// Handles the ad calling for android client.
/// 
/// IMPORTANT: Make sure that the Unity camera is a greater
/// depth then the android surfaceview that gets created
/// 
/// AdMob is higher priority then Amazon
/// 
/// if Amazon can and AdMob can, then we start out with Amazon until it fails. Then switch.
/// 
/// if only one can or the other can, then the one that can will make it's view.
/// 
/// </summary>
public class AdHandlerAndroidClient : IAdHandlerFactory
{
    public static bool EnableLogging = true;

    /// <summary>
    /// True only when both networks are active. Amazon is then shown first, and AdMob is held back
    /// until Amazon fails.
    /// </summary>
    public bool NeedAdCoordinator;
    private GameObject go;

    private string admobId;

    public bool AdmobActive;

    public bool AdMobReadyToShow;

    public bool AmazonActive;

    public bool AmazonReadyToShow;

    public void OnAwake(GameObject gameObject)
    {
        go = gameObject;

        // Each network is used only if it is enabled in the platform settings and its native flag
        // reports active.
        if (PlatformSettings.Instance.Target.AdMob && AdMobAndroidClient.GetAdMobActive())
        {
            AdMob.ReceivedAd += AdmobReceivedAd;
            AdMob.FailedToReceiveAd += AdmobFailedToReceiveAd;
            go.AddComponent<AdMob>();
            AdmobActive = true;
        }

        if (PlatformSettings.Instance.Target.AmazonAd && AmazonAd.GetAmazonAdActive())
        {
            AmazonAd.ReceivedAd += AmazonAdOnReceivedAd;
            AmazonAd.FailedToReceiveAd += AmazonAdOnFailedToReceiveAd;
            go.AddComponent<AmazonAd>();
            AmazonActive = true;
        }

        if (EnableLogging)
            Debug.Log(string.Format("OnAwake: Admob active {0}, Amazon active {1}", AdmobActive, AmazonActive));
    }

    public void Init(AdHandler.LayoutEnum layout)
    {
        if (AdmobActive)
        {
            // The third argument is true only for Top, which shares value 0 with TopLeft.
            AdMob.CreateBannerView(AdmobId, "SMART_BANNER", layout == AdHandler.LayoutEnum.Top);
        }

        if (AmazonActive)
        {
            // Amazon receives the enum's integer value; for example, BottomCenter is passed as 9.
            AmazonAd.CreateBannerView((int) layout);
        }

        if (EnableLogging)
            Debug.Log(string.Format("Init: Admob active {0}, Amazon active {1}", AdmobActive, AmazonActive));

        // Computed after both views exist; Show, Hide and every ad callback branch on it.
        NeedAdCoordinator = AdmobActive && AmazonActive;
    }

    public void Show()
    {
        if (EnableLogging)
            Debug.Log(string.Format("Show: Admob active {0}, Amazon active {1}", AdmobActive, AmazonActive));

        if (!NeedAdCoordinator)
        {
            if (AdmobActive)
            {
                AdMob.ShowBannerView();
            }

            if (AmazonActive)
            {
                AmazonAd.ShowBannerView();
            }
        }
        else
        {
            // Only one network is shown: Amazon if it has an ad, else AdMob if it has one, else
            // nothing.
            if (AmazonReadyToShow)
            {
                AmazonAd.ShowBannerView();
            }
            else if (AdMobReadyToShow)
            {
                AdMob.ShowBannerView();
            }
        }
    }

    public void Hide()
    {
        if (EnableLogging)
            Debug.Log(string.Format("Hide: Admob active {0}, Amazon active {1}", AdmobActive, AmazonActive));

        if (!NeedAdCoordinator)
        {
            if (AdmobActive)
            {
                AdMob.HideBannerView();
            }

            if (AmazonActive)
            {
                AmazonAd.HideBannerView();
            }
        }
        else
        {
            // Both are hidden because either one may be on screen.
            AdMob.HideBannerView();
            AmazonAd.HideBannerView();
        }
    }

    #region AdMob

    public string AdmobId
    {
        get
        {
            // Grab from cached 
            if (admobId == null)
                admobId = AdMobAndroidClient.GetAdMobId();

            return admobId;
        }
    }

    public void AdmobReceivedAd()
    {
        // Stop now if it isn't active
        if (!AdmobActive)
            return;

        // Set even in coordinated mode, so Show can fall back to AdMob.
        AdMobReadyToShow = true;

        if (!NeedAdCoordinator)
            AdMob.ShowBannerView();

            // Amazon is shown first while it has ads, so keep AdMob hidden
        else
            AdMob.HideBannerView();
    }

    public void AdmobFetch()
    {
        // Stop now if it isn't active
        if (!AdmobActive)
            return;

        AdMob.RequestBannerAd(false);
    }

    private void AdmobFailedToReceiveAd(string message)
    {
        // Stop now if it isn't active
        if (!AdmobActive)
            return;

        if (!NeedAdCoordinator)
        {
            // Request new Ad
            CoroutineHandler.Instance.Invoke("AdmobFetch", 10.0f);
        }

        AdMobReadyToShow = false;
    }

    #endregion AdMob

    #region Amazon

    private void AmazonAdOnReceivedAd()
    {
        // Stop now if it isn't active
        if (!AmazonActive)
            return;

        AmazonReadyToShow = true;

        if (!NeedAdCoordinator)
            AmazonAd.ShowBannerView();
            // Don't need anything for AdMob to hidden if it was shown
        else
        {
            AmazonAd.ShowBannerView();
        }

    }

    private void AmazonAdOnFailedToReceiveAd(string message)
    {
        // Stop now if it isn't active
        if (!AmazonActive)
            return;

        if (!NeedAdCoordinator)
        {
            // Request new Ad
            CoroutineHandler.Instance.Invoke("AmazonFetch", AmazonAd.RepeatTime);
        }
        else
        {
            // On an Amazon failure in coordinated mode, Amazon is switched off and AdMob runs
            // alone from then on. A fetch is queued only if AdMob has no ad yet; otherwise its ad
            // is shown.
            AmazonActive = false;
            NeedAdCoordinator = false;

            // Show AdMob
            if (!AdMobReadyToShow)
                CoroutineHandler.Instance.Invoke("AdmobFetch", 10.0f);
            else
                AdMob.ShowBannerView();

        }

        AmazonReadyToShow = false;
    }

    public void AmazonFetch()
    {
        // Stop now if it isn't active
        if (!AmazonActive)
            return;

        AmazonAd.RequestBannerAd();
    }

    #endregion Amazon

}
