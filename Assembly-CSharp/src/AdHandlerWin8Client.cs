/*
 * Offers the ad handler methods on a MonoBehaviour whose OnAwake, Init, Show and Hide each only
 * write a log line and change no state.
 */
using RalroRo.Advertise;
using UnityEngine;

public class AdHandlerWin8Client : MonoBehaviour
{
    public void OnAwake(GameObject gameObject)
    {
        Debug.Log("AdHandlerDummyClient OnAwake");
    }

    public void Init(AdHandler.LayoutEnum layout)
    {
        Debug.Log("AdHandlerDummyClient Init");
    }

    public void Show()
    {
        Debug.Log("AdHandlerDummyClient Show");
    }

    public void Hide()
    {
        Debug.Log("AdHandlerDummyClient Hide");
    }
}
