// Stand-in for UnityEngine.Animation: named clips with a length (the host adds them with
// EngineHost.AddClip); a played clip is playing until its time runs out, or always when it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [SerializeField]
        internal List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.IsPlaying); }
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];

            if (state == null)
            {
                return false;
            }

            foreach (AnimationState s in states)
            {
                s.playing = false;
            }

            state.time = 0;
            state.playing = true;

            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }
    }
}
