// Stand-in for UnityEngine.Material: its shader, colour and the textures, offsets and values set on
// its properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Texture mainTexture
        {
            get
            {
                object texture;

                return properties.TryGetValue("_MainTex", out texture) ? (Texture)texture : null;
            }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            properties[propertyName] = texture;
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            object value;

            return properties.TryGetValue(propertyName, out value) ? (float)value : 0;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            properties[propertyName + "_ST"] = offset;
        }
    }
}
