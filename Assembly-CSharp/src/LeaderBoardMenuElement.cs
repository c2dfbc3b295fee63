using RalroRo;
using UnityEngine;

public class LeaderBoardMenuElement : MonoBehaviour
{
    public ExtendedGUIText Country;
    public ExtendedGUITexture Flag;
    public ExtendedGUIText Score;
    public ExtendedGUIText Title;

    /// <summary>
    /// rank is the 1-based rank shown as "N.". Awake is re-run so the elements pick up the new
    /// text.
    /// </summary>
    public void SetElement(int rank, Teams.Team team, string score)
    {
        Title.guiText.text = rank + ".";
        Country.guiText.text = team.Name;
        Score.guiText.text = score;
        Title.Awake();
        Flag.Awake();
        Country.Awake();
        Score.Awake();
    }
}
