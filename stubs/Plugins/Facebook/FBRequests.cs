// Part of the Facebook SDK stand-in: a Graph API call is answered on the next frame, as the SDK's
// web request is.
using System;
using System.Collections;
using UnityEngine;

internal class FBRequests : MonoBehaviour
{
    private static FBRequests instance;

    internal static void Later(Action answer)
    {
        if (instance == null)
        {
            instance = new GameObject("FBRequests").AddComponent<FBRequests>();
            DontDestroyOnLoad(instance);
        }

        instance.StartCoroutine(Answer(answer));
    }

    private static IEnumerator Answer(Action answer)
    {
        yield return null;

        answer();
    }
}
