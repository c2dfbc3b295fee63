using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store products this game sells; the asset of the same name in Resources.
/// </summary>
public class PurchaseSettings : ScriptableObject
{
    private static PurchaseSettings instance;

    public List<PurchaseItem> Items = new List<PurchaseItem>();

    public static PurchaseSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("PurchaseSettings") as PurchaseSettings;
            }

            return instance;
        }
    }

    public List<PurchaseItem> GetAvailablePurchaseItems()
    {
        return Items;
    }

    public PurchaseItem GetPurchaseItemFromName(string name)
    {
        return Items.Find(item => item.Name == name);
    }
}
