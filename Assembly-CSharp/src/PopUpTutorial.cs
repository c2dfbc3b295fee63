/*
 * Pauses the game when the popup starts, and on a tap on its OK button resumes the game and
 * destroys the popup.
 */
using UnityEngine;

public class PopUpTutorial : MonoBehaviour
{
    public GUITexture ok_btn;

    private void Start()
    {
        GameManager.Pause();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && gameObject.activeSelf)
        {
            if (ok_btn.HitTest(Input.mousePosition))
            {
                GameManager.Resume();
                Destroy(gameObject);
            }
        }
    }
}
