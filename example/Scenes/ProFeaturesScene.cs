using UnityEngine;

/// <summary>
/// The pro-time banner sliding in at the top, with its text child, and the Facebook button.
/// </summary>
public static class ProFeaturesScene
{
    public static void Build()
    {
        var banner = SceneObjects.Object("ProFeatures");

        SceneObjects.Element<GUIText>("Text", banner, 0.5f, 0.95f, 1, 1);
        banner.AddComponent<SlideIn>().type = SlideIn.SlideType.FromUp;
        banner.AddComponent<ProFeatures>();
        SceneObjects.Object("Facelogin").AddComponent<Facelogin>().facebook = SceneObjects.Element<GUITexture>("Facebook", null, 0.5f, 0.5f, 0.4f, 0.1f);
    }
}
