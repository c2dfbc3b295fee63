/*
 * Checks that platform calls reach the device layer. UnityPlayerActivity records each native call
 * as a "Name(args)" string and each banner's shown state, and FB keeps its login state and posted
 * texts. The tests assert on those records after driving the store purchase flow, social posts,
 * the back key and the ad banner.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlatformTests : EngineTest
{
    [Fact]
    public void AStorePurchaseReachesTheDeviceAndFailsUnpaid()
    {
        string failed = null;
        Action<string> onFailed = id => failed = id;
        IAPHelper.PurchaseFailed += onFailed;

        Assert.NotNull(IAPHelper.Instance);
        IAPHelper.CancelCurrentPurchase();
        IAPHelper.Init();
        EngineHost.Frame();
        IAPHelper.QueryProducts();
        IAPHelper.Buy(PurchaseSettings.Instance.GetPurchaseItemFromName("coins"));
        IAPHelper.CancelCurrentPurchase();
        EngineHost.Frame();
        IAPHelper.PurchaseFailed -= onFailed;

        // Only the part before the first '(' is compared, so the test fixes the call order:
        // handler name, init, query, buy, cancel.
        Assert.Equal(new[] { "IAPSetCallbackHandlerName", "IAPInit", "IAPQueryProducts", "IAPBuy", "IAPCancel" },
            UnityPlayerActivity.Calls.Select(c => c.Substring(0, c.IndexOf('('))));
        // Calls[2] is the IAPQueryProducts call, so the product name must appear among its
        // arguments.
        Assert.Contains("\"coins\"", UnityPlayerActivity.Calls[2]);
        // The cancel after Buy, followed by one frame, is what reports the item's name through
        // PurchaseFailed.
        Assert.Equal("coins", failed);
    }

    [Fact]
    public void TwitterPostsReachTheDeviceAndFacebookPostsNeedALogin()
    {
        // With a null id the login is refused, and the Facebook post below is dropped rather than
        // kept for later: only "3 - 0" ends up posted.
        FB.TestAcceptLogin(null);

        SocialManager.PostToTwitter("2 - 1");
        SocialManager.PostToFacebook("2 - 1");

        Assert.Equal(new[] { "PostToTwitter(2 - 1)" }, UnityPlayerActivity.Calls);
        Assert.False(FB.IsLoggedIn);
        Assert.Empty(FB.Posts);

        FB.TestAcceptLogin("7");
        SocialManager.PostToFacebook("3 - 0");

        Assert.True(FB.IsLoggedIn);
        Assert.Equal(new[] { "3 - 0" }, FB.Posts);
        // Puts FB back to refusing logins, as at the start of the test.
        FB.TestAcceptLogin(null);
    }

    [Fact]
    public void TheBackKeyRunsTheActionOnTheEscapeFrameOnly()
    {
        int runs = 0;

        EngineHost.Frame();
        // The first call comes before Escape is pressed, the second on the Escape frame and the
        // third a frame later; only the second runs the action.
        MobileInputManager.OnBackPressed(() => runs++);
        EngineHost.KeyDown(KeyCode.Escape);
        EngineHost.Frame();
        MobileInputManager.OnBackPressed(() => runs++);
        EngineHost.Frame();
        MobileInputManager.OnBackPressed(() => runs++);

        Assert.Equal(1, runs);
    }

    [Fact]
    public void AdsShowAndHideTheBannerOfTheActiveNetworkButNotForAnAdFreePlayer()
    {
        const string AdMob = "com.RalroRo.AdMobAdInterface";

        UserData.Instance.AdFree = true;
        AdHandler.Instance.Init();
        AdHandler.Show();
        Assert.Empty(UnityPlayerActivity.Banners);

        UserData.Instance.AdFree = false;
        AdHandler.Instance.Init();
        AdHandler.Show();
        Assert.Equal(new[] { AdMob }, UnityPlayerActivity.Banners.Keys);
        Assert.True(UnityPlayerActivity.Banners[AdMob]);
        AdHandler.Hide();
        Assert.False(UnityPlayerActivity.Banners[AdMob]);
        AdHandler.Show();
        // After SetAdFree, Show must leave the banner hidden even though it was shown just before.
        UserData.SetAdFree();
        AdHandler.Show();
        Assert.False(UnityPlayerActivity.Banners[AdMob]);
    }
}
