/*
 * Collision entry and each frame a collision lasts here turn the linked GateMover through
 * RotateRight.
 */
using RalroRo;
using UnityEngine;

public class JobbKapufa : RalroRoBehaviour
{
    public GateMover GateMover;

    private void OnCollisionEnter()
    {
        GateMover.RotateRight();
    }

    private void OnCollisionStay()
    {
        GateMover.RotateRight();
    }
}
