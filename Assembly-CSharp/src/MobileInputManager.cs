/*
 * Routes back-button handling to a platform client; the factory is fixed to the Android client,
 * whose check must be polled each frame since GetKeyDown is true only in the frame Escape goes
 * down.
 */
using UnityEngine;


public static class MobileInputManager
{
    static readonly IMobileInputFactory factory = new AndroidMobileInputClient();

    public static void OnBackPressed(System.Action action)
    {
        factory.OnBackButtonPressed(action);
    }
}

public class AndroidMobileInputClient : IMobileInputFactory
{
    public void OnBackButtonPressed(System.Action action)
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            action();
            return;
        }
    }
}
public class IOSMobileInputClient : IMobileInputFactory
{
    /// <summary>
    /// Does nothing, so no back action ever fires through this client.
    /// </summary>
    public void OnBackButtonPressed(System.Action action) { }
}
