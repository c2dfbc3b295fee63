// Stand-in for the Sprite of the SpriteManager plug-in (a customised copy of a third-party sprite
// batcher): the state of one quad of the batch. Transform() places its corners in the world from
// its client's transform; nothing is drawn.
using UnityEngine;

public class Sprite
{
    private GameObject clientObject;

    private Transform clientTransformValue;

    internal bool hiddenValue;

    public float width;

    public float height;

    /// <summary>
    /// The quad's centre relative to its client, in the client's local space.
    /// </summary>
    public Vector3 offset;

    public Vector2 lowerLeftUV;

    public Vector2 uvDimensions;

    public bool flipped;

    public Color color = Color.white;

    /// <summary>
    /// Quads of a lower layer are drawn first, under those of a higher one.
    /// </summary>
    public int drawLayer;

    /// <summary>
    /// The world positions of the corners: lower left, upper left, upper right, lower right.
    /// </summary>
    public readonly Vector3[] vertices = new Vector3[4];

    public GameObject client
    {
        get { return clientObject; }
        set
        {
            clientObject = value;
            clientTransformValue = value == null ? null : value.transform;
        }
    }

    public Transform clientTransform
    {
        get { return clientTransformValue; }
    }

    public bool hidden
    {
        get { return hiddenValue; }
    }

    public void SetSizeXY(float width, float height)
    {
        this.width = width;
        this.height = height;
        Transform();
    }

    public void SetColor(Color color)
    {
        this.color = color;
    }

    public void Transform()
    {
        if (clientTransformValue == null)
        {
            return;
        }

        vertices[0] = clientTransformValue.TransformPoint(offset + new Vector3(-width / 2, -height / 2, 0));
        vertices[1] = clientTransformValue.TransformPoint(offset + new Vector3(-width / 2, height / 2, 0));
        vertices[2] = clientTransformValue.TransformPoint(offset + new Vector3(width / 2, height / 2, 0));
        vertices[3] = clientTransformValue.TransformPoint(offset + new Vector3(width / 2, -height / 2, 0));
    }
}
