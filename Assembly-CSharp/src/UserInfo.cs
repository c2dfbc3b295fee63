/*
 * Device description posted to the server after a successful login. Field initialisers capture the
 * device, the stored user's identifiers and a timestamp when the object is constructed.
 */
using LitJson;
using RalroRo.Helpers;
using RalroRo.Tools.MySQL;
using UnityEngine;

public class UserInfo
{
    public const string DEVICETYPE_IPHONE = "iPhone";
    public const string DEVICETYPE_ANDROID = "Android";
    public const string DEVICETYPE_EDITOR = "Editor";
    public const string DEVICETYPE_UNDEFINED = "Undefined";

    [MySQLField( Length = "50", NotNull = true )]
    public string DeviceType;

    [MySQLField( Skip = true )]
    public bool InfoSent;

    [MySQLField( PrimaryKey = true, Length = "50", NotNull = true )]
    public string UUID = UUIDHelper.ID;

    [MySQLField( NotNull = true )]
    public int CyritiaID = StorageManager.Data<User>().ID;

    [MySQLField( Length = "50", NotNull = true )]
    public string UserId = StorageManager.Data<User>().UserId;

    [MySQLField( NotNull = true, Length = "100" )]
    public string DeviceName = SystemInfo.deviceName;

    [MySQLField( NotNull = true, Length = "100" )]
    public string DeviceModel = SystemInfo.deviceModel;

    [MySQLField( NotNull = true, Length = "100" )]
    public string OperatingSystem = SystemInfo.operatingSystem;

    [MySQLField( NotNull = true, Length = "14" )]
    public string TimeStamp = DateHelper.GetTimeStamp();

    /// <summary>
    /// The constructor sets DeviceType to the Android constant; the other device-type constants are
    /// not chosen here.
    /// </summary>
    public UserInfo() { DeviceType = DEVICETYPE_ANDROID; }
}
