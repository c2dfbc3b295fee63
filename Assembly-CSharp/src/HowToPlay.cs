/*
 * Pages through the scenes array on taps. A click on the visible page's GUITexture hides that page
 * and shows the next one, and clicks on the last page pay a one-time coin reward.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour
{
    public GameObject[] scenes;
    private int index;

    private void Start()
    {
        index = 0;
        scenes[index].SetActive(true);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) &&
            scenes[index].GetComponent<GUITexture>().HitTest(Input.mousePosition) && scenes[index].activeSelf)
        {
            if (index + 1 < scenes.Length)
            {
                scenes[index].SetActive(false);
                scenes[index + 1].SetActive(true);
                index++;
            }
            else
            {
                // GetInt returns 0 for a missing key, so the reward is paid once until PlayerPrefs
                // are cleared.
                if (PlayerPrefs.GetInt("isFirstHowToPlay") == 0)
                {
                    UserData.AddCoins(5000);
                    PlayerPrefs.SetInt("isFirstHowToPlay", 1);
                }
            }
        }
    }
}
