/*
 * Runs the shared startup, quit and pause steps of the app, and flags in ComponentSettings or
 * PlatformSettings switch each subsystem on or off. ApplicationStateManager calls these methods
 * from its Unity callbacks, and calls OnStartUp before any game-specific startup handler it finds
 * by reflection. Startup initialises managers and wires UserManager events to the leaderboard and
 * session managers. It then starts analytics, Play Games sign-in, billing and ad networks. Quit
 * and pause close the session or the analytics session and save storage through
 * StorageManager.SaveAll.
 */
using RalroRo.Advertise;
using RalroRo.Managers;
using RalroRo.Settings.Component;
using RalroRo.Settings.Platform;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class ApplicationStateHandlerBase
{

    public static void OnStartUp ()
    {
        if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
        {
            Debug.Log( "Base: OnStartUp" );
        }

        if ( ComponentSettings.Instance.Target.LanguageManager )
        {
            LanguageManager.Initialize();
        }

        if ( ComponentSettings.Instance.Target.GameSettingsManager )
        {
            GameSettingsManager.Initialize();
        }

        if ( ComponentSettings.Instance.Target.LeaderBoard )
        {
            UserManager.OnUpdateFacebook += LeaderBoardManager.HandleFacebookUpdate;
            // Only a stored user with a positive ID has a best score to fetch; the Facebook
            // subscription above is added either way.
            if ( StorageManager.Data<User>( ).ID > 0 )
            {
                LeaderBoardManager.GetBestScore( StorageManager.Data<User>( ) );
            }
        }

        if ( ComponentSettings.Instance.Target.Session )
        {
            if ( LogManager.Enabled( LogManager.LogType.Session ) )
            {
                Debug.Log( "Base: StartSession" );
            }

            // The session starts before the UserManager subscriptions, so those handlers only see
            // authentication and Facebook updates raised after this point.
            SessionManager.StartSession();
            UserManager.OnAuthenticateComplete += SessionManager.HandleAuthenticateComplete;
            UserManager.OnUpdateFacebook += SessionManager.HandleFacebookUpdate;
        }

        if ( ComponentSettings.Instance.Target.Analytics )
        {
            Analytics.Dispatch();
            Analytics.LogEvent( "Session", "Start" );
        }

        if ( PlatformSettings.Instance.Target.GameCenter )
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            // Passing null means the result of authentication is not handled here.
            Social.localUser.Authenticate( null );
        }

        if ( PlatformSettings.Instance.Target.Billing )
        {
            // This check only feeds the log line below; Init runs whether or not the singleton
            // exists.
            var available = RalroRoSingleton<IAPHelper>.Instance != null;

            if ( LogManager.Enabled() )
            {
                Debug.Log( "IAPHelper ready: " + available );
            }

            IAPHelper.Init();
        }

        if ( PlatformSettings.Instance.Target.Chartboost )
        {
            Chartboost.Init();
        }

        if ( PlatformSettings.Instance.Target.AdColony )
        {
            if ( AdColony.ReceivesCallback() )
            {
                Debug.Log( "AdColony ready: " + ( RalroRoSingleton<AdColony>.Instance != null ) );
            }
        }
    }

    public static void OnApplicationQuit ()
    {
        if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
        {
            Debug.Log( "Base: OnApplicationQuit" );
        }

        if ( ComponentSettings.Instance.Target.Session )
        {
            if ( LogManager.Enabled( LogManager.LogType.Session ) )
            {
                Debug.Log( "Base: EndSession" );
            }

            SessionManager.EndSession();
        }

        if ( ComponentSettings.Instance.Target.Analytics )
        {
            Analytics.LogEvent( "Session", "Stop" );
        }

        StorageManager.SaveAll();
    }

    public static void OnApplicationPause ( bool paused )
    {
        if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
        {
            Debug.Log( "Base: OnApplicationPause: " + paused );
        }

        // Only going into pause saves and logs a stop; coming back (paused false) does nothing
        // beyond the log, and no new Start event is sent.
        if ( paused )
        {
            StorageManager.SaveAll();

            if ( ComponentSettings.Instance.Target.Analytics )
            {
                Analytics.LogEvent( "Session", "Stop" );
            }
        }
    }
}
