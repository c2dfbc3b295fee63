// Stand-in for UnityEngine.GUILayout: each script's OnGUI stacks its controls down from the top
// left, as wide as the screen and one line high unless an option says otherwise. Text fields keep
// their text (there is no keyboard) and scroll views do not scroll.
namespace UnityEngine
{
    public static class GUILayout
    {
        private const float LineHeight = 20;

        private static float top;

        /// <summary>
        /// A script's OnGUI starts a new layout.
        /// </summary>
        internal static void Begin()
        {
            top = 0;
        }

        private static Rect Next(GUILayoutOption[] options)
        {
            Rect rect = new Rect(0, top, Screen.width, LineHeight);

            foreach (GUILayoutOption option in options)
            {
                if (option.height)
                {
                    rect.height = option.value;
                }
                else
                {
                    rect.width = option.value;
                }
            }

            top += rect.height;

            return rect;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Button(Next(options), text);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            GUI.Show(Next(options), text);

            return text;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption(false, width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption(true, height);
        }
    }
}
