// Part of the engine stand-in: reads the output's Resources/ folder. X.json is a prefab
// ({"name", "tag", "layer", "active", "position", "rotation" (Euler), "scale", "components":
// [{"type", "enabled", "fields"}], "children": [...]}) or, with a top-level "type", another asset
// such as a ScriptableObject or a Font ({"type", "fields"}). A field naming an Object takes a
// Resources path, or "#" / "#Child/Grandchild" for an object of the same prefab; a plain class
// holding Objects is filled field by field. X.txt is a TextAsset, X.png a blank
// Texture2D of the PNG's size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        internal static Object Load(string path)
        {
            Object asset;

            if (cache.TryGetValue(path, out asset) && asset)
            {
                return asset;
            }

            string file = Path.Combine(Root, path);

            if (File.Exists(file + ".json"))
            {
                asset = FromJson(JObject.Parse(File.ReadAllText(file + ".json")));
            }
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset { content = File.ReadAllText(file + ".txt") };
            }
            else if (File.Exists(file + ".png"))
            {
                // The PNG header holds the width and height as big-endian ints at bytes 16 and 20.
                byte[] png = File.ReadAllBytes(file + ".png");

                asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
            }
            else
            {
                return null;
            }

            asset.name = Path.GetFileName(path);
            cache[path] = asset;

            return asset;
        }

        internal static IEnumerable<Object> LoadAll(string folder)
        {
            string dir = Path.Combine(Root, folder);

            if (!Directory.Exists(dir))
            {
                return new Object[0];
            }

            return Directory.GetFiles(dir)
                .Where(f => f.EndsWith(".json") || f.EndsWith(".txt") || f.EndsWith(".png"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(folder, Path.GetFileNameWithoutExtension(f))))
                .ToList();
        }

        internal static Object OfType(Object asset, Type type)
        {
            GameObject go = asset as GameObject;

            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }

            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        internal static Type FindType(string name)
        {
            Type t;

            if (!types.TryGetValue(name, out t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(x => x.FullName == name || x.Name == name);
                types[name] = t;
            }

            if (t == null)
            {
                throw new ArgumentException("Unknown type in asset: " + name);
            }

            return t;
        }

        private static Object FromJson(JObject json)
        {
            if (json["components"] == null && json["children"] == null && json["type"] != null)
            {
                Object so = (Object)Activator.CreateInstance(FindType((string)json["type"]), true);

                SetFields(so, (JObject)json["fields"], null);
                Messages.Send(so, "Awake");
                Messages.Send(so, "OnEnable");

                return so;
            }

            List<KeyValuePair<Component, JObject>> fields = new List<KeyValuePair<Component, JObject>>();
            GameObject root;

            PlayerLoop.BuildingAsset = true;

            try
            {
                root = Node(json, null, fields);
            }
            finally
            {
                PlayerLoop.BuildingAsset = false;
            }

            foreach (KeyValuePair<Component, JObject> f in fields)
            {
                SetFields(f.Key, f.Value, root);
            }

            return root;
        }

        private static GameObject Node(JObject json, Transform parent, List<KeyValuePair<Component, JObject>> fields)
        {
            GameObject go = new GameObject((string)json["name"] ?? "GameObject", true);

            go.tag = (string)json["tag"] ?? go.tag;
            go.layer = (int?)json["layer"] ?? 0;
            go.activeSelfValue = (bool?)json["active"] ?? true;
            go.transform.SetParentInternal(parent);
            go.transform.localPosition = Vector(json["position"], Vector3.zero);
            go.transform.localScale = Vector(json["scale"], Vector3.one);

            Vector3 euler = Vector(json["rotation"], Vector3.zero);

            go.transform.localRotation = Quaternion.Euler(euler.x, euler.y, euler.z);

            foreach (JObject c in (json["components"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Component component = go.AddComponent(FindType((string)c["type"]));
                Behaviour behaviour = component as Behaviour;

                if (behaviour != null)
                {
                    behaviour.enabledValue = (bool?)c["enabled"] ?? true;
                }

                if (c["fields"] != null)
                {
                    fields.Add(new KeyValuePair<Component, JObject>(component, (JObject)c["fields"]));
                }
            }

            foreach (JObject child in (json["children"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Node(child, go.transform, fields);
            }

            return go;
        }

        private static Vector3 Vector(JToken token, Vector3 fallback)
        {
            JArray a = token as JArray;

            return a == null ? fallback : new Vector3((float)a[0], (float)a[1], a.Count > 2 ? (float)a[2] : 0);
        }

        /// <summary>
        /// Sets each named field (public or private, inherited too) from its JSON value.
        /// </summary>
        internal static void SetFields(object target, JObject fields, GameObject root)
        {
            if (fields == null)
            {
                return;
            }

            foreach (JProperty p in fields.Properties())
            {
                FieldInfo field = FindField(target.GetType(), p.Name);

                if (field == null)
                {
                    throw new ArgumentException("No field " + p.Name + " on " + target.GetType().Name);
                }

                field.SetValue(target, Value(p.Value, field.FieldType, root));
            }
        }

        /// <summary>
        /// Finds any instance field up the type chain, private ones without SerializeField
        /// included, so an asset can set fields that Unity's serializer would leave at their
        /// defaults.
        /// </summary>
        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                if (f != null)
                {
                    return f;
                }
            }

            return null;
        }

        private static object Value(JToken token, Type type, GameObject root)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference((string)token, type, root);
            }

            if (token is JObject && HoldsObjects(type))
            {
                object value = Activator.CreateInstance(type);

                SetFields(value, (JObject)token, root);

                return value;
            }

            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;

            if (element != null && (typeof(Object).IsAssignableFrom(element) || HoldsObjects(element)))
            {
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, token.Count()) : (IList)Activator.CreateInstance(type);
                int i = 0;

                foreach (JToken item in token)
                {
                    object o = Value(item, element, root);

                    if (type.IsArray)
                    {
                        list[i++] = o;
                    }
                    else
                    {
                        list.Add(o);
                    }
                }

                return list;
            }

            return token.ToObject(type);
        }

        private static bool HoldsObjects(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Any(f => typeof(Object).IsAssignableFrom(f.FieldType));
        }

        private static Object Reference(string path, Type type, GameObject root)
        {
            if (path == null)
            {
                return null;
            }

            if (!path.StartsWith("#"))
            {
                return OfType(Load(path), type);
            }

            Transform t = root.transform;

            foreach (string part in path.Substring(1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                t = t.FindChild(part);
            }

            return OfType(t.gameObject, type);
        }
    }
}
