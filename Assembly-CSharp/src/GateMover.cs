/*
 * A field object whose rotation is reset on each start or wake; RotateLeft and RotateRight turn it
 * ten degrees about y.
 */
using RalroRo;
using UnityEngine;

public class GateMover : BaseFieldObject
{

    protected override void Start()
    {
        base.Start();
        cachedTransform.rotation = Quaternion.identity;
    }

    public void RotateLeft()
    {
        cachedTransform.Rotate(0, 10, 0);
    }

    public void RotateRight()
    {
        cachedTransform.Rotate(0, -10, 0);
    }

}
