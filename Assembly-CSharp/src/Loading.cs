/*
 * Loads GameManager.NextScene (default "main") asynchronously with activation held back, then runs
 * one of two coroutines. The first-tutorial coroutine waits for two taps, each fading in a layer
 * of the renderer's material; the other coroutine sets those layers at random. Both end on "Kick
 * off!" once loading reaches 0.9, and a final tap lets the scene activate.
 */
using System.Collections;
using UnityEngine;

public class Loading : MonoBehaviour
{
    AsyncOperation async;
    public CyriTiaGUIPanel Panel;
    public MeshRenderer mr;

    bool clickedfirst;
    bool clickedsecond;

    public void Start()
    {
        if (string.IsNullOrEmpty(GameManager.NextScene))
            GameManager.NextScene = "main";
        async = Application.LoadLevelAsync(GameManager.NextScene);
        // With activation off, Unity stops progress at 0.9, so the coroutines wait for 0.9 rather
        // than 1.
        async.allowSceneActivation = false;
        if (UserData.Instance.FirstTutorial)
            StartCoroutine(LoadLevel3Screen());
        else
        {
            StartCoroutine(LoadLevel1Screen());
        }
        // Cleared right after the choice, so the next Start takes the plain path unless something
        // sets the flag again.
        UserData.Instance.FirstTutorial = false;

        mr.material.SetFloat("_Blend", 0);

        RalroRoSingleton<AdHandler>.Instance.Init(AdHandler.LayoutEnum.BottomCenter);
        FacebookManager.Init();

        // Removing before adding keeps the handler subscribed once even if Start runs again.
        AdHandler.OnCloseButtonHit -= PurchaseManager.BuyCoin;
        AdHandler.OnCloseButtonHit += PurchaseManager.BuyCoin;
    }

    IEnumerator LoadLevel3Screen()
    {
        Panel["Play"].SetText("Tap to Continue...");


        // Taps during loading start the two fades in order; the else-if stops one tap from
        // starting both.
        while (async.progress < 0.9f)
        {
            if (Input.GetMouseButtonDown(0) && clickedfirst == false)
            {
                clickedfirst = true;
                StartCoroutine("LerpMat1");
            }
            else if (Input.GetMouseButtonDown(0) && clickedfirst == true && clickedsecond == false)
            {
                clickedsecond = true;
                StartCoroutine("LerpMat2");
                Panel["Play"].SetText(string.Empty);
            }

            yield return null;
        }

        if (clickedfirst == false)
        {
            while (!Input.GetMouseButtonDown(0))
                yield return null;

            clickedfirst = true;
            StartCoroutine("LerpMat1");

            yield return null;
        }

        if (clickedsecond == false)
        {
            while (!Input.GetMouseButtonDown(0))
                yield return null;

            clickedsecond = true;
            StartCoroutine("LerpMat2");

            yield return null;
        }

        Panel["Play"].SetText("Kick off!");
        while (!Input.GetMouseButtonDown(0))
            yield return null;

        async.allowSceneActivation = true;

        yield return async;
    }

    IEnumerator LoadLevel1Screen()
    {
        // Random.Range with int bounds excludes the maximum, so each blend is set to 0 or 1.
        mr.material.SetFloat("_Blend1", Random.Range(0, 2));
        mr.material.SetFloat("_Blend2", Random.Range(0, 2));

        Panel["Play"].SetText(string.Empty);


        while (async.progress < 0.9f)
        {
            yield return null;
        }

        Panel["Play"].SetText("Kick off!");
        while (!Input.GetMouseButtonDown(0))
            yield return null;

        async.allowSceneActivation = true;

        yield return async;
    }

    IEnumerator LerpMat1()
    {
        float t = 0f;

        while(t < 1)
        {
            // At twice the frame time the fade takes about half a second; the final set clamps an
            // overshoot such as 1.03 back to 1.
            t += Time.deltaTime * 2;
            mr.material.SetFloat("_Blend1", t);
            yield return null;
        }

        mr.material.SetFloat("_Blend1", 1f);
    }

    IEnumerator LerpMat2()
    {
        float t = 0f;

        while (t < 1)
        {
            t += Time.deltaTime * 2;
            mr.material.SetFloat("_Blend2", t);
            yield return null;
        }

        mr.material.SetFloat("_Blend2", 1f);
    }
}
