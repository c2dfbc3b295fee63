using System.Collections.Generic;

/// <summary>
/// A ranking as the server sends it: the rows, the player's name and rank, and how many players
/// there are; IsLoaded once a reply has filled it.
/// </summary>
public class LeaderBoard
{
    public List<LeaderBoardEntry> Table = new List<LeaderBoardEntry>();
    public string MyName;
    public string MyRank;
    public int TotalCount;
    public bool IsLoaded;
}
