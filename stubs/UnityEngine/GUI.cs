// Stand-in for UnityEngine.GUI, the immediate-mode GUI: nothing is drawn; each control's rect and
// text are kept for the host until the next frame's OnGUI. A button reports a press when the mouse
// went up inside its rect during that OnGUI (GUI coordinates: origin top left).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<KeyValuePair<Rect, string>> controls = new List<KeyValuePair<Rect, string>>();

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, "button");
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Show(position, text);

            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }

        internal static void Show(Rect position, string text)
        {
            controls.Add(new KeyValuePair<Rect, string>(position, text));
        }
    }
}
