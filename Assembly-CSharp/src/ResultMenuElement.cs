/*
 * Shows a match result: SetElement writes the given home and away scores into their texts.
 */
using RalroRo;
using UnityEngine;

public class ResultMenuElement : MonoBehaviour
{
    public GUITexture AwayFlag;
    public GUIText AwayScore;

    public GUITexture HomeFlag;
    public GUIText HomeScore;

    public void SetElement(Teams.Team home, Teams.Team away, string homeScore, string awayScore)
    {
        HomeScore.text = homeScore;
        AwayScore.text = awayScore;
    }
}
