// Stand-in for UnityEngine.AudioSource: no sound here; it keeps what it last played and whether it is muted.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public float volume = 1;

        public bool mute;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            this.clip = clip;
            volume = volumeScale;
        }
    }
}
