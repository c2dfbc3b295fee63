/*
 * Holds one integer score and prints it as its string form.
 */
using RalroRo.Extensions;
using RalroRo.Helpers;

public class ScoreInfo
{
    public int Score;

    public ScoreInfo() {}
    public override string ToString() { return Score.ToString(); }
}
