using RalroRo.Extensions;
using UnityEngine;

public class MoveWithCamera : MonoBehaviour
{
	/// <summary>
	/// Scale applied to the ball's z position.
	/// </summary>
	public float multiplayer = 1f;//mennyivel távolabb van, mint a kamera
	
	// Update is called once per frame
	void Update () {
        // BallMovement.instance must exist before this runs.
        transform.position = transform.position.SetZ(BallMovement.instance.transform.position.z * multiplayer);
	}
}
