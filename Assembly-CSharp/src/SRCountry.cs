/*
 * Country record with an ID and a name, mapped to a MySQL table.
 */
using UnityEngine;
using RalroRo.Tools.MySQL;

public class SRCountry
{
	[MySQLField (Index = true, NotNull = true)]
	public int ID = -1;
	[MySQLField (Length = "100", NotNull = true)]
	public string Name;
}
