using UnityEngine;

/// <summary>
/// What the scene builders make: plain objects, the main camera, and GUI elements placed as Unity
/// places them (position x/y a 0..1 point on the screen, scale x/y a fraction of the screen).
/// </summary>
public static class SceneObjects
{
    public static GameObject Object(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };

        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }

        return go;
    }

    public static Camera MainCamera()
    {
        return Object("Main Camera", null, "MainCamera").AddComponent<Camera>();
    }

    public static T Element<T>(string name, GameObject parent, float x, float y, float width, float height) where T : GUIElement
    {
        var go = Object(name, parent);

        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(width, height, 1);

        return go.AddComponent<T>();
    }
}
