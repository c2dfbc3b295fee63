using System.Collections;
using UnityEngine;

/// <summary>
/// The player leaderboard (total and friends tabs) and, behind its Back, the country leaderboard,
/// whose Back goes to the menu; and the panel the leaderboard menus share.
/// </summary>
public static class LeaderBoardsScene
{
    public static void Build()
    {
        var player = Panel("PlayerLeaderBoard", "BestScore_Label", true).gameObject.AddComponent<LeaderBoardMenu>();
        var country = Panel("CountryLeaderBoard", "BestScore_Label", false).gameObject.AddComponent<LeaderBoardCountryMenu>();

        player.ScoresPanel = player.GetComponent<CyriTiaGUIPanel>();
        player.enabled = false;
        country.ScoresPanel = country.GetComponent<CyriTiaGUIPanel>();
        country.gameObject.SetActive(false);
        player.StartCoroutine(Open(player, country));
    }

    /// <summary>
    /// Once the panels are laid out, opens the player leaderboard.
    /// </summary>
    private static IEnumerator Open(LeaderBoardMenu player, LeaderBoardCountryMenu country)
    {
        yield return null;

        LeaderBoardMenu.Show(() =>
        {
            player.gameObject.SetActive(false);
            LeaderBoardCountryMenu.Show(() => Application.LoadLevel("Menu2"));
            country.gameObject.SetActive(true);
        });
        player.enabled = true;
    }

    /// <summary>
    /// The rows' container, Back, the title line, Invite and the total users; with tabs, the
    /// Globe and Friends tabs and the player's own row.
    /// </summary>
    internal static CyriTiaGUIPanel Panel(string name, string title, bool tabs)
    {
        var panel = MainScene.Panel(name);
        var background = MainScene.Sprite(panel, "Background", "Assets/GUI/elements/popup_background.png", 0.5f, 0.5f, 1, 1, 0);
        var front = MainScene.Base(background, "FrontLayer", 0.5f, 0.5f, 1, 1);
        var bottom = MainScene.Base(front, "BottomTop", 0.5f, 0.08f, 1, 0.1f);

        MainScene.Sprite(background, "Scores", MainScene.Empty, 0.5f, 0.745f, 0.15f, 0.1f, 1);
        MainScene.Button(MainScene.Base(front, "TitleTop", 0.5f, 0.95f, 1, 0.1f), "BackButton", 0.15f, 0.95f, "Back");
        MainScene.Label(MainScene.Base(front, "TitleBottom", 0.5f, 0.88f, 1, 0.05f), title, 0.5f, 0.88f, 21);
        MainScene.Label(MainScene.Base(front, "BottomBottom", 0.5f, 0.02f, 1, 0.04f), "TotalUsers", 0.5f, 0.02f, 21);
        MainScene.Button(bottom, "Invite", 0.8f, 0.08f, "Invite", "Invite_Label");

        if (tabs)
        {
            var me = MainScene.Base(background, "MyScore", 0.5f, 0.8f, 1, 0.05f);

            MainScene.Label(me, "Rank", 0.15f, 0.8f, 21);
            MainScene.Label(me, "Name", 0.5f, 0.8f, 21);
            MainScene.Button(bottom, "Globe", 0.2f, 0.08f, "Total");
            MainScene.Button(bottom, "Friends", 0.5f, 0.08f, "Connect", "Friends_Label");
        }

        return panel;
    }
}
