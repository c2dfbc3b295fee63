using UnityEngine;

/// <summary>
/// The three pop-ups over their parent: the tutorial with OK, the continue offer and the ad-free
/// offer with OK and Cancel each.
/// </summary>
public static class PopUpsScene
{
    public static void Build()
    {
        var safe = SceneObjects.MainCamera().gameObject.AddComponent<SafeFrame>();

        // The portrait screen the scene is made for, 640x960.
        safe.SafeAspect = 640f / 960;
        safe.AdditionalCameras = new Camera[0];

        var parent = SceneObjects.Object("Game");
        var tutorial = SceneObjects.Object("Tutorial", parent).AddComponent<PopUpTutorial>();
        var continueOffer = SceneObjects.Object("Continue", parent).AddComponent<Continue>();
        var adFree = SceneObjects.Object("ADFree", parent).AddComponent<ADFree>();

        tutorial.ok_btn = SceneObjects.Element<GUITexture>("OK", tutorial.gameObject, 0.5f, 0.8f, 0.3f, 0.08f);
        continueOffer.ok = SceneObjects.Element<GUITexture>("OK", continueOffer.gameObject, 0.3f, 0.5f, 0.3f, 0.08f);
        continueOffer.cancel = SceneObjects.Element<GUITexture>("Cancel", continueOffer.gameObject, 0.7f, 0.5f, 0.3f, 0.08f);
        adFree.ok = SceneObjects.Element<GUITexture>("OK", adFree.gameObject, 0.3f, 0.3f, 0.3f, 0.08f);
        adFree.cancel = SceneObjects.Element<GUITexture>("Cancel", adFree.gameObject, 0.7f, 0.3f, 0.3f, 0.08f);
        adFree.gameObject.AddComponent<AdReposition>();
    }
}
