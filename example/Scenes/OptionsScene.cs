/*
 * Builds the options scene: a main camera, a "Menumusic" object with its own AudioSource and the
 * matching tag, and an "Options" root carrying MenuMusic, OptionsGUI, an AudioSource and
 * AspectResizer. The six toggles are made in pairs at the same spot, off markers under "Offs" and
 * on markers under "Ons", and only the on markers are handed to OptionsGUI one by one. The reset
 * prompt gets its Yes and No children before it is switched off.
 */
using UnityEngine;

/// <summary>
/// The options screen: a column of toggles (an on marker over an off marker each), Reset with its
/// Yes/No prompt, and Back; the menu music it switches.
/// </summary>
public static class OptionsScene
{
    public static void Build()
    {
        SceneObjects.MainCamera();

        var menumusic = SceneObjects.Object("Menumusic", null, "Menumusic");
        var root = SceneObjects.Object("Options");
        var sounds = root.AddComponent<MenuMusic>();
        var options = root.AddComponent<OptionsGUI>();
        var offs = SceneObjects.Object("Offs", root);
        var ons = SceneObjects.Object("Ons", root);
        var popUp = SceneObjects.Object("ResetPopUp", root);
        var markers = new GUITexture[6];
        // The order here fixes which marker each field gets below: index 0 is music_on and index 5
        // is tweet_on, so a reordered name needs the assignments moved with it.
        string[] names = { "music", "sound", "vibration", "tutorial", "facebook", "twitter" };

        menumusic.AddComponent<AudioSource>();
        root.AddComponent<AudioSource>();
        root.AddComponent<AspectResizer>();
        sounds.Menumusic = menumusic;

        for (int i = 0; i < names.Length; i++)
        {
            // Rows step down 0.12 from 0.85: music at 0.85, twitter at 0.25, which leaves room for
            // Reset at 0.15.
            SceneObjects.Element<GUITexture>(names[i] + "_off", offs, 0.8f, 0.85f - i * 0.12f, 0.2f, 1);
            markers[i] = SceneObjects.Element<GUITexture>(names[i] + "_on", ons, 0.8f, 0.85f - i * 0.12f, 0.2f, 1);
        }

        options.button_snd = new AudioClip();
        options.offs = offs.transform;
        options.ons = ons.transform;
        options.music_on = markers[0];
        options.sound_on = markers[1];
        options.vibration_on = markers[2];
        options.tutorial_on = markers[3];
        options.fb_on = markers[4];
        options.tweet_on = markers[5];
        options.reset_btn = SceneObjects.Element<GUITexture>("Reset", root, 0.5f, 0.15f, 0.4f, 0.08f);
        options.Back = SceneObjects.Element<GUITexture>("Back", root, 0.5f, 0.05f, 0.3f, 0.06f);
        options.PopUp = popUp;
        options.Yes_btn = SceneObjects.Element<GUITexture>("Yes", popUp, 0.25f, 0.5f, 0.2f, 0.08f);
        options.No_btn = SceneObjects.Element<GUITexture>("No", popUp, 0.5f, 0.5f, 0.2f, 0.08f);
        // Switched off last, so the prompt and both its buttons start hidden.
        popUp.SetActive(false);
    }
}
