/*
 * Drives the CyriTiaGUI layer on the engine: most tests build panels, sprites and labels inside
 * EngineHost.Build, then feed taps, text or time and read back positions, scales and the quads the
 * sprite managers hold. Add, Place and Label create one object each and set its component up, and
 * Quads narrows every SpriteManager's sprites to the shown ones of one object, so counts and UVs
 * can be checked glyph by glyph. The last two tests parse atlas coordinate lines and a font file
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalroRo.Managers;
using UnityEngine;
using Xunit;

public class GuiTests : EngineTest
{
    /// <summary>
    /// Both images span a quarter of the atlas width and an eighth of its height, as the switch and
    /// bar test reads back: Ball from UV (0.5, 0.25), Wide from (0, 0).
    /// </summary>
    private const string Ball = "Assets/GUI/prepare/starter_ball.png";

    private const string Wide = "Assets/GUI/elements/button.png";

    /// <summary>
    /// Makes an object with the given name, hangs it under the parent's transform unless the parent
    /// is null, adds one T and passes it to set before returning it.
    /// </summary>
    private static T Add<T>(Component parent, string name, Action<T> set) where T : Component
    {
        var go = new GameObject(name);

        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }

        var component = go.AddComponent<T>();

        set(component);

        return component;
    }

    /// <summary>
    /// MatrixPosition and MaxScale are fractions of the panel's grid: on an 800 by 600 panel,
    /// (0.25, 0.75) and (0.5, 0.125) give position (200, 450) and scale (400, 75).
    /// </summary>
    private static T Place<T>(Component parent, string name, string spriteName, float x, float y, float width, float height) where T : CyriTiaGUISprite
    {
        return Add<T>(parent, name, s =>
        {
            s.SpriteName = spriteName;
            s.RatioDependent = false;
            s.isButton = true;
            s.MatrixPosition = new Vector2(x, y);
            s.MaxScale = new Vector2(width, height);
        });
    }

    private static CyriTiaGUILabel Label(Component parent, string name)
    {
        return Add<CyriTiaGUILabel>(parent, name, l =>
        {
            // Every label loads the same GUIFont resource; Glyph reads its UVs back at size 15.
            l.Font = (Font)Resources.Load("Fonts/GUIFont");
            l.RatioDependent = false;
            l.MatrixPosition = new Vector2(0.5f, 0.5f);
            l.Text = string.Empty;
        });
    }

    /// <summary>
    /// The shown quads of the object, in drawing order.
    /// </summary>
    private static List<Sprite> Quads(Component c)
    {
        // A sprite counts when its client is this object's GameObject and it is not hidden, so
        // hidden quads drop out of every count below.
        return UnityEngine.Object.FindObjectsOfType<SpriteManager>().SelectMany(m => m.sprites).Where(s => s.client == c.gameObject && !s.hidden).ToList();
    }

    [Fact]
    public void APanelTakesTheScreenAndPlacesItsChildrenOnItsGrid()
    {
        // The screen is set before Build, and the panel's grid then matches it: 800 columns, 600
        // rows.
        EngineHost.SetScreen(800, 600);
        CyriTiaGUIPanel panel = null;
        CyriTiaGUISprite inner = null;

        EngineHost.Build(() =>
        {
            panel = Add<CyriTiaGUIPanel>(null, "Panel", p => { });
            var outer = Place<CyriTiaGUISprite>(panel, "A", Ball, 0.25f, 0.75f, 0.5f, 0.125f);
            inner = Place<CyriTiaGUISprite>(outer, "B", Ball, 0.5f, 0.25f, 0.25f, 0.25f);
        });

        Assert.Equal(800, panel.Columns);
        Assert.Equal(600, panel.Rows);
        // The GUI camera's orthographic size is half the screen height: 600 / 2.
        Assert.Equal(300, UnityEngine.Object.FindObjectOfType<CyriTiaGUICamera>().camera.orthographicSize);
        // Indexing by a child's name reaches nested children, A and then B.
        Assert.Same(inner, panel["A"]["B"]);
        Assert.Equal(new Vector2(200, 450), (Vector2)panel["A"].transform.position);
        Assert.Equal(new Vector2(400, 75), (Vector2)panel["A"].transform.lossyScale);
        // B's fractions are taken on the panel's grid, not A's: 0.5 × 800 = 400 and 0.25 × 600 =
        // 150, and 0.25 of each side gives scale (200, 150).
        Assert.Equal(new Vector2(400, 150), (Vector2)inner.transform.position);
        Assert.Equal(new Vector2(200, 150), (Vector2)inner.transform.lossyScale);
    }

    [Fact]
    public void ATapReachesTheTopPanelOnlyAndPopsTheButtonOnce()
    {
        var hits = new List<string>();
        CyriTiaGUIPanel under = null, top = null;

        EngineHost.Build(() =>
        {
            under = Add<CyriTiaGUIPanel>(null, "Under", p => { });
            Place<CyriTiaGUISprite>(under, "Button", Ball, 0.5f, 0.5f, 0.2f, 0.2f);
            top = Add<CyriTiaGUIPanel>(null, "Top", p => { });
            Place<CyriTiaGUISprite>(top, "Button", Ball, 0.5f, 0.5f, 0.2f, 0.2f);
        });
        // One handler serves both panels and tags each hit with the panel's name, so the list
        // shows which panel got the tap.
        InputManager.InputHandler handler = (panel, position, e) => panel["Button"].HitTest(position, id => hits.Add(panel.name + "/" + id));
        // Top is added last and sits over Under; both buttons lie at the same point, and only
        // Top's handler may see the taps.
        InputManager.AddToTop(under, handler);
        InputManager.AddToTop(top, handler);
        var button = top["Button"];
        var size = button.transform.localScale.x;

        // Two frames into the press the button is already enlarged; this press and release make
        // the first hit, Tap the second.
        EngineHost.MouseDown(320, 480);
        EngineHost.Frames(2);
        Assert.True(button.transform.localScale.x > size);
        EngineHost.MouseUp(320, 480);
        EngineHost.Frames(15);
        Tap(button);

        Assert.Equal(new[] { "Top/Button", "Top/Button" }, hits);
        // After the last tap's frames the scale is back to exactly its starting value.
        Assert.Equal(size, button.transform.localScale.x);
    }

    [Fact]
    public void APressDraggedOutOrOnAHiddenButtonCallsNothing()
    {
        var hits = new List<string>();
        CyriTiaGUIPanel panel = null;

        EngineHost.Build(() =>
        {
            panel = Add<CyriTiaGUIPanel>(null, "Panel", p => { });
            Place<CyriTiaGUISprite>(panel, "Button", Ball, 0.5f, 0.5f, 0.2f, 0.2f);
        });
        // This overload also gets the event e; a press on the button released at (10, 10) must
        // give no hit.
        InputManager.AddToTop(panel, (p, position, e) => p["Button"].HitTest(position, e, hits.Add));
        var button = panel["Button"];

        EngineHost.MouseDown(320, 480);
        EngineHost.Frame();
        EngineHost.MouseMove(10, 10);
        EngineHost.Frame();
        EngineHost.MouseUp(10, 10);
        EngineHost.Frames(10);
        // A hidden button ignores a full tap; shown again, the same tap adds its name, Button,
        // once.
        button.SetVisible(false);
        Tap(button);
        Assert.Empty(hits);

        button.SetVisible(true);
        Tap(button);
        Assert.Equal(new[] { "Button" }, hits);
    }

    [Fact]
    public void ALabelShowsOneQuadAGlyphFromTheLanguageFileCutOrWrapped()
    {
        CyriTiaGUILabel label = null, keyed = null;

        EngineHost.Build(() =>
        {
            var panel = Add<CyriTiaGUIPanel>(null, "Panel", p => { });
            label = Label(panel, "Label");
            keyed = Label(panel, "Keyed");
        });

        // One quad per character; since only shown quads count, Hi after Hello reads as 2, not 5.
        label.SetText("Hello");
        Assert.Equal(5, Quads(label).Count);
        label.SetText("Hi");
        Assert.Equal(2, Quads(label).Count);
        // A drop shadow doubles the quads: the four characters of Hey! give 8.
        label.DropShadow = true;
        label.SetText("Hey!");
        Assert.Equal(8, Quads(label).Count);
        // Alpha set before the text carries over to the quads the new text makes.
        label.SetAlpha(0);
        label.SetText("Ho!");
        Assert.All(Quads(label), q => Assert.Equal(0, q.color.a));

        // The @key/ prefix looks tip_8 up in the language file; the text must differ from the key,
        // and each quad's lower-left U must match its glyph's U in order.
        keyed.SetText("@key/tip_8");
        var text = LanguageManager.Get("tip_8");
        Assert.NotEqual("tip_8", text);
        Assert.Equal(text.Select(c => Glyph(keyed.Font, c).uv.x), Quads(keyed).Select(s => s.lowerLeftUV.x));

        // With MultiLine off, the 11 characters of Hello World keep 10 quads.
        keyed.LineWidth = 10;
        keyed.SetText("Hello World");
        Assert.Equal(10, Quads(keyed).Count);
        var lineHeight = keyed.Position.height;
        // Wrapped, the 15 characters of Hello big World give 14 quads on two rows, and the label's
        // height becomes twice one line's, compared to three decimals.
        keyed.MultiLine = true;
        keyed.SetText("Hello big World");
        Assert.Equal(14, Quads(keyed).Count);
        Assert.Equal(2, Quads(keyed).Select(s => s.offset.y).Distinct().Count());
        Assert.Equal(2 * lineHeight, keyed.Position.height, 3);

        // A text as long as the width fits whole.
        keyed.MultiLine = false;
        keyed.LineWidth = 2;
        keyed.SetText("Hi");
        Assert.Equal(2, Quads(keyed).Count);
    }

    [Fact]
    public void ATallImageIsHitOverItsWholeHeightAndClearedManagersAreMadeAnew()
    {
        // The 64 by 128 item goes straight into the shared Elements table; both sprite kinds size
        // it 1 wide and 2 high, keeping its 1 : 2 shape.
        AtlasManager.Elements["tall"] = new AtlasItem { Name = "tall", rect = new Rect(0, 0, 64, 128) };
        var sprite = new GameObject("Sprite").AddComponent<CyriTiaGUISprite>();
        var background = new GameObject("BackGround").AddComponent<CyriTiaGUIBackGround>();
        sprite.SpriteName = background.SpriteName = "tall";

        Assert.Equal(new[] { 1f, 2f }, new[] { sprite.Position.width, sprite.Position.height });
        Assert.Equal(new[] { 1f, 2f }, new[] { background.Position.width, background.Position.height });

        // The first call makes a manager to clear; after ClearAll and a frame, Assert.True relies
        // on the returned object's bool conversion, so a destroyed manager would fail it.
        CyriTiaGUIManager.GetSpriteManager(0, AtlasManager.Elements[Ball]);
        CyriTiaGUIManager.Instance.ClearAll();
        EngineHost.Frame();
        Assert.True(CyriTiaGUIManager.GetSpriteManager(0, AtlasManager.Elements[Ball]));
    }

    private static CharacterInfo Glyph(Font font, char c)
    {
        CharacterInfo info;

        // Looks the character up at size 15 and returns whatever is written to info; the call's
        // bool result is not used.
        font.GetCharacterInfo(c, out info, 15);

        return info;
    }

    [Fact]
    public void ASwitchShowsTheOnOrOffImageAndABarFillsFromTheLeft()
    {
        CyriTiaGUISpriteSwitchable sound = null;
        CyriTiaGUISprite bar = null;

        EngineHost.Build(() =>
        {
            var panel = Add<CyriTiaGUIPanel>(null, "Panel", p => { });
            sound = Place<CyriTiaGUISpriteSwitchable>(panel, "Sound", Wide, 0.5f, 0.5f, 0.1f, 0.1f);
            sound.OffSprite = Ball;
            bar = Place<CyriTiaGUISprite>(panel, "Bar", Wide, 0.5f, 0.2f, 0.5f, 0.1f);
        });

        // Wide starts at UV (0, 0); Switch(true) shows the OffSprite, Ball, at (0.5, 0.25), size
        // (0.25, 0.125).
        Assert.Equal(new Vector2(0, 0), Quads(sound)[0].lowerLeftUV);
        sound.Switch(true);
        Assert.Equal(new Vector2(0.5f, 0.25f), Quads(sound)[0].lowerLeftUV);
        Assert.Equal(new Vector2(0.25f, 0.125f), Quads(sound)[0].uvDimensions);

        // The quad is taken before SetPercentage and read after it, so the fill must change that
        // quad in place.
        var quad = Quads(bar)[0];
        // A quarter fill from the left keeps the left edge at -1, gives width 0.5 and cuts the UV
        // width to 0.0625, a quarter of Wide's 0.25, keeping the height 0.125.
        bar.SetPercentage(0.25f, SpriteAlignment.LeftCenter);
        Assert.Equal(-1, quad.offset.x - quad.width / 2);
        Assert.Equal(0.5f, quad.width);
        Assert.Equal(new Vector2(0.0625f, 0.125f), quad.uvDimensions);
    }

    [Fact]
    public void APopUpAnswersTrueForOkAndFalseForCancelAndHides()
    {
        var answers = new List<bool>();

        // The title lands in Background/Title; tapping OK answers true and hides the background.
        PopUpWindow.Show(new PopUpWindow.Window("Extra life", "Buy it?", true, true, answers.Add));
        var window = GameObject.Find("PopUpWindow").GetComponent<CyriTiaGUIPanel>();
        Assert.Equal("Extra life", ((CyriTiaGUILabel)window["Background"]["Title"]).Text);
        Tap(window["Background"]["OK"]);
        Assert.False(window["Background"].Visible);

        // The same PopUpWindow panel is reused: with only cancelButton set, OK stays hidden,
        // Cancel answers false, and then the message is hidden.
        PopUpWindow.Show(new PopUpWindow.Window { cancelButton = true, Message = "Processing...", callback = answers.Add });
        Assert.False(window["Background"]["OK"].Visible);
        Tap(window["Background"]["Cancel"]);

        Assert.Equal(new[] { true, false }, answers);
        Assert.False(window["Background"]["Message"].Visible);
    }

    [Fact]
    public void ANotificationSlidesInWithItsTextAndBackAfterItsTime()
    {
        NotificationManager.Show("Saved", 1);
        var banner = NotificationManager.instance.panel["Background"];

        // Within its 1 s display the banner has come in near y 936 and shows the five quads of
        // Saved; the range allows for frame timing.
        EngineHost.Wait(0.8f);
        Assert.InRange(banner.transform.position.y, 934, 938);
        Assert.Equal(5, Quads(banner["Text"]).Count);

        // At 2.3 s in, the time is up and the banner has gone back out near y 1008.
        EngineHost.Wait(1.5f);
        Assert.InRange(banner.transform.position.y, 1006, 1010);
    }

    [Fact]
    public void AtlasLinesBecomeNamedItemsUpToTheFirstEmptyLine()
    {
        // Of the four coordinate lines the third is empty, so lost, after it, must not be read; a
        // line is name, x, y, width, height and two more fields.
        var coordinates = (TextAsset)Activator.CreateInstance(typeof(TextAsset), true);
        typeof(TextAsset).GetField("content", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(coordinates, "star,0,64,32,16,32,0\nA,32,64,16,16,16,65\n\nlost,0,0,1,1,1,0\n");
        var atlas = new Atlas("Test") { AtlasCoordinates = coordinates };

        Assert.Equal(new[] { "star", "A" }, atlas.Elements.Keys);
        Assert.Equal(new Rect(0, 64, 32, 16), atlas.Elements["star"].rect);
        Assert.False(atlas.Elements["star"].IsFont);
        // A, whose last field is 65, is a font item; star, with 0 there, is not.
        Assert.True(atlas.Elements["A"].IsFont);
        Assert.Same(atlas, atlas.Elements["A"].Atlas);

        // With the coordinates removed, Reset keeps the two items already read.
        atlas.AtlasCoordinates = null;
        atlas.Reset();
        Assert.Equal(2, atlas.Elements.Count);
    }

    [Fact]
    public void FontLinesGiveGlyphsAndTexturesPaddedToTheTallest()
    {
        var file = System.IO.Path.Combine(DataPath, "font.fnt");
        // B's line ends at xadvance, with no page field after it.
        System.IO.File.WriteAllLines(file, new[]
        {
            "info face=Test", "common lineHeight=4", "page id=0", "chars count=2",
            "char id=65 x=1 y=0 width=2 height=2 xoffset=0 yoffset=1 xadvance=3 page=0",
            "char id=66 x=0 y=0 width=1 height=3 xoffset=0 yoffset=1 xadvance=2"
        });
        var texture = new Texture2D(4, 4);
        texture.SetPixel(1, 3, Color.red);
        var font = new FontInfo(texture, file);

        Assert.Equal(2, font.Characters.Count);
        // A's values in Fields' order: id 65, x 1, y 0, 2 by 2, offsets 0 and 1, advance 3.
        Assert.Equal(new[] { 65, 1, 0, 2, 2, 0, 1, 3 }, Fields(font.Characters[0]));
        // B's xadvance, the last field on its line, reads as 0.
        Assert.Equal(0, font.Characters[1].xadvance);
        // 4 equals both lineHeight and B's height 3 plus its yoffset 1.
        Assert.Equal(4, font.maxHeight);

        // A's glyph is 2 wide, padded to the 4-high maximum; the font's top row y 0 is texture row
        // 3, so red pixel (1, 3) lands at glyph x 1 − 1 = 0, row 2, under one empty row for
        // yoffset 1, with row 0 as padding.
        var glyph = FontInfo.GetCorrectTexture(font, 0);
        Assert.Equal(new[] { 2, 4 }, new[] { glyph.width, glyph.height });
        Assert.Equal(Color.red, glyph.GetPixel(0, 2));
        Assert.Equal(0, glyph.GetPixel(0, 3).a);
        Assert.Equal(0, glyph.GetPixel(0, 0).a);
    }

    private static int[] Fields(FontCharacter c)
    {
        // The same order as the keys of a char line, so one array compares a whole parsed
        // character.
        return new[] { c.id, c.x, c.y, c.width, c.height, c.xoffset, c.yoffset, c.xadvance };
    }
}
