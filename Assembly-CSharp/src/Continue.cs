using UnityEngine;

public class Continue : MonoBehaviour
{
	public GUITexture cancel;
	public GUITexture ok;
	public GUIText text; 
	
	void Start ()
	{
		// Pauses time-scaled gameplay while the pop-up is open; OK and Cancel set it back to 1.
		Time.timeScale = 0;
	}
	
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(ok.HitTest(Input.mousePosition))
			{
				// The parent must handle these three messages.
				transform.parent.SendMessage("ResumeGame");
				transform.parent.SendMessage("AddLives", 1);
				transform.parent.SendMessage("ResetContinueGame");
				Time.timeScale = 1;
				Destroy(gameObject);
			}
			if(cancel.HitTest(Input.mousePosition))
			{
				Time.timeScale = 1;
				Destroy(gameObject);
			}
		}
	}
}
