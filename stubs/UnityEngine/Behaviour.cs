// Stand-in for UnityEngine.Behaviour: enabled, which fires OnEnable/OnDisable and gates Update.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }

                enabledValue = value;

                PlayerLoop.EnabledChanged(this);
            }
        }
    }
}
