/*
 * Keeps reusable BaseFieldObject instances grouped by prefab name. GetObject hands out an idle
 * instance or instantiates a new one and records it in Allobjects. AddObject puts an instance back
 * into Pool, and StopAll stops every recorded instance and empties both maps. Keys drop the
 * "(Clone)" suffix, so a returned clone is filed under its prefab's name. It also picks enemy
 * prefabs at random, weighted by a team's Eloszlas values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyPool : ScriptableObject
{
    /// <summary>
    /// Idle instances waiting for reuse, keyed by prefab name.
    /// </summary>
    public static Dictionary<string, List<BaseFieldObject>> Pool = new Dictionary<string, List<BaseFieldObject>>();
    /// <summary>
    /// Every instance GetObject has created, whether idle or in play; StopAll walks this map.
    /// </summary>
    public static Dictionary<string, List<BaseFieldObject>> Allobjects = new Dictionary<string, List<BaseFieldObject>>();

    private static List<object> enemies;

    public static List<object> Enemies
    {
        get
        {
            if (enemies == null)
            {
                enemies = new List<object>();
                // Loaded on first access and cached, so later reads return the same list.
                enemies.AddRange(Resources.LoadAll("Prefabs/Players"));
            }
            return enemies;
        }
    }

    public static EnemyPool instance;

    void Awake()
    {
        instance = this;
    }

    public static void Init()
    {
        Pool.Clear();
        Allobjects.Clear();
    }

    public static void AddObject(BaseFieldObject gObject)
    {
        // Removes the "(Clone)" suffix Unity adds to instantiated objects, so the key matches the
        // prefab name that GetObject looks up.
        string key = gObject.name.Replace("(Clone)", String.Empty);
        if (Pool.ContainsKey(key))
        {
            Pool[key].Add(gObject);
        }
        else
        {
            Pool.Add(key, new List<BaseFieldObject> { gObject });
        }
    }

    public static void StopAll()
    {
        foreach (string key in Allobjects.Keys)
        {
            for (int x = 0; x < Allobjects[key].Count; x++)
            {
                Allobjects[key][x].Stop();
            }
        }
        Pool.Clear();
        Allobjects.Clear();
    }

    public static BaseFieldObject GetObject(BaseFieldObject prefab)
    {
        BaseFieldObject ret;
        // Takes the first idle instance. A new one is instantiated at the origin only when none is
        // left, and the caller must then place it.
        if (Pool.ContainsKey(prefab.name) && Pool[prefab.name].Count > 0)
        {
            ret = Pool[prefab.name][0];
            Pool[prefab.name].RemoveAt(0);
        }
        else
        {
            var go = (GameObject) Instantiate(prefab.gameObject, Vector3.zero, Quaternion.identity);
            ret = go.GetComponent<BaseFieldObject>();
            if (Allobjects.ContainsKey(prefab.name))
            {
                Allobjects[prefab.name].Add(ret);
            }
            else
            {
                Allobjects.Add(ret.name.Replace("(Clone)", String.Empty), new List<BaseFieldObject> {ret});
            }
        }
        return ret;
    }

    public static GameObject GetOneEnemy(string key)
    {
        // Each index i is added Eloszlas[i] times. With weights {2, 1} the list is [0, 0, 1], so
        // index 0 is chosen two times in three, since Random.Range excludes its upper bound.
        List<int> weightedIndices = new List<int>();
        for (int i = 0; i < Teams.Get(key).Eloszlas.Length; i++)
        {
            for (int j = 0; j < Teams.Get(key).Eloszlas[i]; j++)
            {
                weightedIndices.Add(i);
            }
        }
        return ((GameObject) Enemies[weightedIndices[UnityEngine.Random.Range(0, weightedIndices.Count)]]);
    }
}
