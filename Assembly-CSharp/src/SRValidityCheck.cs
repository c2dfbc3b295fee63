/*
 * Record keyed by an indexed UUID string.
 */
using UnityEngine;
using RalroRo.Tools.MySQL;

public class SRValidityCheck
{
	[MySQLField (Index = true, NotNull = true, Length = "100")]
	public string UUID;
}
