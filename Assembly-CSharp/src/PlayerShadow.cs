/*
 * Adds one bonus point the first time a Ball-tagged object enters this trigger while the ball
 * isn't invulnerable.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour
{
    private bool scored;

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Ball" && !scored && !BallMovement.invulnerable)
        {
            BallMovement.bonusScore++;
            scored = true;
        }
    }
}
