/*
 * On start, a coroutine eases x toward -4 each frame; since Lerp never quite arrives, it stops
 * past -3.99.
 */
using RalroRo;
using RalroRo.Extensions;
using UnityEngine;
using System.Collections;

public class BallKick : MonoBehaviour
{
	void Start () 
	{
		StartCoroutine(Kick());
	}
	
	private IEnumerator Kick()
	{
		while (transform.position.x > -3.99f)
		{
			transform.position = transform.position.SetX(Mathf.Lerp(transform.position.x, -4, Time.deltaTime));
			yield return 0;
		} 
	}
}
