/// <summary>
/// Keeps one callback for a yes/no dialog and ties dialogs to game pausing: the AndPause variants
/// call GameManager.Pause, while Hide and OnClick call GameManager.Resume. Each Show call replaces
/// the stored callback, and OnClick invokes it with the player's choice before resuming.
/// </summary>
public static class AlertManager
{
    public delegate void CallBackHandler ( bool ok );

    static CallBackHandler Callback;

    public static void ShowDialog ( string title, string message, bool okButton, bool cancelButton, CallBackHandler callback )
    {
        Callback = callback;
    }

    public static void ShowDialogAndPause ( string title, string message, bool okButton, bool cancelButton, CallBackHandler callback )
    {
        Callback = callback;
        GameManager.Pause( );
    }

    public static void DisplayMessage ( string title, string message )
    {
    }

    public static void DisplayMessageAndPause ( string title, string message )
    {
        GameManager.Pause( );
    }

    public static void Hide ()
    {
        GameManager.Resume();
    }

    public static void OnClick ( bool ok )
    {
        Callback( ok );
        GameManager.Resume( );
    }
}
