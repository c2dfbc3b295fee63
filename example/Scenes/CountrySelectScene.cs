/// <summary>
/// The country list over the match's pitch, whose players it refreshes.
/// </summary>
public static class CountrySelectScene
{
    public static void Build()
    {
        MainScene.Build();

        var select = SceneObjects.Object("CountrySelect").AddComponent<CountrySelect>();

        select.coutryPanel = MainScene.Panel("CountryPanel");
        MainScene.Label(select.coutryPanel, "Title", 0.5f, 0.9f, 5).Text = "Choose your country";
        MainScene.Sprite(select.coutryPanel, "Countries", MainScene.Empty, 0.5f, 0.5f, 0.15f, 0.1f, 1);
        MainScene.Button(select.coutryPanel, "Back", 0.15f, 0.95f);
    }
}
