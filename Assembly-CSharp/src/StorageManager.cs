/*
 * Keeps one in-memory instance per type, loaded on first access from an encrypted file in the
 * documents folder named after the type, and written back by Set or Save. Loading falls back to a
 * fresh object when there is no file or reading fails. SaveToCloud posts a type's JSON to the
 * server when logged in. RestoreFromCloud fetches the server's version list, then requests the
 * full object for every entry whose timestamp is newer than the local one and replaces the cached
 * instance. Objects deriving from SyncableObject are stamped with a new TimeStamp on every save,
 * and that stamp is what the restore comparison reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalroRo.Extensions;
using RalroRo.Helpers;
using UnityEngine;

public static class StorageManager
{
    public const string ClassName = "StorageManager";

    /// <summary>
    /// Keyed by exact type; each value is an instance of its key type, which is what lets Data cast
    /// it back.
    /// </summary>
    private static readonly Dictionary<Type, object> data = new Dictionary<Type, object>();

    public static string GetBackupUrl( string userid, string filename ) { return string.Format( "{0}/crud.php?operation=Backup&userid={1}&filename={2}", URLHelper.BaseGamesURLWithBundle, WWW.EscapeURL( userid ), WWW.EscapeURL( filename ) ); }

    public static string GetBackupVersionUrl( string userid, string filename )
    {
        return string.Format
        (
            "{0}/crud.php?operation=BackupVersion&userid={1}&filename={2}",
            URLHelper.BaseGamesURLWithBundle,
            WWW.EscapeURL( userid ),
            WWW.EscapeURL( filename )
        );
    }

    public static string GetBackupVersionsUrl( string userid ) { return string.Format( "{0}/crud.php?operation=BackupVersions&userid={1}", URLHelper.BaseGamesURLWithBundle, WWW.EscapeURL( userid ) ); }

    public static string GetRestoreUrl( string userid, string filename ) { return string.Format( "{0}/crud.php?operation=Restore&userid={1}&filename={2}", URLHelper.BaseGamesURLWithBundle, WWW.EscapeURL( userid ), WWW.EscapeURL( filename ) ); }

    public static T Data<T>() where T : class, new()
    {
        // The first call loads from disk; later calls return the same cached instance, so changes
        // made to it stay in memory until Save is called.
        if( !data.ContainsKey( typeof( T ) ) ) { data.Add( typeof( T ), Load<T>( typeof( T ) ) ); }

        return ( T ) data[ typeof( T ) ];
    }

    public static void Set<T>( T val ) where T : class, new()
    {
        // Replaces any cached instance and writes it to disk straight away.
        if( !data.ContainsKey( typeof( T ) ) ) { data.Add( typeof( T ), val ); }
        else { data[ typeof( T ) ] = val; }

        Save( typeof( T ) );
    }

    private static T Load<T>( Type key ) where T : new()
    {
        var json = LoadFromDisk( key );

        // An empty or missing file yields new T() for reference types, since default(T) is null
        // for them.
        return !string.IsNullOrEmpty( json ) ? json.FromJsonString<T>() : default(T) != null ? default(T) : new T();
    }

    public static void SaveAll() { foreach( var v in data.Keys ) { Save( v ); } }

    public static void Save<T>() { Save( typeof( T ) ); }

    public static void Save( Type t )
    {
        // Save requires the type to be in the cache already; otherwise the dictionary indexer
        // throws KeyNotFoundException.
        var syncable = data[ t ] as SyncableObject;

        if( syncable != null ) syncable.TimeStamp = DateHelper.GetTimeStamp();

        SaveToDisk( SerializeObject( t ), t );
    }

    private static string SerializeObject( Type t ) { return data[ t ].ToJson(); }

    public static T DeserializeObject<T>( string json ) { return json.FromJsonString<T>(); }

    private static void SaveToDisk( string json, Type t ) { FileHelper.WriteAllTextEncrypted( GetFileName( t ), json ); }

    private static string LoadFromDisk( Type t )
    {
        // Any read failure returns null, so Load builds a fresh object, and the next save
        // overwrites the file.
        try { return File.Exists( GetFileName( t ) ) ? FileHelper.ReadAllTextEncrypted( GetFileName( t ) ) : null; }
        catch( Exception ) { return null; }
    }

    /// <summary>
    /// The file is named after the type's full name, inside the documents path.
    /// </summary>
    public static string GetFileName( Type t ) { return Path.Combine( PathHelper.Documents, t.UnderlyingSystemType.ToString() ); }

    #region CLOUD

    public static void SaveToCloud( Type t )
    {
        // The cast requires the stored type to derive from SyncableObject; its UserId is set to
        // the logged-in user before posting, and the type's short Name is sent as the filename.
        if( LoginManager.IsLoggedIn ) {
            ( ( SyncableObject ) data[ t ] ).UserId = LoginManager.UserId;

            NetworkManager.POST( GetBackupUrl( LoginManager.UserId, t.Name ), SerializeObject( t ), false );
        }
    }

    public static void RestoreFromCloud()
    {
        NetworkManager.GET( GetBackupVersionsUrl( LoginManager.UserId ), OnBackupVersionsResult );
    }

    public static void OnBackupVersionsResult( bool success, WWW result )
    {
        if( !success ) return;

        // In this list each entry's UserId field carries the type name used to find the local
        // type.
        var list = CryptoHelper.Decrypt( result.text ).FromJsonString<List<SyncableObject>>();

        foreach( var entry in list ) {
            var type = Type.GetType( entry.UserId );

            // Names that do not resolve to a type are skipped.
            if( type == null ) continue;

            // Calls Data<T> through reflection so the local copy is loaded into the cache before
            // its timestamp is read.
            typeof( StorageManager ).GetMethod( "Data" ).MakeGenericMethod( type ).Invoke( null, null );

            Debug.Log( string.Format
            (
                "Version old: {0}, new: {1}, updatereq: {2}",
                ( ( SyncableObject ) data[ type ] ).TimeStamp,
                entry.TimeStamp,
                string.CompareOrdinal( ( ( SyncableObject ) data[ type ] ).TimeStamp, entry.TimeStamp ) < 0
            ) );

            // An ordinal string comparison decides the restore; the type's full name is passed
            // along for OnRestoreResult to read back.
            if( string.CompareOrdinal( ( ( SyncableObject ) data[ type ] ).TimeStamp, entry.TimeStamp ) < 0 )
                NetworkManager.GET( GetRestoreUrl( LoginManager.UserId, type.Name ), OnRestoreResult, type.FullName );
        }
    }

    /// <summary>
    /// holder[0] is the full type name passed by OnBackupVersionsResult.
    /// </summary>
    public static void OnRestoreResult( bool success, WWW result, object[] holder )
    {
        if( !success ) return;

        var type = Type.GetType( holder[ 0 ].ToString() );

        // The restored object replaces the cached one in memory only; it reaches disk on the next
        // Save.
        data[ type ] = JSONExtension.FromJsonStringReflection( type, CryptoHelper.Decrypt( result.text ) );
    }

    #endregion
}
