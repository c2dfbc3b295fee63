/*
 * Carries a Synced flag that the MySQL field mapping is told to ignore.
 */
using System;
using RalroRo.Tools.MySQL;

[Serializable]
public class SynchronizedObject
{
    [MySQLField( Ignore = true )]
    public bool Synced;
}
