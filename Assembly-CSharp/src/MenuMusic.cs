/*
 * Applies the saved sound and music settings on Start and offers methods that play one-shot clips.
 * Muting goes through the global listener volume, and music is switched by enabling the menu music
 * source.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    public AudioClip snd_back;
    public AudioClip snd_error;
    public AudioClip snd_gomb;
    public GameObject Menumusic;
    public AudioClip snd_price;
    public GameObject Music;
    public GameObject SFX;

    private void Awake()
    {
    }

    private void Start()
    {
        // Sound maps to volume 1 or 0, and every one-shot below also passes this value as its
        // volume scale.
        AudioListener.volume = StorageManager.Data<Settings>().Sound ? 1 : 0;
        Menumusic.gameObject.GetComponent<AudioSource>().enabled = StorageManager.Data<Settings>().Music;
    }

    private void Update()
    {
    }


    public void PlayGomb()
    {
        audio.PlayOneShot(snd_gomb, AudioListener.volume);
    }


    public void PlayBack()
    {
        audio.PlayOneShot(snd_back, AudioListener.volume);
    }


    public void PlayPrice()
    {
        audio.PlayOneShot(snd_price, AudioListener.volume);
    }


    public void PlayError()
    {
        audio.PlayOneShot(snd_error, AudioListener.volume);
    }
}
