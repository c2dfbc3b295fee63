// Stand-in for UnityEngine.AudioClip: no sound here, only the asset.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
