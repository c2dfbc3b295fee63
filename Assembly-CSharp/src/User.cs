/*
 * Account record sent to and received from the server as JSON, with MySQL column hints on each
 * field.
 */
using System;
using LitJson;
using RalroRo.Tools.MySQL;

[Serializable]
public class User
{
    /// <summary>
    /// Account-type constants are kept out of both JSON and the MySQL mapping.
    /// </summary>
    [JsonIgnore( JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing )] [MySQLField( Ignore = true )] public const int TYPE_FACEBOOK = 1;

    [JsonIgnore( JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing )] [MySQLField( Ignore = true )] public const int TYPE_USERID = 2;

    [MySQLField( PrimaryKey = true, NotNull = true, AutoIncrement = true )]
    public int ID = -1;

    [MySQLField( NotNull = true, Length = "100" )] public string Name;

    [MySQLField( Length = "100" )] public string FBName;

    [MySQLField( Length = "100" )] public string FBID;

    /// <summary>
    /// Each new User gets a fresh GUID, so even a local record that has never reached the server
    /// has an id.
    /// </summary>
    [MySQLField( Length = "100" )] public string UserId = Guid.NewGuid().ToString();

    [MySQLField( Length = "100" )] public string Email;

    [MySQLField( NotNull = true, DefaultValue = "0" )]
    public int CyritiaCoin;

    [MySQLField( NotNull = true, DefaultValue = "CURRENT_TIMESTAMP" )]
    public DateTime CreateTime;

    public User() {}

    public override string ToString() { return string.Format( "ID: {0}, Name: {1}, FBID: {2}, UserId: {3}, Email: {4}, CyritiaCoin: {5}", ID, Name, FBID, UserId, Email, CyritiaCoin ); }
}
