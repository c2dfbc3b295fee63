/*
 * Starts loading the "Menu2" scene in the background but holds its activation while two logo
 * materials play in turn. Each logo fades in, holds for a second and fades out, and its colour
 * runs in RGB and alpha together from black-transparent to white-opaque over about a second.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{
    public Material cyriTiaLogoRenderer;
    public Material soulLogoRenderer;

    private AsyncOperation async = null;
    
    public void Start ()
    {
        async = Application.LoadLevelAsync("Menu2");
        StartCoroutine(LoadLevel(cyriTiaLogoRenderer, soulLogoRenderer));
    }

    private IEnumerator LoadLevel(Material firstMat, Material secondMat)
    {
        // Without this hold, the scene would switch as soon as loading ended, cutting the logos
        // short.
        async.allowSceneActivation = false;

        firstMat.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        secondMat.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        
        yield return StartCoroutine(FadeIn(firstMat));

		yield return new WaitForSeconds(1);
        
        yield return StartCoroutine(FadeOut(firstMat));

        yield return StartCoroutine(FadeIn(secondMat));

		yield return new WaitForSeconds(1);

        yield return StartCoroutine(FadeOut(secondMat));

        async.allowSceneActivation = true;
    }

    private	IEnumerator FadeIn(Material mat)
    {
        mat.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            mat.color = new Color(t, t, t, t);
            yield return null;
        }

        // Set exactly, since t overshoots 1 by up to one frame's deltaTime; FadeOut ends at zero
        // the same way.
        mat.color = new Color(1, 1, 1, 1);
    }

    private IEnumerator FadeOut(Material mat)
    {
        mat.color = new Color(1, 1, 1, 1);

        float t = 1;
        while (t > 0)
        {
            t -= Time.deltaTime;
            mat.color = new Color(t, t, t, t);
            yield return null;
        }

        mat.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

}
