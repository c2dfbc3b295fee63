/*
 * Draws one atlas image as a single sprite and uses it as a panel element that can act as a
 * button. The atlas entry is looked up lazily by SpriteName, and the sprite manager is then chosen
 * by Depth and that entry. Paint creates or updates the sprite, sizing it so the shorter side is 1
 * unit, then sets its world position, tint and draw layer. Position rebuilds the hit rect from the
 * transform and image ratio on every read, and both HitTest overloads depend on it. The sprite
 * field is null until the first Paint, so Move, Translate, Move() and SetPercentage must come
 * after it; SetTexture paints first when needed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RalroRo.Extensions;
using RalroRo.Managers;
using UnityEngine;

public class CyriTiaGUISprite : CyriTiaGUIBase
{
    /// <summary>
    /// The one sprite drawn for this element. It stays null until Paint or the constructor supplies
    /// it.
    /// </summary>
    private Sprite Sprite = null;

    public bool Collection = false;
    public string SpriteName;
    public List<string> SpriteNames = new List<string>();
    public System.Type selectedListEnum;

    [HideInInspector]
    public int SelectedEnumIndex = 0;

    /// <summary>
    /// Kept out of serialization. It is filled either lazily by AtlasItem from SpriteName or
    /// directly by SetTexture, and the first non-null value is cached.
    /// </summary>
    [NonSerialized]
    protected AtlasItem atlasItem;

    /// <summary>
    /// The manager is chosen by depth and by atlas, so changing either after first use keeps the
    /// old manager.
    /// </summary>
    public override SpriteManager AssignedSpriteManager
    {
        get
        {
            if (assignedSpriteManager == null)
            {
                assignedSpriteManager = CyriTiaGUIManager.GetSpriteManager(Depth, AtlasItem);
            }
            return assignedSpriteManager;
        }
    }

    public AtlasItem AtlasItem
    {
        get
        {
            if (atlasItem == null)
            {
                // A missing name is only logged, so atlasItem stays null and the next use of rect
                // throws.
                if (!AtlasManager.Elements.TryGetValue(SpriteName, out atlasItem))
                {
                    Debug.Log("Missing: " + SpriteName);
                }
            }


            return atlasItem;
        }
    }

    public CyriTiaGUISprite()
    {
    }

    /// <summary>
    /// Takes a sprite the caller already has, so the first Paint updates that sprite and rebinds
    /// its client instead of adding a new one.
    /// </summary>
    public CyriTiaGUISprite(Sprite sprite, string sName)
    {
        Sprite = sprite;
        SpriteName = sName;
    }

    #region private - non xml serilizable

    private Vector2 llUV;
    private Vector2 UV;
    private Rect position;

    public Rect Position
    {
        get
        {
            // Each read recomputes from the transform, so hit tests always use the current
            // position.
            CalculatePosition();
            return position;
        }
    }

    /// <summary>
    /// Refreshes cachedTransform from transform first, so the rect reflects this object's current
    /// transform. A tall 100x200 image at scale 1 gives width 1 and height 2. Either rect is
    /// centred on the transform position.
    /// </summary>
    public void CalculatePosition()
    {
        cachedTransform = transform;


        float imageRatio = AtlasItem.rect.width / AtlasItem.rect.height;


        // The longer side gets the ratio, so the rect follows the image's proportions. Example: a
        // 200x100 image at scale 1 gives 2 wide and 1 high.
        float width = imageRatio > 1.0f ? imageRatio * cachedTransform.lossyScale.x : cachedTransform.lossyScale.x;
        float height = imageRatio > 1.0f ? cachedTransform.lossyScale.y : cachedTransform.lossyScale.y / imageRatio;

        position = new Rect(
            cachedTransform.position.x - width / 2.0f,
            cachedTransform.position.y - height / 2.0f,
            width,
            height);
    }

    /// <summary>
    /// Draws the current hit rect in the editor. No colour is set here, so the last Gizmos.color is
    /// used.
    /// </summary>
    void OnDrawGizmos()
    {
        CalculatePosition();
        Rect rect = position;

        Vector2 bottomLeft = new Vector2(rect.xMin, rect.yMin);
        Vector2 topLeft = new Vector2(rect.xMin, rect.yMax);
        Vector2 bottomRight = new Vector2(rect.xMax, rect.yMin);
        Vector2 topRight = new Vector2(rect.xMax, rect.yMax);



        Gizmos.DrawLine(bottomLeft, bottomRight);
        Gizmos.DrawLine(bottomLeft, topLeft);
        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(bottomRight, topRight);
    }

    #endregion

    /// <summary>
    /// Returns true only for a point inside Position while visible, marked as a button and with no
    /// button held. The callback goes to Pop only in that case.
    /// </summary>
    public override bool HitTest(Vector2 mousePos, OnButtonHit callback = null)
    {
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

    /// <summary>
    /// Only a mouse-up inside the rect returns true. Mouse-down arms the button, a drag in or out
    /// arms or releases it, and a mouse-up outside changes nothing.
    /// </summary>
    public override bool HitTest(Vector2 mousePos, EventType mouseevent, OnButtonHit callback = null)
    {
        if (!visible || !isButton)
        {
            return false;
        }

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

    #region Overrides

    /// <summary>
    /// Sets the world position, rebuilds the sprite's vertices from the transform, then lets each
    /// child element reposition itself. Paint must have created the sprite first.
    /// </summary>
    public override void Move(Vector3 newPosition)
    {
        cachedTransform.position = newPosition;

        Sprite.Transform();

        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    public override void Translate(Vector3 translation)
    {
        cachedTransform.position += translation;

        Sprite.Transform();

        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    /// <summary>
    /// Refreshes the sprite and children without changing this transform, for use after a parent
    /// has moved.
    /// </summary>
    public override void Move()
    {
        Sprite.Transform();

        foreach (var element in Elements)
        {
            element.Value.Move();
        }
    }

    /// <summary>
    /// Before Paint there is no sprite to update, so only the name is logged.
    /// </summary>
    public override void Transform(bool affectChildren)
    {
        base.Transform(affectChildren);

        if (Sprite != null && Sprite.clientTransform != null)
        {
            Sprite.Transform();
        }
        else
        {
            Debug.Log(SpriteName);
        }
    }

    public override void SetTexture(string spriteName)
    {
        // A missing name leaves atlasItem null. TryGetValue sets its out value to default on
        // failure.
        AtlasManager.Elements.TryGetValue(spriteName, out atlasItem);

        // The first switch needs a sprite to exist, so it paints first.
        if (Sprite == null)
        {
            Paint(false);
        }

        // When the sprite already exists, only its UVs change and its size stays as the last Paint
        // set it. The manager also stays the one cached for the first atlas entry.
        Vector2 uv = new Vector2(AtlasItem.rect.x, AtlasItem.rect.y);
        Vector2 size = new Vector2(AtlasItem.rect.width, AtlasItem.rect.height);

        Sprite.lowerLeftUV = AssignedSpriteManager.PixelCoordToUVCoord(uv);
        Sprite.uvDimensions = AssignedSpriteManager.PixelCoordToUVCoord(size);
    }

    /// <summary>
    /// Sprites take the even layer 2n. For example, level 3 with BaseDepth 100 gives 106, and a
    /// label on that level gets 107.
    /// </summary>
    public override void CalculateDepth()
    {
        Depth = gameObject.Depth() * 2 + Panel.BaseDepth;
    }

    public override void Paint(bool affectChildrens)
    {
        base.Paint(affectChildrens);

        // Wide images get height 1 and width set by the ratio. Tall or square ones get width 1 and
        // height set by the ratio.
        if (AtlasItem.rect.height / AtlasItem.rect.width < 1.0f)
        {
            if (Sprite == null)
            {
                // A 200x100 entry gives a quad 2 wide and 1 high. The transform scale then brings
                // it to screen size.
                Sprite = AssignedSpriteManager.AddSprite(gameObject, AtlasItem.rect.width / AtlasItem.rect.height, 1.0f, AtlasItem.rect, false);
            }
            else
            {
                // Rebinding the client makes a sprite passed to the constructor follow this
                // object's transform.
                Sprite.client = cachedGameObject;
                Sprite.SetSizeXY(AtlasItem.rect.width / AtlasItem.rect.height, 1.0f);
                Vector2 uv = new Vector2(AtlasItem.rect.x, AtlasItem.rect.y);
                Vector2 size = new Vector2(AtlasItem.rect.width, AtlasItem.rect.height);

                Sprite.lowerLeftUV = AssignedSpriteManager.PixelCoordToUVCoord(uv);
                Sprite.uvDimensions = AssignedSpriteManager.PixelCoordToUVCoord(size);
            }
        }
        else
        {
            if (Sprite == null)
            {
                Sprite = AssignedSpriteManager.AddSprite(gameObject, 1.0f, AtlasItem.rect.height / AtlasItem.rect.width, AtlasItem.rect, false);
            }
            else
            {
                Sprite.client = cachedGameObject;
                Sprite.SetSizeXY(1.0f, AtlasItem.rect.height / AtlasItem.rect.width);
                Vector2 uv = new Vector2(AtlasItem.rect.x, AtlasItem.rect.y);
                Vector2 size = new Vector2(AtlasItem.rect.width, AtlasItem.rect.height);

                Sprite.lowerLeftUV = AssignedSpriteManager.PixelCoordToUVCoord(uv);
                Sprite.uvDimensions = AssignedSpriteManager.PixelCoordToUVCoord(size);
            }
        }

        // Position is set after the size. Tint and draw layer come last, so a reused sprite also
        // picks up the current ColorTint and Depth.
        SetWorldPosition();

        Sprite.SetColor(ColorTint);
        Sprite.drawLayer = Depth;
    }

    public override void SetWorldPosition()
    {
        cachedTransform = transform;

        // Panels position themselves, so this is skipped for them.
        if (GetCachedComponent<CyriTiaGUIPanel>())
        {
            return;
        }

        // FixedPosition places the element on the plain grid point in both branches, whatever the
        // panel's aspect ratio.
        if (!FixedPosition)
        {
            if (!RatioDependent)
            {
                // MatrixPosition is a fraction of the panel grid. Z = -Depth, so deeper elements
                // sit closer to the camera.
                cachedTransform.position = new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth);
            }
            else
            {
                // Ratio of the image's aspect to the panel's. Above 1 the image is relatively
                // wider and gets moved on Y; otherwise it is inverted and moved on X.
                float aratio = AtlasItem.rect.width / AtlasItem.rect.height / Panel.AspectRatio;
                if (aratio > 1.0f)
                {
                    // The sign term pushes toward the half of the panel the element sits in.
                    // Example: MatrixPosition.y 0.75, MaxScale.x 0.2 and aratio 2 give a shift of
                    // 1 * localScale.y * (0.25 + 0.1). Because localScale is read here, the result
                    // depends on SetWorldScale having run first.
                    cachedTransform.position = new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth).AddY((aratio - 1) * (cachedTransform.localScale.y * (MatrixPosition.y - 0.5f + MaxScale.x / (aratio * ((MatrixPosition.y - 0.5f) > 0 ? 1 : -1)))));
                }
                else
                {
                    aratio = 1.0f / aratio;
                    cachedTransform.position = new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth).AddX((aratio - 1) * (cachedTransform.localScale.x * (MatrixPosition.x - 0.5f + MaxScale.y / (aratio * ((MatrixPosition.x - 0.5f) > 0 ? 1 : -1)))));
                }
            }
        }
        else
        {
            float aratio = AtlasItem.rect.height / AtlasItem.rect.width;
            if (Panel.AspectRatio > 1.0f)
            {

                cachedTransform.position = new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth);
            }
            else
            {
                aratio = 1.0f / aratio;
                cachedTransform.position = new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth);
            }
        }
    }

    public override void SetWorldScale()
    {
        if (GetCachedComponent<CyriTiaGUIPanel>())
        {
            return;
        }
        float aspectRatio = Panel.AspectRatio;
        cachedTransform = transform;
        if (!RatioDependent)
        {
            // MaxScale is a fraction of the panel, taken relative to the parent. Z is -Depth.
            cachedTransform.localScale = new Vector3(Panel.Columns * MaxScale.x, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1));
        }
        else if (aspectRatio > 1.0f)
        {
            // Dividing X by the aspect ratio makes both axes Rows * MaxScale.y, so the scale is
            // square in panel units before the parent correction.
            cachedTransform.localScale = new Vector3(Panel.Rows * MaxScale.y * aspectRatio, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1)).DivX(aspectRatio);
        }
        else
        {
            // Multiplying Y by the aspect ratio also gives equal axes. Example: 720 rows,
            // MaxScale.y 0.1 and aspect 0.5 give 36 for both.
            cachedTransform.localScale = new Vector3(Panel.Rows * MaxScale.y * aspectRatio, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1)).MulY(aspectRatio);
        }
        // The scale just computed is stored as OriginalSize.
        OriginalSize = cachedTransform.localScale;
    }

    /// <summary>
    /// Only the hit rect is rebuilt here. The sprite's UVs and size are not touched.
    /// </summary>
    public virtual void RefreshSpriteFromAtlas()
    {
        CalculatePosition();
    }

    /// <summary>
    /// Before Paint this does nothing. ColorTint is not written here, so the next Paint applies
    /// whatever tint it already holds.
    /// </summary>
    public override void SetColor(Color c)
    {
        if (Sprite != null)
        {
            Sprite.SetColor(c);
        }
    }

    /// <summary>
    /// The percentage is the visible fraction from 0 to 1. The UV size is clipped to match,
    /// starting from the lower-left UV corner. Alignments other than the two handled leave the
    /// sprite unchanged, and Paint must have run first.
    /// </summary>
    public override void SetPercentage(float percentage, SpriteAlignment alignment)
    {
        switch (alignment)
        {
            case SpriteAlignment.BottomCenter:
                if (AtlasItem.rect.height / AtlasItem.rect.width < 1.0f)
                {
                    // Fill from the bottom: height percentage, with the centre moved down so the
                    // bottom edge stays put. Example: percentage 0.5 gives offset -0.25.
                    Sprite.offset = new Vector2(0.0f, ((percentage / 2.0f) - 0.5f));
                    Sprite.SetSizeXY(AtlasItem.rect.width / AtlasItem.rect.height, percentage);
                    Sprite.uvDimensions = AssignedSpriteManager.PixelSpaceToUVSpace(new Vector2(AtlasItem.rect.width, AtlasItem.rect.height * percentage));
                }
                else
                {
                    throw new UnityException("Hianyzo implementacio");
                }
                break;
            case SpriteAlignment.LeftCenter:
                if (AtlasItem.rect.height / AtlasItem.rect.width < 1.0f)
                {
                    // Fill from the left: width percentage times the ratio, with the centre moved
                    // so the left edge stays fixed.
                    Sprite.offset = new Vector2((percentage * (AtlasItem.rect.width / AtlasItem.rect.height) / 2.0f) - (0.5f * (AtlasItem.rect.width / AtlasItem.rect.height)), 0);
                    // Example: a 200x100 image at percentage 0.5 gets width 1 and offset 0.5 - 1 =
                    // -0.5. Its left edge sits at -1, exactly where the full 2-wide image's left
                    // edge was.
                    Sprite.SetSizeXY(percentage * (AtlasItem.rect.width / AtlasItem.rect.height), 1.0f);
                    Sprite.uvDimensions = AssignedSpriteManager.PixelSpaceToUVSpace(new Vector2(AtlasItem.rect.width * percentage, AtlasItem.rect.height));
                }
                else
                {
                    // A tall image is 1 wide, as Paint sizes it: width percentage, height by the
                    // ratio.
                    Sprite.offset = new Vector2((percentage / 2.0f) - 0.5f, 0);
                    Sprite.SetSizeXY(percentage, AtlasItem.rect.height / AtlasItem.rect.width);
                    Sprite.uvDimensions = AssignedSpriteManager.PixelSpaceToUVSpace(new Vector2(AtlasItem.rect.width * percentage, AtlasItem.rect.height));
                }
                break;
        }
    }

    public override void SetVisible(bool enable, bool affectChildrens = false)
    {
        base.SetVisible(enable, affectChildrens);

        // Before Paint there is no sprite to show or hide, so only the base call takes effect.
        if (Sprite == null)
        {
            return;
        }

        // As in the label, the base call may already have set visible, which skips the show or
        // hide here.
        if (enable == visible)
        {
            return;
        }

        visible = enable;
        if (visible)
        {
            AssignedSpriteManager.ShowSprite(Sprite);
        }
        else
        {
            AssignedSpriteManager.HideSprite(Sprite);
        }
    }

    public override void SetAlpha(float alpha, bool affectChildrens = false)
    {
        // The new alpha is applied to the sprite through a copy of ColorTint, which keeps its RGB.
        base.SetAlpha(alpha, affectChildrens);
        SetColor(ColorTint.SetAlpha(alpha));
    }

    #endregion
}
