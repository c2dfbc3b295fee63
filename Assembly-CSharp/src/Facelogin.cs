/*
 * Each frame, checks whether a left click lands on the facebook texture.
 */
using UnityEngine;

public class Facelogin : MonoBehaviour {

	public GUITexture facebook;

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0) && facebook.HitTest(Input.mousePosition)) {
			
		}
	}
}
