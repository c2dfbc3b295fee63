/*
 * A field object tagged with a CubeType; Start and Update add nothing to BaseFieldObject.
 */
using RalroRo;
using UnityEngine;

public class CubeMover : BaseFieldObject
{
    public CubeType type;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (sleeping)
        {
            return;
        }
    }

}
