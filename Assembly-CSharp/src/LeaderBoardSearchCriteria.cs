/*
 * Holds a filter string and result count for leaderboard searches; the two type constants are kept
 * out of JSON and MySQL mapping by their attributes.
 */
using UnityEngine;
using RalroRo.Tools.MySQL;
using LitJson;

public class LeaderBoardSearchCriteria
{
    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    [MySQLField(Ignore = true)]
    public const int TYPE_FACEBOOK = 1;
    [JsonIgnore(JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)]
    [MySQLField(Ignore = true)]
    public const int TYPE_USERID = 2;
    public string FilterString;
    public int ResultCount;
}
