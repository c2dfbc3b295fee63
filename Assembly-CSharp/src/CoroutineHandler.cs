using UnityEngine;

/// <summary>
/// Runs coroutines for static classes; kept across scene loads.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
    private static CoroutineHandler instance;

    public static CoroutineHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("CoroutineHandler").AddComponent<CoroutineHandler>();

                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }
}
