/*
 * User record: an auto-increment ID that is -1 until assigned, a required user name, optional
 * Facebook fields, and a creation time set by the database by default. UserId is a new GUID for
 * each instance.
 */
using UnityEngine;
using RalroRo.Tools.MySQL;
using System;

public class SRUser
{
	[MySQLField (PrimaryKey = true, NotNull = true, AutoIncrement = true)]
	public int ID = -1;
	[MySQLField (Length = "100", NotNull = true)]
	public string UserName = null;
	[MySQLField (Length = "100")]
	public string FBName = null;
	[MySQLField (Length = "100")]
	public string FBID = null;
	[MySQLField (DefaultValue = "CURRENT_TIMESTAMP", NotNull = true)]
	public DateTime CreateTime;
	[MySQLField (Length = "100")]
	public string UserId = Guid.NewGuid().ToString();
}
