/*
 * Bootstraps the app from a component that survives scene loads. On Start it runs the shared base
 * startup and sets the frame rate to 60. It then looks up an optional type named
 * ApplicationStateHandler by reflection and calls its OnStartUp before loading scene index 1. Quit
 * runs the base handler and then that type's OnApplicationQuit, while pause goes only to the base
 * handler.
 */
using System;
using UnityEngine;

namespace Managers
{
    public class ApplicationStateManager : MonoBehaviour
    {
        private const string ClassName = "ApplicationStateHandler";
        private const string StartMethodName = "OnStartUp";
        private const string QuitMethodName = "OnApplicationQuit";

        private static Type ApplicationStateHandler;

        private void Start()
        {
            DontDestroyOnLoad( this );

            ApplicationStateHandlerBase.OnStartUp();
            Application.targetFrameRate = 60;

            // Type.GetType with a bare name only finds the type in the calling assembly or
            // mscorlib and returns null otherwise; the result is cached in the static field for
            // use at quit.
            ApplicationStateHandler = Type.GetType( ClassName );
            if ( ApplicationStateHandler != null )
            {
                if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
                {
                    Debug.Log( "Invoking OnStartUp" );
                }

                var method = ApplicationStateHandler.GetMethod( StartMethodName );
                if ( method != null )
                {
                    // Invoke with a null target and no arguments only suits a public static
                    // parameterless method; a missing method is skipped silently.
                    method.Invoke( null, null );
                }
            }
            else if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
            {
                Debug.Log( "Nothing to do first" );
            }

            Application.LoadLevel( 1 );
        }

        private void OnApplicationQuit()
        {
            ApplicationStateHandlerBase.OnApplicationQuit();

            if ( ApplicationStateHandler != null )
            {
                if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
                {
                    Debug.Log( "Invoking OnApplicationQuit" );
                }

                var method = ApplicationStateHandler.GetMethod( QuitMethodName );
                if ( method != null )
                {
                    method.Invoke( null, null );
                }
            }
            else if ( LogManager.Enabled( LogManager.LogType.ApplicationState ) )
            {
                Debug.Log( "Nothing to do! Quiting" );
            }
        }

        private void OnApplicationPause( bool paused )
        {
            ApplicationStateHandlerBase.OnApplicationPause( paused );
        }
    }
}
