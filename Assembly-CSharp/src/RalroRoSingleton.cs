using RalroRo;
using RalroRo.Attributes;
using UnityEngine;

/// <summary>
/// One scene object of type T, reached through Instance: the object in the scene, or a new one made
/// on first use (from the prefab named after T when the type says LoadFromPrefab).
/// </summary>
public class RalroRoSingleton<T> : RalroRoBehaviour where T : RalroRoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            if (instance == null)
            {
                var settings = Settings;

                if (settings != null && settings.LoadFromPrefab)
                {
                    ((GameObject)Instantiate(Resources.Load(typeof(T).Name))).name = typeof(T).Name;
                }
                else
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return instance;
        }
    }

    private static RalroRoSingletonAttribute Settings
    {
        get { return (RalroRoSingletonAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(RalroRoSingletonAttribute)); }
    }

    /// <summary>
    /// Makes this object the instance, keeps it across scenes when the type says so, and reports
    /// the instance ready.
    /// </summary>
    public override void RalroRoAwake()
    {
        base.RalroRoAwake();

        if (instance == null)
        {
            instance = (T)this;
        }

        var settings = Settings;

        if (settings != null && settings.DontDestroyOnLoad)
        {
            DontDestroyOnLoad(cachedGameObject);
        }

        OnSingletonInitComplete();
    }

    public virtual void OnSingletonInitComplete()
    {
    }

    public virtual void OnApplicationPause(bool pause)
    {
    }

    public void SetActive(bool active)
    {
        cachedGameObject.SetActive(active);
    }
}
