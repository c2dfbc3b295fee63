/*
 * Holds one session start or end record, sent to the server as JSON and described as a table row
 * by its MySQLField attributes.
 */
using UnityEngine;
using System;
using RalroRo.Helpers;
using RalroRo.Tools.MySQL;
using LitJson;

[Serializable]
public class Session : SynchronizedObject
{
    [MySQLField(PrimaryKey = false, Index = true, Length = "50", NotNull = true)]
    public string Id = SessionManager.SessionId;

    [MySQLField(PrimaryKey = false, Length = "50", NotNull = true)]
    public string UserId = StorageManager.Data<User>().UserId;

    [MySQLField(PrimaryKey = false, Length = "50", NotNull = true)]
    public string UUID = UUIDHelper.ID;

    [MySQLField(PrimaryKey = false, NotNull = true)]
    public int Type;

    [MySQLField(PrimaryKey = false, Length = "14", NotNull = true)]
    public string TimeStamp = DateHelper.GetTimeStamp();
}

public class SessionTypes
{
    /// <summary>
    /// Excluded from table mapping and from JSON, so these constants are not taken as columns.
    /// </summary>
    [MySQLField(Ignore = true)]
    [JsonIgnore]
    public const int TYPE_START = 0;

    [MySQLField(Ignore = true)]
    [JsonIgnore]
    public const int TYPE_END = 1;
}
