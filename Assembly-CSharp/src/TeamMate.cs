/*
 * Eases Mate's local x toward targetX each frame. GoBack sets the target to -8, which then rises
 * one unit per second until it is reset to -4.
 */
using UnityEngine;
using RalroRo.Extensions;

public class TeamMate : MonoBehaviour
{
	public GameObject Mate;
	
	private float targetX = -4f;
	
	void OnEnable()
	{	
	}
	
	void Update()
	{
		Mate.transform.localPosition = 
			Mate.transform.localPosition.SetX(
				Mathf.Lerp(Mate.transform.localPosition.x, targetX, Time.deltaTime)
				);
		if(targetX < -4f)
		{
			targetX += Time.deltaTime;
		}
		else
		{
			targetX = -4f;
		}
	}
	
	public void GoBack()
	{
		Debug.Log ("goback");
		targetX = -8;
	}
}
