/*
 * Runs an options screen whose toggle icons mirror the saved Settings. Refresh activates each
 * on-icon from its flag. Update hit-tests taps against the icons, flips the matching flag, applies
 * its side effect, plays a click and calls Refresh again. The reset button opens a Yes/No prompt
 * run as a coroutine. Update writes Settings to storage when the back button is tapped.
 */
using System;
using System.Collections;
using RalroRo.Extensions;
using UnityEngine;

public class OptionsGUI : MonoBehaviour
{
    public AudioClip button_snd;
    public GUITexture Back;
    public GameObject Menu_scene;
    private GameObject Music;
    public GUITexture No_btn;
    public GameObject PopUp;
    public GUITexture Yes_btn;
    public GUITexture fb_on;
    public GUITexture music_on;
    public Transform offs;
    public Transform ons;
    public GUITexture reset_btn;
    /// <summary>
    /// Fixed at 0.1 in Start and applied as the Y scale of every child of offs and ons.
    /// </summary>
    private float scaley;
    public GUITexture sound_on;
    public GUITexture tutorial_on;
    public GUITexture tweet_on;
    public GUITexture vibration_on;

    private void Start()
    {
        scaley = 0.1f;
        // Enumerating a Transform visits its direct children only.
        foreach (Transform offMarker in offs)
        {
            offMarker.localScale = offMarker.localScale.SetY(scaley);
        }
        foreach (Transform onMarker in ons)
        {
            onMarker.localScale = onMarker.localScale.SetY(scaley);
        }

        Music = GameObject.FindGameObjectWithTag("Music");
        Refresh();
    }

    /// <summary>
    /// Reads Settings afresh each call, so calling it after any flag change keeps the icons in
    /// step: an icon is active exactly when its flag is true.
    /// </summary>
    private void Refresh()
    {
        music_on.gameObject.SetActive(StorageManager.Data<Settings>().Music);
        sound_on.gameObject.SetActive(StorageManager.Data<Settings>().Sound);
        vibration_on.gameObject.SetActive(StorageManager.Data<Settings>().Vibration);
        fb_on.gameObject.SetActive(StorageManager.Data<Settings>().FacebookAuto);
        tweet_on.gameObject.SetActive(StorageManager.Data<Settings>().TwitterAuto);
        tutorial_on.gameObject.SetActive(StorageManager.Data<Settings>().ShowTutorial);
    }

