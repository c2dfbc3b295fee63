/*
 * Score sent for one user and one country; each instance gets a new UUID, which the MySQL mapping
 * ignores.
 */
using UnityEngine;
using System;
using RalroRo.Tools.MySQL;

public class SRScore
{
	[MySQLField (NotNull = true)]
	public int CountryID;
	[MySQLField (NotNull = true)]
	public int Score;
	[MySQLField (Ignore = true)]
	public string UUID = Guid.NewGuid ().ToString ();
	[MySQLField (Index = true, NotNull = true)]
	public int UserID;
}
