/*
 * Draws a text label as one sprite per glyph, plus one shadow sprite per glyph when DropShadow is
 * on, through a font sprite manager obtained from CyriTiaGUIManager. Paint and SetText lead to
 * OnFontRebuild. It resolves "@key/" language keys, cuts or wraps the text, lays glyphs out line
 * by line, reuses or adds sprites, hides any leftovers, and stores the label's bounding rectangle.
 * That rectangle, Position, is what the hit tests check for button behaviour. The shared Sprites
 * list keeps glyphs and their shadows interleaved, and SetColor depends on that order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RalroRo.Extensions;
using UnityEngine;

public class CyriTiaGUILabel : CyriTiaGUIBase
{
    public string Text = "New CyriTiaGUI Label";
    public TextAlignment TA;
    public TopCenterBottom MultiLineAlignment;
    public Font Font;
    public Color ShadowColor = Color.black;
    public int LineWidth = 0;
    public int FontSize = 10;
    public bool MultiLine = false;
    
    public bool DropShadow = false;
    public Vector2 DropShadowOffset = Vector2.zero;
    /// <summary>
    /// The shadow offset is given in font-size units, so an offset of (0.1, -0.1) at a pixel font
    /// size of 20 moves the shadow by (2, -2).
    /// </summary>
    private Vector2 PixelPerfectDropShadowOffset
    {
        get
        {
            return DropShadowOffset * PixelPerfectFontSize;
        }
    }

    private int pixelPerfectFontSize;
    /// <summary>
    /// Computed on first read with integer division and then cached, so FontSize 10 with Panel.Rows
    /// 1280 gives 12800 / 640 = 20. A result of 0 is not cached and is recomputed on every read.
    /// </summary>
    private int PixelPerfectFontSize
    {
        get
        {
            if (pixelPerfectFontSize == 0)
            {
                pixelPerfectFontSize = FontSize * Panel.Rows / 640;
            }
            return pixelPerfectFontSize;
        }
    }

    [LanguageAttribute.LanguageKey]
    public string LanguageKey
    {
        get
        {
            // Text "@key/title" gives "title". Text without the marker gives null, which IsValid
            // accepts.
            return Text.Contains("@key/") ? Text.Substring(5) : null;
        }
    }

    public bool OutLine = false;

    #region private - non xml serilizable

    /// <summary>
    /// Per-line pen positions used while glyphs are placed. They are rebuilt on every
    /// OnFontRebuild.
    /// </summary>
    private Vector2[] offset;
    /// <summary>
    /// Width of the widest line and total height of all lines, in font pixels before the
    /// transform's scale is applied.
    /// </summary>
    private Vector2 MaxOffset;
    private Rect position;

    public Rect Position
    {
        get
        {
            return position;
        }
    }

    /// <summary>
    /// Fetched on first use for this label's Depth and Font, and cached after that.
    /// </summary>
    public virtual SpriteManager AssignedSpriteManager
    {
        get
        {
            if (assignedSpriteManager == null)
            {
                assignedSpriteManager = CyriTiaGUIManager.GetFontManager(Depth, Font);
            }
            return assignedSpriteManager;
        }
    }

    #endregion

    /// <summary>
    /// Builds the hit rectangle from the transform and the laid-out size. With MaxOffset (100, 20),
    /// scale 1 and centre (300, 200), centred text gives x 250, left-aligned gives 300 and
    /// right-aligned gives 200; y is 190 with width 100 and height 20.
    /// </summary>
    public Rect CalculatePosition()
    {
        Vector3 center = cachedTransform.position;

        Vector3 scale = cachedTransform.lossyScale;
        float x = center.x - MaxOffset.x * scale.x * (TA == TextAlignment.Left ? 0.0f : TA == TextAlignment.Right ? 1.0f : 0.5f);
        float y = center.y - MaxOffset.y * scale.y / 2.0f;
        float width = MaxOffset.x * scale.x;
        float height = MaxOffset.y * scale.y;

        return new Rect(x, y, width, height);
    }

    /// <summary>
    /// Shows the last stored Position in the editor, not one freshly computed.
    /// </summary>
    void OnDrawGizmos()
    {
        DrawRect(Position, Color.white, Vector3.zero);
    }

    public void DrawRect(Rect rect, Color color, Vector3 offset)
    {
        Vector2 topLeft = new Vector2(rect.xMin + offset.x, rect.yMin + offset.y);
        Vector2 bottomLeft = new Vector2(rect.xMin + offset.x, rect.yMax + offset.y);
        Vector2 topRight = new Vector2(rect.xMax + offset.x, rect.yMin + offset.y);
        Vector2 bottomRight = new Vector2(rect.xMax + offset.x, rect.yMax + offset.y);
        Gizmos.color = color;
        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(topLeft, bottomLeft);
        Gizmos.DrawLine(bottomLeft, bottomRight);
        Gizmos.DrawLine(topRight, bottomRight);
    }

    private void HideAll()
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            AssignedSpriteManager.HideSprite(Sprites[i]);
        }
    }

    #region Sprites deklaration

    /// <summary>
    /// Pool of glyph sprites kept across rebuilds. Entries are reused or hidden rather than
    /// removed.
    /// </summary>
    private List<Sprite> Sprites = new List<Sprite>();

    #endregion

    private string CutText(string txt, int width, bool multi)
    {
        // Width counts characters, not pixels. Text longer than width is cut, with three characters
        // kept back for "...", so width 10 cuts a 12-character text to 7 characters plus "...".
        // Multi-line text is wrapped instead of cut.
        if (width > 0 && txt.Length > width)
        {
            if (multi)
            {
                return txt.Wrap(width);
            }
            return txt.Substring(0, Math.Max(width - 3, 0)) + "...";
        }

        return txt;
    }

    public override void OnFontRebuild()
    {
        base.OnFontRebuild();

        // Hidden labels skip layout entirely. SetVisible repaints them when they are shown again.
        if (!visible)
        {
            return;
        }
        string txt = Text;
        // The text after the marker is looked up through LanguageManager, and the translated
        // string is what gets laid out.
        if (Text.Contains("@key/"))
        {
            txt = Text.Substring(5);
            txt = LanguageManager.Get(txt);
        }
        // ")" is requested along with the text because its glyph metrics give the vertical
        // baseline below, and "." for the "..." that cutting may add. Characters must be in the
        // font texture before GetCharacterInfo can return them.
        Font.RequestCharactersInTexture(txt + ").", PixelPerfectFontSize);
        // Cutting happens after the request, so the requested characters cover the full resolved
        // text.
        txt = CutText(txt, LineWidth, MultiLine);
        bool hasNewSprite = false;
        // Each inner list holds the glyphs of one line, and widths holds that line's summed
        // advance.
        List<List<CharacterInfo>> sentences = new List<List<CharacterInfo>>();
        char[] ch = txt.ToCharArray();

        List<float> widths = new List<float>();

        int sentenceIndex = 0;
        sentences.Add(new List<CharacterInfo>());
        widths.Add(0);

        // Start creating a multi line text
        for (int i = 0; i < ch.Length; i++)
        {
            // A newline starts a new line and produces no glyph.
            if (ch[i] == '\n')
            {
                sentences.Add(new List<CharacterInfo>());
                widths.Add(0);
                sentenceIndex++;
                continue;
            }
            CharacterInfo info;
            // Characters the font cannot supply are skipped and add no width.
            if (Font.GetCharacterInfo(ch[i], out info, PixelPerfectFontSize))
            {
                sentences[sentenceIndex].Add(info);
                widths[sentenceIndex] += info.width;
            }
        }

        CharacterInfo bracketInfo;
        Font.GetCharacterInfo(')', out bracketInfo, PixelPerfectFontSize);

        float y_offset = PixelPerfectFontSize / 2.0f - bracketInfo.vert.y;
        float vert_max = bracketInfo.vert.yMax;
        float vert_min = bracketInfo.vert.yMin;
        // The ')' glyph sets the baseline shift that centres glyphs within the font size. With
        // size 20, yMax 16 and yMin -2, the shift is round(16 + (20 - 16 - 2) * 0.5) = 17.
        y_offset = Mathf.Round(vert_max + (PixelPerfectFontSize - vert_max + vert_min) * 0.5f);

        offset = new Vector2[sentenceIndex + 1];
        for (int i = 0; i < sentenceIndex + 1; i++)
        {
            // The x start depends on alignment: 0 for left, minus the full width for right, minus
            // half the width for centre. The y start depends on MultiLineAlignment. With three
            // lines at size 20, Center places the lines at 20, 0 and -20, Top at 0, -20 and -40,
            // and Bottom at 40, 20 and 0.
            offset[i] = new Vector2(TA == TextAlignment.Left ? 0.0f : TA == TextAlignment.Right ? -widths[i] : -widths[i] / 2f,
                                    MultiLineAlignment == TopCenterBottom.Top ? i * -PixelPerfectFontSize :
                                    MultiLineAlignment == TopCenterBottom.Center ? (sentenceIndex / 2f - i) * PixelPerfectFontSize : (sentenceIndex - i) * PixelPerfectFontSize);
        }

        int spriteIndex = 0;

        for (int j = 0, j_end = sentences.Count; j < j_end; j++)
        {
            for (int i = 0, i_end = sentences[j].Count; i < i_end; i++)
            {
                CharacterInfo currentChar = sentences[j][i];

                // Half the advance is added before placing the glyph so its sprite offset is its
                // centre. The other half is added after it.
                offset[j] = offset[j].AddX(currentChar.width / 2f);

                float offsetFromOrigoX = offset[j].x + currentChar.vert.xMin / 2f;

                float PixelOffsetY = currentChar.vert.yMax - y_offset - currentChar.vert.height / 2f + PixelPerfectFontSize / 2.0f;

                float offsetFromOrigoY = offset[j].y + PixelOffsetY;

                // An existing sprite at this index is reconfigured; otherwise a new one is added
                // and the manager is later asked to re-sort.
                if (spriteIndex < Sprites.Count)
                {
                    Sprites[spriteIndex].flipped = currentChar.flipped;
                    Sprites[spriteIndex].offset = new Vector2(offsetFromOrigoX, offsetFromOrigoY);
                    Sprites[spriteIndex].SetSizeXY(currentChar.vert.width, -currentChar.vert.height);
                    Sprites[spriteIndex].lowerLeftUV = new Vector2(currentChar.uv.x, currentChar.uv.y);
                    Sprites[spriteIndex].uvDimensions = new Vector2(currentChar.uv.width, currentChar.uv.height);
                    Sprites[spriteIndex].SetColor(ColorTint);

                    if (Sprites[spriteIndex].hidden)
                    {
                        AssignedSpriteManager.ShowSprite(Sprites[spriteIndex]);
                    }
                }
                else
                {
                    var newSprite = AssignedSpriteManager.AddSprite(
                        cachedGameObject,
                        currentChar.vert.width,
                        -currentChar.vert.height,
                        currentChar.uv,
                        new Vector2(offsetFromOrigoX, offsetFromOrigoY),
                        false,
                        currentChar.flipped
                        );

                    Sprites.Add(newSprite);
                    hasNewSprite = true;

                    // Glyphs draw on Depth and their shadows on Depth - 1, one layer below.
                    newSprite.drawLayer = Depth;
                    Sprites[spriteIndex].SetColor(ColorTint);

                }

                // A shadow sprite takes the index right after its glyph. This keeps glyphs at even
                // indices and shadows at odd ones.
                if (DropShadow)
                {
                    spriteIndex++;
                    if (spriteIndex < Sprites.Count)
                    {
                        Sprites[spriteIndex].flipped = currentChar.flipped;
                        Sprites[spriteIndex].offset = new Vector2(offsetFromOrigoX, offsetFromOrigoY) + PixelPerfectDropShadowOffset;
                        Sprites[spriteIndex].SetSizeXY(currentChar.vert.width, -currentChar.vert.height);
                        Sprites[spriteIndex].lowerLeftUV = new Vector2(currentChar.uv.x, currentChar.uv.y);
                        Sprites[spriteIndex].uvDimensions = new Vector2(currentChar.uv.width, currentChar.uv.height);
                        // The shadow keeps its own colour but follows the label's alpha, so fading
                        // the label also fades the shadow.
                        Sprites[spriteIndex].SetColor(ShadowColor.SetAlpha(ColorTint.a));

                        if (Sprites[spriteIndex].hidden)
                        {
                            AssignedSpriteManager.ShowSprite(Sprites[spriteIndex]);
                        }
                    }
                    else
                    {
                        var newSprite = AssignedSpriteManager.AddSprite(
                                    cachedGameObject,
                                    currentChar.vert.width,
                                    -currentChar.vert.height,
                                    currentChar.uv,
                                    new Vector2(offsetFromOrigoX, offsetFromOrigoY) + PixelPerfectDropShadowOffset,
                                    false,
                                    currentChar.flipped
                                    );
                        Sprites.Add(newSprite);
                        hasNewSprite = true;

                        newSprite.drawLayer = Depth - 1;
                        Sprites[spriteIndex].SetColor(ShadowColor.SetAlpha(ColorTint.a));
                    }
                }

                offset[j] += new Vector2(currentChar.width / 2f, 0.0f);
                spriteIndex++;
            }
            offset[j] += new Vector2(0.0f, PixelPerfectFontSize);
        }

        // Calcuate new position
        MaxOffset = new Vector2();
        // Lines with widths 80 and 120 at size 20 give a MaxOffset of (120, 40).
        for (int i = 0; i < widths.Count; i++)
        {
            if (widths[i] > MaxOffset.x)
            {
                MaxOffset.x = widths[i];
            }
            // Height adds up one font size per line.
            MaxOffset.y += PixelPerfectFontSize;
        }

        // Sprites left over from a longer earlier text are hidden rather than removed, so a later
        // longer text can reuse them.
        if (spriteIndex < Sprites.Count)
        {
            for (int i = spriteIndex; i < Sprites.Count; i++)
            {
                AssignedSpriteManager.HideSprite(Sprites[i]);
            }
        }

		position = CalculatePosition();
		// Drawing order is only re-sorted when sprites were added during this rebuild.
		if (hasNewSprite) {
			AssignedSpriteManager.SortDrawingOrder ();
		}
    }

    public override void Paint(bool affectChildrens)
    {
        base.Paint(affectChildrens);

        // Empty or null text hides every glyph without running the layout.
        if (String.IsNullOrEmpty(Text))
        {
            HideAll();
        }
        else
        {
            OnFontRebuild();
        }
    }

    public override void SetWorldScale()
    {
        // The resulting scale is 1.5 times the smaller of the aspect ratio and its inverse, so
        // ratios of 0.5 and 2 both give 0.75. The parent's lossy scale is divided out, with its z
        // set to 1.
        float aratio = 1f / Panel.AspectRatio;
        if (aratio > 1f)
        {
            cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f).Div(cachedTransform.parent.lossyScale.SetZ(1)) / aratio;
        }
        else
        {
            cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f).Div(cachedTransform.parent.lossyScale.SetZ(1)) * aratio;
        }
        // The computed scale is stored as OriginalSize.
        OriginalSize = cachedTransform.localScale;
    }

    public override void SetText(String text)
    {
        // Setting the same text does nothing. Text set while the label is hidden is only laid out
        // once it is shown.
        if (Text == text)
        {
            return;
        }

        Text = text;
        if (visible)
        {
            Paint(false);
        }
    }

    public override void SetVisible(bool enable, bool affectChildrens = false)
    {
        base.SetVisible(enable, affectChildrens);

        // Becoming visible repaints the label. Hiding it only hides the sprites, and the bounds
        // are updated in both cases.
        if (enable == visible)
        {
            return;
        }
        visible = enable;
        if (visible)
        {
            Paint(false);
        }
        else
        {
            for (int i = 0; i < Sprites.Count; i++)
            {
                AssignedSpriteManager.HideSprite(Sprites[i]);
            }
        }
        AssignedSpriteManager.UpdateBounds();
    }

    public override void SetAlpha(float alpha, bool affectChildrens = false)
    {
        base.SetAlpha(alpha, affectChildrens);
        // Only the alpha changes. The label's tint colour is kept.
        SetColor(ColorTint.SetAlpha(alpha));
    }

    public override void SetColor(Color c)
    {
        ColorTint = c;
        if (DropShadow)
        {
            // With a shadow, Sprites holds [glyph0, shadow0, glyph1, shadow1, ...]. Even entries
            // take c, and odd entries take ShadowColor with c's alpha.
            for (int i = 0; i < Sprites.Count; i += 2)
            {
                Sprites[i].SetColor(c);
            }
            for (int i = 1; i < Sprites.Count; i += 2)
            {
                Sprites[i].SetColor(ShadowColor.SetAlpha(c.a));
            }
        }
        else
        {
            for (int i = 0; i < Sprites.Count; i++)
            {
                Sprites[i].SetColor(c);
            }
        }
    }

    public override void Move(Vector3 newPosition)
    {
        // Sprites are re-transformed to follow the new position, but Position is only refreshed by
        // RecalculatePosition or a rebuild.
        cachedTransform.position = newPosition;

        foreach (Sprite sprite in Sprites)
        {
            sprite.Transform();
        }
        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    public override void Translate(Vector3 translation)
    {
        cachedTransform.position += translation;

        foreach (Sprite sprite in Sprites)
        {
            sprite.Transform();
        }
        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    /// <summary>
    /// Re-applies the current transform to the sprites and child elements without moving the label.
    /// </summary>
    public override void Move()
    {
        foreach (Sprite sprite in Sprites)
        {
            sprite.Transform();
        }
        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    public override void CalculateDepth()
    {
        // Label depth is always odd. With hierarchy depth 3 and base 100 it is 107, and the
        // shadows sit at 106.
        Depth = gameObject.Depth() * 2 + 1 + Panel.BaseDepth;
    }

    public override void Transform(bool affectChildren = true)
    {
        base.Transform(affectChildren);
        Sprites.ForEach(s => s.Transform());
    }

    public override void RecalculatePosition()
    {
        position = CalculatePosition();
    }

    public bool IsValid(out string error)
    {
        error = null;
        string languageKey = LanguageKey;
        
        // Labels without a language key are valid. Keyed labels are valid only if LanguageManager
        // knows the key.
        if (string.IsNullOrEmpty(languageKey)) return true;
        
        if (LanguageManager.ContainsKey(languageKey)) return true;

        error = name + " has invalid language key: " + languageKey;
        return false;
    }

    public override bool HitTest(Vector2 mousePos, OnButtonHit callback = null)
    {
        // Hidden labels and non-button labels never hit. Hits are also refused while InputManager
        // reports a pressed button.
        if (!visible || !isButton || InputManager.IsButtonPressed)
        {
            return false;
        }
        if (Position.Contains(mousePos))
        {
            if (callback != null)
            {
                Pop(callback, true);
            }
            return true;
        }
        return false;
    }

    public override bool HitTest(Vector2 mousePos, EventType mouseevent, OnButtonHit callback = null)
    {
        if (!visible || !isButton)
        {
            return false;
        }

        // A press inside only marks the button as down and reports no hit. Only a release inside
        // returns true and passes the callback to OnButtonUp.
        if (mouseevent == EventType.MouseDown)
        {
            if (Position.Contains(mousePos))
            {
                OnButtonDown();
                return false;
            }
        }

        if (mouseevent == EventType.MouseUp)
        {
            if (Position.Contains(mousePos))
            {
                OnButtonUp(callback);
                return true;
            }
        }

        // Dragging keeps the button down while the pointer stays inside and releases it, without a
        // callback, once the pointer leaves.
        if (mouseevent == EventType.MouseDrag)
        {
            if (Position.Contains(mousePos))
            {
                OnButtonDown();
            }
            else
            {
                OnButtonUp();
            }
            return false;
        }
        
        return false;
    }
}
