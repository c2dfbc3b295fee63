using UnityEngine;

/// <summary>
/// The legacy menu elements: a panel with the selected country's flag and three leaderboard rows,
/// numbered once a leaderboard loads, and the old screen elements (a ranking row, the latest result, the selected
/// team's flag) that fit their size to the screen.
/// </summary>
public static class LegacyMenuScene
{
    public static void Build()
    {
        // The flag shows the country picked in the country list; before any pick, the home team.
        var data = UserData.Instance;

        data.SelectedTeam = data.SelectedTeam ?? data.MyTeam;

        SceneObjects.MainCamera();

        var root = SceneObjects.Object("MenuElements");
        var menu = root.AddComponent<MenuElements>();
        string[] rows = { "", "1", "2" };

        menu.GUIPanel = SceneObjects.Object("GUIPanel").AddComponent<CyriTiaGUIPanel>();
        menu.CountryChangeFlag = Gui<CyriTiaGUISprite>(menu.GUIPanel, "CountryChangeFlag", 0.5f, 0.9f, 0.15f, 0.1f);
        ((CyriTiaGUISprite)menu.CountryChangeFlag).SpriteName = "Assets/GUI/flags/brazil.png";
        menu.LeaderBoard = Gui<CyriTiaGUIBase>(menu.GUIPanel, "LeaderBoard", 0.5f, 0.7f, 0.8f, 0.3f);

        // The rows and their titles are named as FillLeaderBoard looks them up.
        for (int i = 0; i < rows.Length; i++)
        {
            var title = Gui<CyriTiaGUILabel>(Gui<CyriTiaGUIBase>(menu.LeaderBoard, "LeaderBoardElement" + rows[i], 0.5f, 0.8f - i * 0.1f, 0.8f, 0.08f), "Title" + rows[i], 0.2f, 0.8f - i * 0.1f, 0, 0);

            title.Font = (Font)Resources.Load("Fonts/GUIFont");
            title.Text = string.Empty;
        }

        var row = SceneObjects.Object("LeaderBoardRow", root).AddComponent<LeaderBoardMenuElement>();
        var result = SceneObjects.Object("LatestResult", root).AddComponent<ResultMenuElement>();

        row.Title = Text(row, "Title", 0.1f);
        row.Flag = Texture(row, "Flag", 0.2f, 0.4f);
        row.Country = Text(row, "Country", 0.45f);
        row.Score = Text(row, "Score", 0.8f);
        result.HomeFlag = SceneObjects.Element<GUITexture>("HomeFlag", result.gameObject, 0.2f, 0.25f, 0.1f, 0.05f);
        result.HomeScore = SceneObjects.Element<GUIText>("HomeScore", result.gameObject, 0.4f, 0.25f, 1, 1);
        result.AwayScore = SceneObjects.Element<GUIText>("AwayScore", result.gameObject, 0.6f, 0.25f, 1, 1);
        result.AwayFlag = SceneObjects.Element<GUITexture>("AwayFlag", result.gameObject, 0.8f, 0.25f, 0.1f, 0.05f);
        menu.LeaderBoard1 = row;
        menu.LatestResult = result;
        menu.SelectedTeamFlag = Texture(menu, "SelectedTeamFlag", 0.5f, 0.1f);
    }

    private static T Gui<T>(Component parent, string name, float x, float y, float width, float height) where T : CyriTiaGUIBase
    {
        var element = SceneObjects.Object(name, parent.gameObject).AddComponent<T>();

        element.RatioDependent = false;
        element.MatrixPosition = new Vector2(x, y);
        element.MaxScale = new Vector2(width, height);

        return element;
    }

    private static ExtendedGUIText Text(Component parent, string name, float x)
    {
        var text = SceneObjects.Element<GUIText>(name, parent.gameObject, x, 0.4f, 1, 1).gameObject.AddComponent<ExtendedGUIText>();

        text.size = 0.1f;

        return text;
    }

    /// <summary>
    /// A picture that the element fits to the screen's aspect, at a sixth of its full size.
    /// </summary>
    private static ExtendedGUITexture Texture(Component parent, string name, float x, float y)
    {
        var texture = SceneObjects.Element<GUITexture>(name, parent.gameObject, x, y, 1, 1).gameObject.AddComponent<ExtendedGUITexture>();

        texture.scale = new Vector2(6, 6);

        return texture;
    }
}