    private void Update()
    {
        // While the reset prompt is open, it alone takes the taps.
        if (Input.GetMouseButtonDown(0) && !PopUp.activeSelf)
        {
            // The else-if chain means one tap changes at most one setting, checked in this order.
            if (reset_btn.HitTest(Input.mousePosition))
            {
                StartCoroutine(PopUpAsk());
            }
            else if (music_on.HitTest(Input.mousePosition))
            {
                var Menumusic = GameObject.FindGameObjectWithTag("Menumusic");

                // Relies on an object tagged Menumusic being present in the scene when the toggle
                // is tapped.
                StorageManager.Data<Settings>().Music = !StorageManager.Data<Settings>().Music;
                Menumusic.GetComponent<AudioSource>().enabled = StorageManager.Data<Settings>().Music;
                audio.PlayOneShot(button_snd, AudioListener.volume);
                Refresh();
            }
            else if (sound_on.HitTest(Input.mousePosition))
            {
                StorageManager.Data<Settings>().Sound = !StorageManager.Data<Settings>().Sound;
                // Convert.ToInt32 maps true to 1 and false to 0, so muting zeroes the global
                // listener volume, and the click right after then plays at volume 0.
                AudioListener.volume = Convert.ToInt32(StorageManager.Data<Settings>().Sound);
                audio.PlayOneShot(button_snd, AudioListener.volume);
                Refresh();
            }
            else if (vibration_on.HitTest(Input.mousePosition))
            {
                // Only the stored flag changes here; nothing else in this class reads vibration.
                StorageManager.Data<Settings>().Vibration = !StorageManager.Data<Settings>().Vibration;
                audio.PlayOneShot(button_snd, AudioListener.volume);

                Refresh();
            }
            else if (tutorial_on.HitTest(Input.mousePosition))
            {
                // Turning tutorials on re-arms every first-time hint flag and turning them off
                // clears them, so the hints follow this one toggle.
                StorageManager.Data<Settings>().ShowTutorial = !StorageManager.Data<Settings>().ShowTutorial;
                if (StorageManager.Data<Settings>().ShowTutorial)
                {
                    StorageManager.Data<Settings>().isFirstKers = true;
                    StorageManager.Data<Settings>().isFirstRedGate = true;
                    StorageManager.Data<Settings>().isFirstYellowCard = true;
                    StorageManager.Data<Settings>().isFirstRedCard = true;
                    StorageManager.Data<Settings>().isFirstGoal = true;
                    StorageManager.Data<Settings>().isFirstRedGate = true;
                    StorageManager.Data<Settings>().isFirstGreenCard = true;
                    StorageManager.Data<Settings>().isFirstNail = true;
                    StorageManager.Data<Settings>().isFirstWater = true;
                    StorageManager.Data<Settings>().isFirstDoubleScore = true;
                    StorageManager.Data<Settings>().isFirstSingleScore = true;
                }
                else
                {
                    StorageManager.Data<Settings>().isFirstKers = false;
                    StorageManager.Data<Settings>().isFirstRedGate = false;
                    StorageManager.Data<Settings>().isFirstYellowCard = false;
                    StorageManager.Data<Settings>().isFirstRedCard = false;
                    StorageManager.Data<Settings>().isFirstGoal = false;
                    StorageManager.Data<Settings>().isFirstRedGate = false;
                    StorageManager.Data<Settings>().isFirstGreenCard = false;
                    StorageManager.Data<Settings>().isFirstNail = false;
                    StorageManager.Data<Settings>().isFirstWater = false;
                    StorageManager.Data<Settings>().isFirstDoubleScore = false;
                    StorageManager.Data<Settings>().isFirstSingleScore = false;
                }
                audio.PlayOneShot(button_snd, AudioListener.volume);
                Refresh();
            }
            else if (fb_on.HitTest(Input.mousePosition))
            {
                // This flag and the next one are only stored and shown here; no other action
                // follows their toggles.
                StorageManager.Data<Settings>().FacebookAuto = !StorageManager.Data<Settings>().FacebookAuto;
                audio.PlayOneShot(button_snd, AudioListener.volume);
                Refresh();
            }
            else if (tweet_on.HitTest(Input.mousePosition))
            {
                StorageManager.Data<Settings>().TwitterAuto = !StorageManager.Data<Settings>().TwitterAuto;
                audio.PlayOneShot(button_snd, AudioListener.volume);
                Refresh();
            }
            else if (Back.HitTest(Input.mousePosition))
                StorageManager.Save(typeof (Settings));
        }
    }

    /// <summary>
    /// Shows the prompt and polls each frame until Yes or No is tapped, then hides it; while it is
    /// visible, Update ignores taps.
    /// </summary>
    private IEnumerator PopUpAsk()
    {
        PopUp.gameObject.SetActive(true);

        while (true)
        {
            // A tap outside both buttons leaves the prompt open.
            if (Input.GetMouseButtonDown(0))
            {
                if (Yes_btn.HitTest(Input.mousePosition))
                {
                    // Deletes all PlayerPrefs, including coins and the how-to-play reward flag,
                    // then restores every toggle to on, with the sound and the menu music.
                    PlayerPrefs.DeleteAll();
                    StorageManager.Data<Settings>().Music = true;
                    GameObject.FindGameObjectWithTag("Menumusic").GetComponent<AudioSource>().enabled = true;
                    StorageManager.Data<Settings>().Sound = true;
                    AudioListener.volume = 1;
                    StorageManager.Data<Settings>().Vibration = true;
                    StorageManager.Data<Settings>().FacebookAuto = true;
                    StorageManager.Data<Settings>().TwitterAuto = true;
                    StorageManager.Data<Settings>().ShowTutorial = true;
                    // Runs before the prompt hides, so the icons already show every toggle on.
                    Refresh();
                    break;
                }
                // No closes the prompt without changing anything.
                if (No_btn.HitTest(Input.mousePosition))
                {
                    break;
                }
            }

            // Yielding null resumes the loop on the next frame.
            yield return null;
        }

        PopUp.gameObject.SetActive(false);
    }
}
