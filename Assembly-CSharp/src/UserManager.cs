/*
 * Handles login and Facebook account updates against the server. Login treats a stored User with
 * ID above 0 as already logged in; otherwise it posts that user to Authenticate. A reply with an
 * ID other than -1 is stored, a UserInfo built from it is stored and posted, Facebook is
 * initialised, then OnAuthenticateComplete and the caller's callback run. UpdateFacebookInfo posts
 * the user and stores the ServerID from the reply as the local ID.
 */
using System;
using LitJson;
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;

public static class UserManager
{
    public static int ID = -1;

    public delegate void OnLoginResult( User user );

    public delegate void OnUpdateResult( UpdateInfo info );

    /// <summary>
    /// Events start with an empty handler so raising them with no subscribers does not throw.
    /// </summary>
    public static event Action<User> OnAuthenticateComplete = a => { };
    public static event Action<UpdateInfo> OnUpdateFacebook = a => { };

    public static void Authenticate( User user, OnLoginResult callbackLoggedIn, OnLoginResult callbackError )
    {
        // The two callbacks are passed as extra arguments and come back as holder in
        // OnAuthenticateResult.
        NetworkManager.POST
        (
            string.Format( "{0}/crud.php?operation=Authenticate", URLHelper.BaseGamesURLWithBundle ),
            user.ToJson(),
            OnAuthenticateResult,
            callbackLoggedIn,
            callbackError
        );
    }

    /// <summary>
    /// holder must hold the success callback and then the error callback, in that order, as passed
    /// by Authenticate. A failed request calls the error callback with no user.
    /// </summary>
    public static void OnAuthenticateResult( bool success, WWW result, params object[] holder )
    {
        if( !success ) {
            // On a failed request only the error callback runs, with a null user.
            if( holder[ 1 ] != null ) ( ( OnLoginResult ) holder[ 1 ] )( null );
            return;
        }

        var callbackOk = ( OnLoginResult ) holder[ 0 ];
        var callbackError = ( OnLoginResult ) holder[ 1 ];
        var user = CryptoHelper.Decrypt( result.text ).FromJsonString<User>();

        // An ID of -1 in the reply means the server rejected the user; the error callback still
        // receives that user.
        if( user.ID == -1 ) {
            if( LogManager.Enabled() ) Debug.LogError( "Not Authenticated" );
            if( callbackError != null ) callbackError( user );
        }
        else {
            if( LogManager.Enabled() ) Debug.Log( "Authenticated" );

            // The user is stored before UserInfo is built because UserInfo's initialisers read the
            // ID and UserId from the stored User.
            StorageManager.Set( user );
            // InfoSent is set by OnUserInfoResult once the POST succeeds.
            StorageManager.Set( new UserInfo() );

            NetworkManager.POST
            (
                string.Format( "{0}/crud.php?operation=UserInfo", URLHelper.BaseGamesURLWithBundle ),
                StorageManager.Data<UserInfo>().ToJson(),
                OnUserInfoResult
            );

            // Facebook
            FacebookManager.Init();

            // The event is raised before the caller's own callback.
            OnAuthenticateComplete( user );

            if( callbackOk != null ) callbackOk( user );
        }
    }

    public static void Login( OnLoginResult success = null, OnLoginResult error = null )
    {
        // Only authenticate if the object is not created
        if( StorageManager.Data<User>().ID > 0 ) {
            FacebookManager.Init();
            OnAuthenticateComplete( StorageManager.Data<User>() );
            if( success != null ) success( StorageManager.Data<User>() );
        }

        else { Authenticate( StorageManager.Data<User>(), success, error ); }
    }

    public static void OnUserInfoResult( bool success, WWW result )
    {
        if( !success ) return;

        // Marks the device info as uploaded and writes that flag to disk.
        StorageManager.Data<UserInfo>().InfoSent = true;
        StorageManager.Save<UserInfo>();
    }

    public static void UpdateFacebookInfo( User user, OnUpdateResult success = null, OnUpdateResult error = null )
    {
        NetworkManager.POST
        (
            string.Format( "{0}/crud.php?operation=UpdateFacebookInfo", URLHelper.BaseGamesURLWithBundle ),
            user.ToJson(),
            UpdateFacebookInfoHandler,
            false
        );
    }

    public static void UpdateFacebookInfoHandler( bool success, WWW result )
    {
        if( !success ) return;

        var info = CryptoHelper.Decrypt( result.text ).FromJsonString<UpdateInfo>();

        // The local ID is replaced by the server's ID from the reply and saved before
        // OnUpdateFacebook is raised.
        StorageManager.Data<User>().ID = info.ServerID;
        StorageManager.Save<User>();

        if( LogManager.Enabled() ) Debug.Log( "OnUpdateFacebook" );

        OnUpdateFacebook( info );
    }
}
