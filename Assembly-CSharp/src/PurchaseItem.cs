using System;

/// <summary>
/// A store product: the store's ID and the name the game asks for it by.
/// </summary>
[Serializable]
public class PurchaseItem
{
    public string ID;
    public string Name;
}
