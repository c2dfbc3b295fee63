// Stand-in for UnityEngine.TextAsset: a .txt file under Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string content;

        public string text
        {
            get { return content; }
        }
    }
}
