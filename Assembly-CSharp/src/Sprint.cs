/*
 * Each frame scales and shifts the Vonal object along x to show the current shot force.
 */
using UnityEngine;
using RalroRo.Extensions;

public class Sprint : MonoBehaviour {
	 public GameObject Cipo;
	 public GameObject Vonal;
	float position;
	
	void Start () {
		Cipo.gameObject.SetActive(false);
	
	}
	
	void Update () {
        // Force is divided by 15 and held to 0–100; e.g. 750 gives 50, an x scale of 0.5 and a
        // local x of -0.125 + 50*0.0012 = -0.065.
        position = Mathf.Clamp(BallMovement.shootForce/15, 0, 100);
		Vonal.gameObject.transform.localScale= Vonal.gameObject.transform.localScale.SetX(position /100);
		Vonal.gameObject.transform.localPosition= Vonal.gameObject.transform.localPosition.SetX(-0.125f+position*0.0012f);
	}
}
