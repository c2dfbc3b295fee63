/*
 * A row of the LeaderBoard table, marked for the MySQL tool: ID and Score.
 */
using RalroRo.Tools.MySQL;

[TableName("LeaderBoard")]
public class LeaderBoardTableEntry
{
    [MySQLField(PrimaryKey = true, NotNull = true)]
    public int ID;
    [MySQLField(NotNull = true)]
    public int Score;
}
