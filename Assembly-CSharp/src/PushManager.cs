/*
 * Builds the URL for push token registration; GetToken yields no token and returns null.
 */
using RalroRo.Extensions;

public static class PushManager
{
    private static readonly IAdHandlerFactory factory = new AdHandlerAndroidClient();

    #region Server Registry

    public static string GetPushRegisterUrl()
    {
        return string.Format("{0}/crud.php?operation=RegisterPushToken", URLHelper.BaseGamesURLWithBundle);
    }
    #endregion Server Registry

    public static byte[] GetToken()
    {
        return null;
    }
}
