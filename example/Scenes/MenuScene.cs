using UnityEngine;

/// <summary>
/// "Menu2": the main menu panel and, hidden until the menu fades to them, the team and ball
/// selection, the shop and the country leaderboard.
/// </summary>
public static class MenuScene
{
    private const string Gui = "Assets/GUI/";

    public static void Build()
    {
        var menu = SceneObjects.Object("Menu").AddComponent<Menu>();

        menu.MenuPanel = MainScene.Panel("MenuPanel");
        var background = MainScene.Sprite(menu.MenuPanel, "BackGround", Gui + "elements/popup_background.png", 0.5f, 0.5f, 1, 1, 0);
        var ball = MainScene.Sprite(background, "Ball", Gui + "prepare/starter_ball.png", 0.5f, 0.62f, 0.3f, 0.2f, 2, true);
        var play = MainScene.Label(ball, "Text", 0, 0, 3);
        play.FixedPosition = true;
        play.Text = "Play";
        MainScene.Button(background, "GameCenter", 0.5f, 0.42f, "Game Center");
        MainScene.Button(background, "LeaderBoard", 0.5f, 0.33f, "Leaderboard");
        MainScene.Button(background, "MoreGames", 0.5f, 0.24f, "More games");
        ((CyriTiaGUISpriteSwitchable)MainScene.Sprite(background, "Sound", Gui + "ingame/sound_on.png", 0.35f, 0.12f, 0.12f, 0.08f, 2, true, Gui + "ingame/sound_off.png")).On = true;
        ((CyriTiaGUISpriteSwitchable)MainScene.Sprite(background, "Music", Gui + "ingame/music_on.png", 0.65f, 0.12f, 0.12f, 0.08f, 2, true, Gui + "ingame/music_off.png")).On = true;

        menu.Prepare = Prepare();
        menu.ShopPanel = ShopScene.Panel();
        menu.LeaderBoardPanel = LeaderBoardsScene.Panel("LeaderBoard", "YourScore", false);
        menu.LeaderBoardPanel.gameObject.AddComponent<SRLeaderBoardMenu>().ScoresPanel = menu.LeaderBoardPanel;

        menu.Prepare.gameObject.SetActive(false);
        menu.ShopPanel.gameObject.SetActive(false);
        menu.LeaderBoardPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Five home and five away flags 0.3 of the width apart, the middle one centred, and the balls in
    /// a row from the centre to the right, each with its lock and price.
    /// </summary>
    private static CyriTiaGUIPanel Prepare()
    {
        var panel = MainScene.Panel("Prepare");
        var prepare = panel.gameObject.AddComponent<Prepare>();

        prepare.Panel = panel;
        prepare.enabled = false;
        MainScene.Label(panel, "HomeTitle", 0.5f, 0.89f, 3);
        MainScene.Label(panel, "AwayTitle", 0.5f, 0.67f, 3);
        var home = Strip(panel, "HomeFlags", 0.8f);
        var away = Strip(panel, "AwayFlags", 0.58f);
        var balls = Strip(panel, "Balls", 0.36f);

        for (int i = 0; i < 5; i++)
        {
            prepare.HomeFlags.Add(MainScene.Sprite(home, "Flag" + i, Teams.At(i).Flag, 0.3f * i - 0.1f, 0.8f, 0.225f, 0.15f, 4));
            prepare.AwayFlags.Add(MainScene.Sprite(away, "Flag" + i, Teams.At(i).Flag, 0.3f * i - 0.1f, 0.58f, 0.225f, 0.15f, 4));
        }

        for (int i = 0; i < Balls.balls.Count; i++)
        {
            var ball = MainScene.Sprite(balls, "Ball" + i, Balls.At(i)._icon, 0.5f + 0.3f * i, 0.36f, 0.225f, 0.15f, 4, true);

            MainScene.Sprite(ball, "Lock", Gui + "prepare/lock.png", 0.5f + 0.3f * i, 0.36f, 0.09f, 0.06f, 6);
            MainScene.Label(ball, "Price", 0.5f + 0.3f * i, 0.29f, 7);
            prepare.SelectableBalls.Add(ball);
        }

        MainScene.Label(MainScene.Sprite(panel, "Coins", Gui + "prepare/coins.png", 0.9f, 0.95f, 0.09f, 0.06f, 4, true), "CoinsText", 0.75f, 0.95f, 5);
        MainScene.Label(panel, "PlayButton", 0.5f, 0.18f, 5).isButton = true;
        MainScene.Button(panel, "Menu", 0.15f, 0.95f);

        return panel;
    }

    /// <summary>
    /// A band across the screen that takes the drags of what it holds.
    /// </summary>
    private static CyriTiaGUIBase Strip(Component panel, string name, float y)
    {
        var strip = MainScene.Base(panel, name, 0.5f, y, 1, 0.15f);

        strip.isButton = true;

        return strip;
    }
}
