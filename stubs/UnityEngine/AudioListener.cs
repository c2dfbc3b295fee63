// Stand-in for UnityEngine.AudioListener: the master volume.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
}
