// Stand-in for UnityEngine.Gizmos: editor drawing aids, which a player never shows.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
