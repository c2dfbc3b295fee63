// Stand-in for SpriteManager, a customised copy of a third-party sprite batcher that draws many
// quads of one texture as one mesh: it keeps each sprite's state (size, offset, UVs, colour,
// hidden, draw layer, client) in drawing order; nothing is drawn. Atlas pixel coordinates count
// from the texture's lower left corner, as UVs do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public int allocBlockSize;

    public Material material;

    public Texture2D texture;

    /// <summary>
    /// In drawing order once SortDrawingOrder has run.
    /// </summary>
    public readonly List<Sprite> sprites = new List<Sprite>();

    private void Awake()
    {
        gameObject.AddComponent<MeshRenderer>();
    }

    public Sprite AddSprite(GameObject client, float width, float height, Rect pixelRect, bool billboarded)
    {
        return AddSprite(client, width, height, pixelRect, Vector2.zero, billboarded);
    }

    public Sprite AddSprite(GameObject client, float width, float height, Rect pixelRect, Vector2 offset, bool billboarded)
    {
        Vector2 lowerLeft = PixelCoordToUVCoord(new Vector2(pixelRect.x, pixelRect.y));
        Vector2 size = PixelSpaceToUVSpace(new Vector2(pixelRect.width, pixelRect.height));

        return AddSprite(client, width, height, new Rect(lowerLeft.x, lowerLeft.y, size.x, size.y), offset, billboarded, false);
    }

    /// <summary>
    /// The rect is in UV space here.
    /// </summary>
    public Sprite AddSprite(GameObject client, float width, float height, Rect uvRect, Vector2 offset, bool billboarded, bool flipped)
    {
        Sprite sprite = new Sprite { client = client, offset = offset, flipped = flipped };

        sprite.lowerLeftUV = new Vector2(uvRect.x, uvRect.y);
        sprite.uvDimensions = new Vector2(uvRect.width, uvRect.height);
        sprite.SetSizeXY(width, height);
        sprites.Add(sprite);

        return sprite;
    }

    public Vector2 PixelCoordToUVCoord(Vector2 xy)
    {
        return PixelSpaceToUVSpace(xy);
    }

    public Vector2 PixelSpaceToUVSpace(Vector2 xy)
    {
        return new Vector2(xy.x / texture.width, xy.y / texture.height);
    }

    public void HideSprite(Sprite sprite)
    {
        sprite.hiddenValue = true;
    }

    public void ShowSprite(Sprite sprite)
    {
        sprite.hiddenValue = false;
    }

    /// <summary>
    /// Lower draw layers first; sprites of one layer keep their order.
    /// </summary>
    public void SortDrawingOrder()
    {
        List<Sprite> sorted = sprites.OrderBy(s => s.drawLayer).ToList();

        sprites.Clear();
        sprites.AddRange(sorted);
    }

    /// <summary>
    /// Rebuilds the mesh: every quad is placed again from its client.
    /// </summary>
    public void Draw()
    {
        sprites.ForEach(s => s.Transform());
    }

    /// <summary>
    /// The mesh's bounds only serve the renderer's culling, which does not happen here.
    /// </summary>
    public void UpdateBounds()
    {
    }
}
