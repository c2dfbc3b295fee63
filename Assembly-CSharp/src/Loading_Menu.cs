/*
 * Loads GameManager.NextScene, defaulting to "Menu2", with activation held. It shows "Tap to
 * Continue..." once progress reaches 0.9, where a held load stops, and activates the scene on the
 * next tap.
 */
using System.Collections;
using UnityEngine;

public class Loading_Menu : MonoBehaviour
{
    AsyncOperation async;
    public CyriTiaGUIPanel Panel;

    public void Start()
    {
        if (string.IsNullOrEmpty(GameManager.NextScene))
            GameManager.NextScene = "Menu2";
        async = Application.LoadLevelAsync(GameManager.NextScene);
        async.allowSceneActivation = false;
        StartCoroutine("LoadLevel");
        Panel["Play"].SetText(string.Empty);
    }

    IEnumerator LoadLevel()
    {
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        Panel["Play"].SetText("Tap to Continue...");
        while (!Input.GetMouseButtonDown(0))
            yield return null;

        async.allowSceneActivation = true;
        yield return async;
    }
}
