// Stand-in for UnityEngine.WaitForSeconds: waits in scaled time.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;

        /// <summary>
        /// Set on the first check and never reset, so an instance yielded again is ready at once,
        /// unlike Unity, where each yield waits anew.
        /// </summary>
        private float until = -1;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override bool Ready
        {
            get
            {
                if (until < 0)
                {
                    until = Time.time + seconds;
                }

                return Time.time >= until;
            }
        }
    }
}
