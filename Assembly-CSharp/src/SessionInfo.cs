/*
 * Holds one logged description tied to the current session, sent to the server and described as a
 * table row like Session.
 */
using UnityEngine;
using System;
using RalroRo.Helpers;
using RalroRo.Tools.MySQL;
using LitJson;

[Serializable]
public class SessionInfo : SynchronizedObject
{
    [MySQLField(PrimaryKey = false, Index = true, Length = "36", NotNull = true)]
    public string SessionId = SessionManager.SessionId;

    [MySQLField(PrimaryKey = false, Length = "1000", NotNull = true)]
    public string Description = string.Empty;

    /// <summary>
    /// Defaults to 0, which is SessionInfoTypes.TYPE_LOG.
    /// </summary>
    [MySQLField(PrimaryKey = false, NotNull = true)]
    public int Type;

    [MySQLField(PrimaryKey = false, Length = "14", NotNull = true)]
    public string TimeStamp = DateHelper.GetTimeStamp();
}

public class SessionInfoTypes
{
    [MySQLField(Ignore = true)]
    [JsonIgnore]
    public const int TYPE_LOG = 0;

    [MySQLField(Ignore = true)]
    [JsonIgnore]
    public const int TYPE_ERROR = 1;
}
