// Stand-in for UnityEngine.AsyncOperation: a background scene load whose progress stops at 0.9
// until allowSceneActivation is set.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        internal float progressValue;

        public bool allowSceneActivation = true;

        public bool isDone { get; internal set; }

        public float progress
        {
            get { return progressValue; }
        }

        internal override bool Ready
        {
            get { return isDone; }
        }
    }
}
