// Stand-in for the Unity Test Tools' AssertionComponent: a scene object's comparer with the count
// of its checks and whether one failed; the game's Assertions class runs the checks.
using UnityEngine;

namespace UnityTest
{
    public class AssertionComponent : MonoBehaviour
    {
        public ActionBase Action;

        public int checksPerformed;

        public bool hasFailed;
    }
}
