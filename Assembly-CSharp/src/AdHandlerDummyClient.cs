/*
 * Implements the ad handler interface by only logging each call, so OnAwake, Init, Show and Hide
 * can run without any banner appearing.
 */
using UnityEngine;

/// <summary>
/// dummy client
/// </summary>
public class AdHandlerDummyClient : IAdHandlerFactory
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
