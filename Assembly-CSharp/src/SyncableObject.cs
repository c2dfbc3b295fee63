/*
 * Base for cloud-saved data: the owner's user id and the timestamp StorageManager compares to
 * decide restores.
 */
using System;
using RalroRo.Tools.MySQL;

[Serializable]
public class SyncableObject
{
    [MySQLField( NotNull = true, PrimaryKey = true, Length = "100" )] public string UserId;

    [MySQLField( NotNull = true, Length = "14" )] public string TimeStamp;
}
