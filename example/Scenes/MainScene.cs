/*
 * Builds the match scene in code and offers GUI builders that other scene builders reuse. Build
 * first fills in a missing ball or opposing team in UserData. It then creates the playfield
 * objects, the intro crowd and cameras, the spawner's prefab lists and the HUD, and wires each
 * created object into the public fields of the script that uses it. Every object comes from Make.
 * GUI elements go through Element, which Base, Sprite and Label wrap, and Button puts a Label on a
 * Sprite.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The "main" scene, the match: pitch, ball, spawner with its prefabs, the intro with its players
/// and cameras, and the HUD's four panels, with the links their scripts look up.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Gui is the folder prefix; ButtonImage, Popup and Empty join it at compile time.
    /// </summary>
    private const string Gui = "Assets/GUI/", ButtonImage = Gui + "elements/button.png", Popup = Gui + "elements/popup_background.png";

    /// <summary>
    /// A clear image, for an element that only holds others.
    /// </summary>
    internal const string Empty = Gui + "elements/empty.png";

    public static void Build()
    {
        // A match started directly, not from the team and ball selection, plays the first ball
        // against a random team.
        var data = UserData.Instance;

        // A null ball takes the first key of Balls and a null enemy team a random key of Teams;
        // choices already made are kept.
        if (data.ActiveBall == null)
        {
            data.ActiveBall = Balls.KeyAt(0);
        }

        if (data.EnemyTeam == null)
        {
            data.EnemyTeam = Teams.RandomKey();
        }

        Make("Game").AddComponent<Game>();

        // The pitch sits at the origin, and its box collider is what BallMovement receives as
        // terrainCollider.
        var pitch = Make("Pitch", null, 0, 0, 0, typeof(MeshRenderer), typeof(PlaneMovement));
        var ground = pitch.AddComponent<BoxCollider>();
        ground.size = new Vector3(200, 0.1f, 6);
        // A height of 0.1 centred at y -0.05 spans -0.1 to 0, so the ground's top face lies
        // exactly at y 0.
        ground.center = new Vector3(0, -0.05f, 0);
        Make("Rampa", null, 0, 0, 4, typeof(MeshRenderer), typeof(RampaScrolling));
        Make("Boards", null, 0, 1, 5, typeof(MeshRenderer), typeof(OffsetScroller)).GetComponent<OffsetScroller>().speed = new Vector2(0.1f, 0);

        var stands = Make("Stands", null, 0, 0, 8, typeof(MoveWithCamera));
        Clips(stands, "idle", 1, "gool", 2);
        // The shadow rides at y 0.01, just above the ground's top face at 0.
        var shadow = Make("BallShadow", null, 0, 0.01f, 0, typeof(MeshRenderer));
        var ball = Make("Ball", null, 0, 0.25f, 0, typeof(MeshRenderer), typeof(Rigidbody));
        ball.tag = "Ball";
        // A radius of 0.25 with the ball at y 0.25 puts the sphere's bottom at 0, resting on the
        // ground.
        ball.AddComponent<SphereCollider>().radius = 0.25f;
        var nailEffect = Make("NailEffect", ball.transform);
        // The nail effect is a child of the ball and starts hidden; BallMovement gets it as
        // naileffect.
        nailEffect.SetActive(false);
        var movement = ball.AddComponent<BallMovement>();
        movement.thisObj = ball.transform;
        movement._shadow = shadow.transform;
        movement.terrainCollider = ground;
        movement.Stadion_animation = stands;
        movement.naileffect = nailEffect;

        var mate = Make("TeamMate", null, 0, 0, -2.8f).AddComponent<TeamMate>();
        // Mate is a child of TeamMate, so its local x of -4 and the parent's z of -2.8 give a
        // world position of (-4, 0, -2.8).
        mate.Mate = Make("Mate", mate.transform, -4, 0, 0, typeof(MeshRenderer));
        var sprint = Make("ShootBar", null, 0, 2, 0).AddComponent<Sprint>();
        sprint.Cipo = Make("Cipo", sprint.transform);
        sprint.Vonal = Make("Vonal", sprint.transform, 0, 0, 0, typeof(MeshRenderer));

        var control = Make("GameControl").AddComponent<GameControl>();
        control.ball = ball;
        control.stadion = Make("Stadium");
        control.anim = Make("Intro");
        Clips(control.anim, "Looping", 1, "Take 001", 2, "win", 2);
        control.anim.animation["Looping"].wrapMode = WrapMode.Loop;
        // Five rows of eight players sit under the intro object. Row r stands at x -2 - r and
        // player i at z 0.3i - 1, so Player27 is at (-4, 0, 1.1). Rows 0 to 4 become p1 to p5.
        var rows = Enumerable.Range(0, 5).Select(r => Enumerable.Range(0, 8).Select(i => Make("Player" + r + i, control.anim.transform, -2 - r, 0, i * 0.3f - 1, typeof(MeshRenderer))).ToArray()).ToArray();
        control.p1 = rows[0];
        control.p2 = rows[1];
        control.p3 = rows[2];
        control.p4 = rows[3];
        control.p5 = rows[4];
        control.camera1 = Make("IntroCamera", null, 6, 3, 0, typeof(Camera));
        control.camera2 = Make("GameCamera", null, 4, 1.6f, 0, typeof(Camera), typeof(MainCamera));
        control.SpeedTram1 = Make("SpeedTram1", null, 0, 0, -2, typeof(MeshRenderer)).renderer;
        control.SpeedTram2 = Make("SpeedTram2", null, 0, 0, 2, typeof(MeshRenderer)).renderer;

        var spawner = Make("Spawner").AddComponent<Spawner>();
        // Every asset in Resources/Prefabs/Players must be a GameObject carrying a
        // BaseFieldObject, because each one is cast and its component read.
        spawner.Enemy_list = Resources.LoadAll("Prefabs/Players").Select(p => ((GameObject)p).GetComponent<BaseFieldObject>()).ToArray();
        // Only prefabs without a fut clip get fut and sprint, so clips they already carry are
        // kept.
        foreach (var enemy in spawner.Enemy_list.Where(e => e.animation["fut"] == null))
        {
            Clips(enemy.gameObject, "fut", 1, "sprint", 0.6f);
        }
        spawner.coin = Prefab("Coin");
        spawner.Coin_list = Enumerable.Repeat(spawner.coin, 20).ToArray();
        spawner.goal = Prefab("Goal");
        spawner.redgoal = Prefab("RedGoal");
        spawner.nail = Prefab("Nail");
        spawner.water = Prefab("Water");
        // The goal and nail prefabs appear both here and in their own fields.
        spawner.Pick_list = new[] { spawner.goal, Prefab("DuplaScore"), Prefab("Cup"), spawner.nail, Prefab("GreenCard") };

        var hud = Make("GUIHUD").AddComponent<GUIHUD>();
        hud.HUDPanel = Panel("HUDPanel");
        var bar = Sprite(hud.HUDPanel, "BackGround", Gui + "ingame/pause.png", 0.5f, 0.95f, 0.1f, 0.067f, 10, true);
        Label(bar, "Home", 0.3f, 0.95f, 11);
        Sprite(bar, "HomeFlag", Gui + "flags/brazil.png", 0.4f, 0.95f, 0.06f, 0.04f, 10);
        Sprite(bar, "AwayFlag", Gui + "flags/brazil.png", 0.6f, 0.95f, 0.06f, 0.04f, 10);
        Label(bar, "Away", 0.7f, 0.95f, 11);
        Sprite(bar, "YellowPopup", Gui + "ingame/yellow_card.png", 0.5f, 0.6f, 0.3f, 0.2f, 12);
        Sprite(bar, "GreenPopup", Gui + "ingame/green_card.png", 0.5f, 0.6f, 0.3f, 0.2f, 12);
        Sprite(bar, "RedPopup", Gui + "ingame/red_card.png", 0.5f, 0.6f, 0.3f, 0.2f, 12);
        var lives = Base(bar, "Lives", 0.16f, 0.88f, 0.3f, 0.05f);
        // The four lives are spaced 0.07 apart from x 0.06, giving 0.06, 0.13, 0.20 and 0.27.
        // Passing the empty image makes each one a switchable sprite.
        for (int i = 1; i <= 4; i++)
        {
            Sprite(lives, "Life" + i, Gui + "elements/cutted/life_full.png", 0.06f + 0.07f * (i - 1), 0.88f, 0.06f, 0.04f, 10, true, Gui + "elements/cutted/life_empty.png");
        }
        var redBase = Sprite(bar, "RedBase", Gui + "ingame/red_base.png", 0.8f, 0.9f, 0.3f, 0.1f, 10);
        Label(redBase, "Score", 0.72f, 0.92f, 11);
        Label(redBase, "Points", 0.85f, 0.92f, 11);
        Sprite(redBase, "YellowCard", Gui + "ingame/yellow_card.png", 0.95f, 0.92f, 0.04f, 0.03f, 12);
        var sprintBar = Base(redBase, "Sprint", 0.805f, 0.86f, 0.25f, 0.02f);
        // The line is 0.03125 wide, an eighth of its Sprint base's 0.25.
        Sprite(sprintBar, "SprintLine", Gui + "ingame/sprint_line.png", 0.805f, 0.86f, 0.03125f, 0.02f, 12);
        Sprite(sprintBar, "Shoe", Gui + "ingame/shoe.png", 0.93f, 0.86f, 0.05f, 0.033f, 12);
        Sprite(hud.HUDPanel, "LeftSwipe", Gui + "ingame/touch.png", 0.25f, 0.4f, 0.5f, 0.6f, 2, true);
        Sprite(hud.HUDPanel, "RightSwipe", Gui + "ingame/touch.png", 0.75f, 0.4f, 0.5f, 0.6f, 2, true);
        Sprite(hud.HUDPanel, "Turbo", Gui + "ingame/turbo.png", 0.5f, 0.05f, 0.3f, 0.08f, 10, true);

        hud.PausePanel = Panel("PausePanel");
        var pause = Sprite(hud.PausePanel, "BackGround", Popup, 0.5f, 0.5f, 0.45f, 0.45f, 20);
        Label(pause, "Title", 0.5f, 0.68f, 21).Text = "Paused";
        Button(pause, "Resume", 0.5f, 0.59f);
        Button(pause, "Restart", 0.5f, 0.5f);
        Button(pause, "Menu", 0.5f, 0.41f);
        // The off images make Sound and Music switchable sprites.
        Sprite(pause, "Sound", Gui + "ingame/sound_on.png", 0.35f, 0.33f, 0.08f, 0.053f, 22, true, Gui + "ingame/sound_off.png");
        Sprite(pause, "Music", Gui + "ingame/music_on.png", 0.65f, 0.33f, 0.08f, 0.053f, 22, true, Gui + "ingame/music_off.png");

        hud.EndGamePanel = Panel("EndGamePanel");
        var fade = Base(Sprite(hud.EndGamePanel, "BackGround", Popup, 0.5f, 0.5f, 0.45f, 0.6f, 20), "Fade", 0.5f, 0.5f, 1, 1);
        var line = Label(fade, "Line", 0.5f, 0.75f, 21);
        line.Text = "Result";
        Label(line, "Score", 0.5f, 0.7f, 21);
        Sprite(line, "HomeFlag", Gui + "flags/brazil.png", 0.35f, 0.7f, 0.06f, 0.04f, 22);
        Sprite(line, "AwayFlag", Gui + "flags/brazil.png", 0.65f, 0.7f, 0.06f, 0.04f, 22);
        var line2 = Label(fade, "Line2", 0.35f, 0.6f, 21);
        line2.Text = "Points";
        Label(line2, "Score", 0.65f, 0.6f, 21);
        var line3 = Label(fade, "Line3", 0.35f, 0.53f, 21);
        line3.Text = "Coins";
        Label(line3, "Coins", 0.65f, 0.53f, 21);
        Button(fade, "Restart", 0.35f, 0.42f);
        Button(fade, "Menu", 0.65f, 0.42f);
        Button(fade, "Facebook", 0.35f, 0.34f);
        Button(fade, "Twitter", 0.65f, 0.34f);

        hud.TipPanel = Panel("TipPanel");
        // TipsText sits at 0, 0 with FixedPosition inside the notification sprite, and it is set
        // to multiple lines with a line width of 40.
        var text = Label(Sprite(hud.TipPanel, "Tips", Gui + "elements/notification_background.png", 0.5f, 0.05f, 0.125f, 0.05f, 14), "TipsText", 0, 0, 15);
        text.FixedPosition = true;
        text.LineWidth = 40;
        text.MultiLine = true;
    }

    /// <summary>
    /// Creates the object with the given components attached, then sets the parent before the local
    /// position; with no parent, the local position is the world position.
    /// </summary>
    internal static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, params System.Type[] components)
    {
        var go = new GameObject(name, components);

        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);

        return go;
    }

    /// <summary>
    /// Takes pairs of clip name and length, e.g. ("idle", 1, "gool", 2), so the list must have an
    /// even count. Lengths may be int or float, since Convert.ToSingle reads both. An Animation
    /// already on the object is reused before a new one is added.
    /// </summary>
    internal static void Clips(GameObject go, params object[] clips)
    {
        var animation = go.animation ?? go.AddComponent<Animation>();

        for (int i = 0; i < clips.Length; i += 2)
        {
            EngineHost.AddClip(animation, (string)clips[i], System.Convert.ToSingle(clips[i + 1]));
        }
    }

    /// <summary>
    /// Loads Resources/Prefabs/&lt;name&gt; as a BaseFieldObject; a missing asset gives null.
    /// </summary>
    private static BaseFieldObject Prefab(string name)
    {
        return (BaseFieldObject)Resources.Load("Prefabs/" + name, typeof(BaseFieldObject));
    }

    internal static CyriTiaGUIPanel Panel(string name)
    {
        return Make(name).AddComponent<CyriTiaGUIPanel>();
    }

    /// <summary>
    /// This is the base of every GUI builder here: a child of parent with RatioDependent off, plus
    /// the position and the depth. Size and looks are left to the callers.
    /// </summary>
    internal static T Element<T>(Component parent, string name, float x, float y, int depth) where T : CyriTiaGUIBase
    {
        var element = Make(name, parent.transform).AddComponent<T>();

        element.RatioDependent = false;
        element.MatrixPosition = new Vector2(x, y);
        element.Depth = depth;

        return element;
    }

    internal static CyriTiaGUIBase Base(Component parent, string name, float x, float y, float width, float height)
    {
        // Plain bases take CyriTiaGUIBase.DepthInitValue as their depth and only set a size.
        var element = Element<CyriTiaGUIBase>(parent, name, x, y, CyriTiaGUIBase.DepthInitValue);

        element.MaxScale = new Vector2(width, height);

        return element;
    }

    internal static CyriTiaGUISprite Sprite(Component parent, string name, string sprite, float x, float y, float width, float height, int depth, bool button = false, string off = null)
    {
        // A non-null off image picks CyriTiaGUISpriteSwitchable, which is what lets the cast below
        // succeed.
        var element = off == null ? Element<CyriTiaGUISprite>(parent, name, x, y, depth) : Element<CyriTiaGUISpriteSwitchable>(parent, name, x, y, depth);

        element.SpriteName = sprite;
        element.MaxScale = new Vector2(width, height);
        element.isButton = button;

        if (off != null)
        {
            ((CyriTiaGUISpriteSwitchable)element).OffSprite = off;
        }

        return element;
    }

    internal static CyriTiaGUILabel Label(Component parent, string name, float x, float y, int depth)
    {
        var label = Element<CyriTiaGUILabel>(parent, name, x, y, depth);

        // Every label loads Fonts/GUIFont, centres its text and starts blank until the caller sets
        // Text.
        label.Font = (Font)Resources.Load("Fonts/GUIFont");
        label.TA = TextAlignment.Center;
        label.Text = string.Empty;

        return label;
    }

    /// <summary>
    /// Builds a 0.12 by 0.06 button sprite at depth 22 with a fixed-position label child at depth
    /// 23 above it. The caption falls back to the name, so Button(pause, "Resume", ...) reads
    /// Resume, and the label is named Text unless another name is given.
    /// </summary>
    internal static CyriTiaGUISprite Button(Component parent, string name, float x, float y, string caption = null, string label = "Text")
    {
        var button = Sprite(parent, name, ButtonImage, x, y, 0.12f, 0.06f, 22, true);
        var text = Label(button, label, 0, 0, 23);

        text.FixedPosition = true;
        text.Text = caption ?? name;

        return button;
    }
}
