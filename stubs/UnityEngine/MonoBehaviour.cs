// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke and InvokeRepeating. Its messages
// (Awake, Start, Update, ...) are found by name and sent by the player loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; it is stopped when this object is
        /// deactivated or destroyed, or by StopAllCoroutines.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);

            PlayerLoop.coroutines.Add(c);
            c.Step();

            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, 0);
            Coroutine c = StartCoroutine((IEnumerator)method.Invoke(this, null));

            c.methodName = methodName;

            return c;
        }

        /// <summary>
        /// Stops the routines this object started by that method name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { Target = this, Method = methodName, Time = Time.time + time, RepeatRate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { Target = this, Method = methodName, Time = Time.time + time, RepeatRate = repeatRate });
        }
    }
}
