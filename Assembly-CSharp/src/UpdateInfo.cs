/*
 * Server reply to an update: a status Code plus the matching local and server IDs. The code
 * constants are excluded from both JSON and MySQL mapping.
 */
using LitJson;
using RalroRo.Tools.MySQL;

public class UpdateInfo
{
    [JsonIgnore( JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing )] [MySQLField( Ignore = true )] public const int CODE_SUCCESS = 1;

    [JsonIgnore( JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing )]
    [MySQLField( Ignore = true )]
    public const int CODE_MULTIPLE = 2;

    [MySQLField( PrimaryKey = true )] public int Code;

    public int LocalID;

    public int ServerID;

    public UpdateInfo() {}
    /// <summary>
    /// Prints server ID, local ID, then code.
    /// </summary>
    public override string ToString() { return ServerID + " " + LocalID + " " + Code; }
}
