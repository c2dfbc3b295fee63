/*
 * Adds one to BallMovement.doubleScore the first time a Ball-tagged collider enters this trigger;
 * later entries are ignored.
 */
using UnityEngine;

public class DuplaScore : MonoBehaviour {
  private bool scored;

	private void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.tag == "Ball" && !scored) {
      BallMovement.doubleScore++;
      scored = true;
		}
	}
}
