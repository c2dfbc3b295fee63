using UnityEngine;

/// <summary>
/// The old team and ball menu: home and away flag rows and the ball carousel (each ball with its
/// lock marker), each with a swipe strip, left and right arrows and its names, Back and Start.
/// </summary>
public static class PrepareMenuScene
{
    public static void Build()
    {
        // The menu opens on the stored choice; a first run has none yet, so it starts as a match
        // started directly does: the first ball against a random team.
        var data = UserData.Instance;

        data.ActiveBall = data.ActiveBall ?? Balls.KeyAt(0);
        data.EnemyTeam = data.EnemyTeam ?? Teams.RandomKey();

        SceneObjects.MainCamera();

        var root = SceneObjects.Object("PrepareMenu");
        root.AddComponent<AudioSource>();
        var menu = root.AddComponent<PrepareMenu>();

        menu.Loadlevel = SceneObjects.Object("Loading", root);
        menu.button_snd = menu.snd_ball = menu.swipe_left_snd = menu.swipe_right_snd = new AudioClip();
        menu.MYSwipe = Texture(root, "HomeStrip", 0.5f, 0.67f, 1, 0.1f);
        menu.MYRotateLeft = Texture(root, "HomeLeft", 0.05f, 0.67f, 0.08f, 0.05f);
        menu.MYRotateRight = Texture(root, "HomeRight", 0.95f, 0.67f, 0.08f, 0.05f);
        menu.prev_myteam = Text(root, "HomePrevious", 0.2f, 0.75f);
        menu.MyTeam = Text(root, "HomeTeam", 0.5f, 0.75f);
        menu.next_myteam = Text(root, "HomeNext", 0.8f, 0.75f);
        menu.ENEMYSwipe = Texture(root, "AwayStrip", 0.5f, 0.5f, 1, 0.1f);
        menu.ENEMYRotateLeft = Texture(root, "AwayLeft", 0.05f, 0.5f, 0.08f, 0.05f);
        menu.ENEMYRotateRight = Texture(root, "AwayRight", 0.95f, 0.5f, 0.08f, 0.05f);
        menu.prev_enemyteam = Text(root, "AwayPrevious", 0.2f, 0.58f);
        menu.EnemyTeam = Text(root, "AwayTeam", 0.5f, 0.58f);
        menu.next_enemyteam = Text(root, "AwayNext", 0.8f, 0.58f);
        menu.BALLSwipe = Texture(root, "BallStrip", 0.5f, 0.28f, 1, 0.15f);
        menu.BALLRotateLeft = Texture(root, "BallLeft", 0.05f, 0.28f, 0.08f, 0.05f);
        menu.BALLRotateRight = Texture(root, "BallRight", 0.95f, 0.28f, 0.08f, 0.05f);
        menu.Ballname = Text(root, "BallName", 0.5f, 0.18f);
        menu.balldescription = Text(root, "BallDescription", 0.5f, 0.14f);
        menu.Back = Texture(root, "Back", 0.25f, 0.05f, 0.3f, 0.06f);
        menu.Start_btn = Texture(root, "Start", 0.75f, 0.05f, 0.3f, 0.06f);

        // Start places the balls and flags; the fields are numbered, so they are set by name.
        for (int i = 1; i <= 10; i++)
        {
            typeof(PrepareMenu).GetField("flag" + i).SetValue(menu, Texture(root, "Flag" + i, 0, 0, 1, 1));

            if (i <= 8)
            {
                var ball = Texture(root, "Ball" + i, 0, 0, 1, 1);

                Texture(ball.gameObject, "Lock", 0, 0, 0.5f, 0.5f);
                typeof(PrepareMenu).GetField("ball" + i).SetValue(menu, ball);
            }
        }
    }

    private static GUITexture Texture(GameObject parent, string name, float x, float y, float width, float height)
    {
        return SceneObjects.Element<GUITexture>(name, parent, x, y, width, height);
    }

    private static GUIText Text(GameObject parent, string name, float x, float y)
    {
        return SceneObjects.Element<GUIText>(name, parent, x, y, 0.3f, 0.04f);
    }
}
