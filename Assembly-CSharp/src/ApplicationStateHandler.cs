/// <summary>
/// The game's own start-up hook, found by name by ApplicationStateManager after the shared
/// start-up: it logs the player in, which raises the authentication handlers registered there.
/// </summary>
public static class ApplicationStateHandler
{
    public static void OnStartUp()
    {
        UserManager.Login();
    }
}
