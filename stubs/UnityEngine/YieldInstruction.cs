// Stand-in for UnityEngine.YieldInstruction, the base of what a coroutine may yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>
        /// True once a coroutine that yielded this may go on.
        /// </summary>
        internal virtual bool Ready
        {
            get { return true; }
        }
    }
}
