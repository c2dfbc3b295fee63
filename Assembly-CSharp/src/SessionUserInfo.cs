/*
 * Describes this device and its user as one row keyed by the device ID, sent once and updated when
 * the server user ID changes.
 */
using UnityEngine;
using System;
using RalroRo.Helpers;
using RalroRo.Tools.MySQL;
using LitJson;

[Serializable]
public class SessionUserInfo : SynchronizedObject
{
    [MySQLField(PrimaryKey = true, Length = "50", NotNull = true)]
    public string UUID = UUIDHelper.ID;

    [MySQLField(PrimaryKey = false, NotNull = true)]
    public int CyritiaID = -1;

    [MySQLField(PrimaryKey = false, Length = "50", NotNull = true)]
    public string UserId = StorageManager.Data<User>().UserId;

    /// <summary>
    /// Read from SystemInfo when the object is built, so it reflects the device at that moment.
    /// </summary>
    [MySQLField(PrimaryKey = false, Length = "100", NotNull = true)]
    public string DeviceName = SystemInfo.deviceName;

    [MySQLField(PrimaryKey = false, Length = "100", NotNull = true)]
    public string DeviceModel = SystemInfo.deviceModel;

    [MySQLField(PrimaryKey = false, Length = "100", NotNull = true)]
    public string OperatingSystem = SystemInfo.operatingSystem;

    [MySQLField(PrimaryKey = false, Length = "14", NotNull = true)]
    public string TimeStamp = DateHelper.GetTimeStamp();
}
