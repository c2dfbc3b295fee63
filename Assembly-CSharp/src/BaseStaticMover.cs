/*
 * Adds nothing to BaseFieldObject: Start and Update only call the base and return.
 */
using RalroRo;
using UnityEngine;

public class BaseStaticMover : BaseFieldObject
{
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
