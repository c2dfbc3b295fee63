using UnityEngine;

/// <summary>
/// The how-to-play pages, each a full-screen picture; the first shows at the start.
/// </summary>
public static class HowToPlayScene
{
    public static void Build()
    {
        var root = SceneObjects.Object("HowToPlay");
        var howToPlay = root.AddComponent<HowToPlay>();

        howToPlay.scenes = new GameObject[3];

        for (int i = 0; i < howToPlay.scenes.Length; i++)
        {
            howToPlay.scenes[i] = SceneObjects.Element<GUITexture>("Page" + (i + 1), root, 0.5f, 0.5f, 1, 1).gameObject;
            howToPlay.scenes[i].SetActive(false);
        }
    }
}
