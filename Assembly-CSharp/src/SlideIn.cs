/*
 * Moves the object away from its place along one axis in Awake, then eases it back every frame, so
 * it slides in from the chosen side.
 */
using UnityEngine;
using RalroRo.Extensions;

public class SlideIn : MonoBehaviour
{
	public enum SlideType
	{
		FromDown,
		FromUp,
		FromLeft,
		FromRight
	}
	
	Vector2 originalPosition;
	public SlideType type;
	
	public float addPosition = 1f;
	public float speed = 1f;
	
	void Awake()
	{
		// The starting position is saved as the target before the offset; only its x or y is read
		// later.
		originalPosition = transform.position;
		switch(type)
		{
			case SlideType.FromDown:
				transform.position = transform.position.AddY(-addPosition);
				break;
			case SlideType.FromUp:
				transform.position = transform.position.AddY(addPosition);
				break;
			case SlideType.FromLeft:
				transform.position = transform.position.AddX(-addPosition);
				break;
			case SlideType.FromRight:
				transform.position = transform.position.AddX(addPosition);
				break;
		}
	}
	
	void Update()
	{
		// Each frame closes a Time.deltaTime * speed share of the remaining gap, so the motion
		// slows near the end. At 60 frames a second with speed 1 that is about 1.7% a frame, and
		// Lerp clamps any share above 1 to the target.
		switch(type)
		{
			case SlideType.FromDown:
				transform.position = 
					transform.position.SetY(
						Mathf.Lerp(
							transform.position.y, originalPosition.y, Time.deltaTime * speed));
				break;
			case SlideType.FromUp:
				transform.position = 
					transform.position.SetY(
						Mathf.Lerp(
							transform.position.y, originalPosition.y, Time.deltaTime * speed));
				break;
			case SlideType.FromLeft:
				transform.position =
					transform.position.SetX (
						Mathf.Lerp(
							transform.position.x, originalPosition.x, Time.deltaTime * speed));
				break;
			case SlideType.FromRight:
				transform.position =
					transform.position.SetX(
						Mathf.Lerp(
							transform.position.x, originalPosition.x, Time.deltaTime * speed));
				break;
			
		}
	}
}
