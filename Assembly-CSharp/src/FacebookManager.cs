using System;

/// <summary>
/// Signs the player in to Facebook and ties the Facebook id to the stored user on the game server.
/// </summary>
public static class FacebookManager
{
    public static event Action OnFacebookLogin = delegate {};

    /// <summary>
    /// Safe to call more than once; the SDK is initialised only the first time.
    /// </summary>
    public static void Init()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(() => {});
        }
    }

    public static void Login()
    {
        FB.Login("email,publish_actions", OnLogin);
    }

    static void OnLogin(FBResult result)
    {
        if (!FB.IsLoggedIn)
        {
            return;
        }

        StorageManager.Data<User>().FBID = FB.UserId;
        StorageManager.Save<User>();

        UserManager.UpdateFacebookInfo(StorageManager.Data<User>());

        OnFacebookLogin();
    }
}
