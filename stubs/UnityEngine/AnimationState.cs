// Stand-in for UnityEngine.AnimationState: a named clip of a given length, playing in scaled time.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationState
    {
        [SerializeField]
        internal string clipName;

        [SerializeField]
        internal float clipLength;

        [SerializeField]
        internal bool playing;

        [SerializeField]
        internal float startTime;

        public WrapMode wrapMode;

        public string name
        {
            get { return clipName; }
        }

        public float length
        {
            get { return clipLength; }
        }

        public float time
        {
            // Advances with Time.time even when not playing; a Unity state's time stays still
            // then.
            get { return Time.time - startTime; }
            set { startTime = Time.time - value; }
        }

        internal bool IsPlaying
        {
            get { return playing && (wrapMode == WrapMode.Loop || time < clipLength); }
        }
    }
}
