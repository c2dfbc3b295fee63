// Stand-in for UnityEngine.Shader: shaders by name. Nothing is rendered, so global shader values
// have no effect.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static void SetGlobalVector(string propertyName, Vector4 vec)
        {
        }
    }
}
