/*
 * Each frame, eases the camera toward the ball's z, turns it toward a point near the ball, and
 * eases its height toward targetY.
 */
using RalroRo.Extensions;
using UnityEngine;

public class MainCamera : MonoBehaviour {
  private float targetY;

  private void Start() {
    targetY = 1.6F;
  }

  private void Update() {
    transform.position = transform.position.SetZ(Mathf.Lerp(transform.position.z, BallMovement.instance.transform.position.z, Time.deltaTime * 10F));
    // The aim point uses 30% of the ball's height plus 1: a ball at y = 2 is aimed at y = 1.6.
    Vector3 targetDir = BallMovement.instance.transform.position.SetY(BallMovement.instance.transform.position.y * 0.3F).AddY(1F) - transform.position;
    Quaternion rot = Quaternion.LookRotation(targetDir);
    transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5F);
    transform.position = transform.position.SetY(Mathf.Lerp(transform.position.y, targetY, Time.deltaTime * 5F));
  }

  private void FixedUpdate() {
    // A hit within 1.6 raises targetY, no hit within 1.7 lowers it, and between the two it holds.
    if (Physics.Raycast(transform.position, Vector3.down, 1.6F)) {
      targetY += Time.deltaTime;
    }
    else if (!Physics.Raycast(transform.position, Vector3.down, 1.7F)) {
      targetY -= Time.deltaTime;
    }
  }
}
