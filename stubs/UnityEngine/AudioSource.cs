// Stand-in for UnityEngine.AudioSource.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
    }
}
