/// <summary>
/// The shop: the packs' list, filled from the ShopElement prefab, and Back.
/// </summary>
public static class ShopScene
{
    public static void Build()
    {
        Panel();
    }

    internal static CyriTiaGUIPanel Panel()
    {
        var panel = MainScene.Panel("Shop");

        panel.gameObject.AddComponent<Shop>().Panel = panel;
        MainScene.Sprite(panel, "Background", "Assets/GUI/elements/popup_background.png", 0.5f, 0.5f, 1, 1, 0);
        MainScene.Label(panel, "Title", 0.5f, 0.88f, 3).Text = "Shop";
        MainScene.Sprite(panel, "Elements", MainScene.Empty, 0.5f, 0.745f, 0.15f, 0.1f, 1);
        MainScene.Button(panel, "Back", 0.15f, 0.95f);

        return panel;
    }
}
