using UnityEngine;

/// <summary>
/// The loading screens: a panel with the "Play" label; the one before a match also has the picture
/// whose material blends its three images.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        var loading = SceneObjects.Object("Loading").AddComponent<Loading>();

        loading.Panel = Panel();
        loading.mr = SceneObjects.Object("Picture").AddComponent<MeshRenderer>();
        loading.mr.sharedMaterial = new Material(Shader.Find("Custom/Blend")) { name = "LoadingBlend" };
    }

    public static void BuildMenu()
    {
        SceneObjects.Object("Loading").AddComponent<Loading_Menu>().Panel = Panel();
    }

    private static CyriTiaGUIPanel Panel()
    {
        var panel = MainScene.Panel("LoadingPanel");

        MainScene.Label(panel, "Play", 0.5f, 0.1f, 5);

        return panel;
    }
}
