/*
 * On a left click, OK just destroys this pop-up, while Cancel first sends EndGame to the parent
 * object.
 */
using UnityEngine;

public class ADFree : MonoBehaviour
{
	public GUITexture cancel;
	public GUITexture ok;
	public GUIText text; 
	
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(ok.HitTest(Input.mousePosition))
			{
				Destroy(gameObject);
			}
			if(cancel.HitTest(Input.mousePosition))
			{
				this.transform.parent.SendMessage("EndGame");
				Destroy(gameObject);
			}
		}
	}
}
