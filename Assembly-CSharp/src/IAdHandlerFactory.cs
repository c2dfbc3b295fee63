using UnityEngine;

/// <summary>
/// A platform's banner ads, which AdHandler calls.
/// </summary>
public interface IAdHandlerFactory
{
    void OnAwake(GameObject gameObject);

    void Init(AdHandler.LayoutEnum layout);

    void Show();

    void Hide();
}
