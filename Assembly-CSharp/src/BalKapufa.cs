/*
 * Collision entry and every frame a collision lasts here call RotateLeft on the linked GateMover.
 */
using RalroRo;
using UnityEngine;

public class BalKapufa : RalroRoBehaviour
{
	
	public GateMover GateMover;

	private void OnCollisionEnter()
	{
		GateMover.RotateLeft();
	}

	private void OnCollisionStay()
	{
		GateMover.RotateLeft();
	}

}
