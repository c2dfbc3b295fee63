// Stand-in for UnityEngine.Screen: a portrait 640x960 screen unless the host sets another size.
namespace UnityEngine
{
    public static class Screen
    {
        internal static int screenWidth = 640;

        internal static int screenHeight = 960;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }
    }
}
