using UnityEngine;

/// <summary>
/// The game's sounds, one member a sound file named after its asset path, and the switches for
/// the sound effects and the music. A sound plays through the AudioSource of its group, on an
/// object kept across scenes, unless that source is muted; muting a group mutes its source, so what
/// is playing goes quiet.
/// </summary>
public static class AudioManager
{
    public class Sound
    {
        private readonly AudioClip clip;

        private readonly bool music;

        public Sound(string path, bool music = false)
        {
            clip = new AudioClip { name = path };
            this.music = music;
        }

        public void Play()
        {
            PlayWithVolume(1);
        }

        public void PlayWithVolume(float volume)
        {
            if (Source(music).mute)
            {
                return;
            }

            Source(music).PlayOneShot(clip, volume);
        }
    }

    public static readonly Sound Assets_sfx_selected_gomb_mp3 = new Sound("Assets/sfx/selected/gomb.mp3");
    public static readonly Sound Assets_sfx_selected_coin_mp3 = new Sound("Assets/sfx/selected/coin.mp3");
    public static readonly Sound Assets_sfx_selected_gameover_mp3 = new Sound("Assets/sfx/selected/gameover.mp3");
    public static readonly Sound Assets_sfx_selected_Pickups_cup_mp3 = new Sound("Assets/sfx/selected/Pickups/cup.mp3");
    public static readonly Sound Assets_sfx_selected_InGame_fans_mp3 = new Sound("Assets/sfx/selected/InGame/fans.mp3");
    public static readonly Sound Assets_sfx_selected_InGame_BallKick_mp3 = new Sound("Assets/sfx/selected/InGame/BallKick.mp3");
    public static readonly Sound Assets_sfx_selected_InGame_YellowCard_mp3 = new Sound("Assets/sfx/selected/InGame/YellowCard.mp3");
    public static readonly Sound Assets_sfx_selected_InGame_Goal_mp3 = new Sound("Assets/sfx/selected/InGame/Goal.mp3");
    public static readonly Sound Assets_sfx_selected_InGame_ingame_loop_mp3 = new Sound("Assets/sfx/selected/InGame/ingame_loop.mp3", true);
    public static readonly Sound Assets_sfx_Nail_mp3 = new Sound("Assets/sfx/Nail.mp3");

    private static AudioSource effects;

    private static AudioSource musicSource;

    private static AudioSource Source(bool music)
    {
        if (effects == null)
        {
            var go = new GameObject("AudioManager");

            Object.DontDestroyOnLoad(go);
            effects = go.AddComponent<AudioSource>();
            musicSource = go.AddComponent<AudioSource>();
        }

        return music ? musicSource : effects;
    }

    public static void MuteSoundEffects()
    {
        Source(false).mute = true;
    }

    public static void UnMuteSoundEffects()
    {
        Source(false).mute = false;
    }

    public static void MuteMusic()
    {
        Source(true).mute = true;
    }

    public static void UnMuteMusic()
    {
        Source(true).mute = false;
    }
}
