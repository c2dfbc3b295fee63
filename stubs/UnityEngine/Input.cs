// Stand-in for UnityEngine.Input, fed by the host: the mouse (touches arrive as the mouse, as in
// Unity) and keys. *Down and *Up are true only in the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 mouse;

        private static readonly bool[] held = new bool[3];

        private static readonly int[] downFrame = new int[3];

        private static readonly int[] upFrame = new int[3];

        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        private static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return held[button] || GetMouseButtonDown(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return downFrame[button] == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return upFrame[button] == Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key) || GetKeyDown(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;

            return keyDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        internal static void SetMouse(float x, float y)
        {
            mouse = new Vector3(x, y, 0);
        }

        internal static void SetButton(int button, bool down)
        {
            if (held[button] == down)
            {
                return;
            }

            held[button] = down;

            if (down)
            {
                downFrame[button] = Time.frameCount + 1;
            }
            else
            {
                upFrame[button] = Time.frameCount + 1;
            }
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && keysHeld.Add(key))
            {
                keyDownFrame[key] = Time.frameCount + 1;
            }
            else if (!down)
            {
                keysHeld.Remove(key);
            }
        }

        internal static void Reset()
        {
            mouse = Vector3.zero;

            for (int i = 0; i < held.Length; i++)
            {
                held[i] = false;
                downFrame[i] = 0;
                upFrame[i] = 0;
            }

            keysHeld.Clear();
            keyDownFrame.Clear();
        }
    }
}
