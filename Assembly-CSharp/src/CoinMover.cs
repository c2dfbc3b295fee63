/*
 * A field object that, each time it starts or is woken, moves to the spawnBonusHeight y before
 * scrolling.
 */
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;

public class CoinMover : BaseFieldObject
{
    private float targetY;

    protected override void Start()
    {
        base.Start();
        targetY = spawnBonusHeight;
        cachedTransform.position = cachedTransform.position.SetY(targetY);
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
