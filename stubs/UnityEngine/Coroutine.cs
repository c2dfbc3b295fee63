// Stand-in for UnityEngine.Coroutine: one running routine of a MonoBehaviour and what it waits for.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;

        private readonly IEnumerator routine;

        private object waitingFor;

        private int frameYielded;

        internal bool done;

        internal string methodName;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            done = routine == null;
        }

        internal override bool Ready
        {
            get { return done; }
        }

        /// <summary>
        /// Resumes the routine when what it yielded is ready: null or a number next frame, a wait,
        /// a nested coroutine, an AsyncOperation or a WWW when it is done.
        /// </summary>
        internal bool CanResume
        {
            get
            {
                if (done || Time.frameCount == frameYielded)
                {
                    return false;
                }

                YieldInstruction instruction = waitingFor as YieldInstruction;

                if (instruction != null)
                {
                    return instruction.Ready;
                }

                WWW www = waitingFor as WWW;

                return www == null || www.isDone;
            }
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;

                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);

                return;
            }

            waitingFor = routine.Current;
            frameYielded = Time.frameCount;

            YieldInstruction instruction = waitingFor as YieldInstruction;

            if (instruction != null)
            {
                // Starts the clock of a WaitForSeconds at the moment it is yielded.
                bool ready = instruction.Ready;
            }
        }
    }
}
