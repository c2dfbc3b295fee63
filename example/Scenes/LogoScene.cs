using UnityEngine;

/// <summary>
/// Build index 1: the two logos, each a quad drawn with its own material, which Logo fades in turn
/// while the menu loads.
/// </summary>
public static class LogoScene
{
    public static void Build()
    {
        SceneObjects.MainCamera();

        var logo = SceneObjects.Object("Logo").AddComponent<Logo>();

        logo.cyriTiaLogoRenderer = Quad("CyriTiaLogo");
        logo.soulLogoRenderer = Quad("SoulLogo");
    }

    private static Material Quad(string name)
    {
        var renderer = SceneObjects.Object(name).AddComponent<MeshRenderer>();

        renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { name = name };

        return renderer.sharedMaterial;
    }
}
