using System.Collections.Generic;
using UnityEngine;

namespace RalroRo.Managers
{
    /// <summary>
    /// The atlases listed in the asset of this name in Resources. Elements finds an item by its
    /// name in any of them.
    /// </summary>
    public class AtlasManager : ScriptableObject
    {
        public List<Atlas> Atlases = new List<Atlas>();

        private static Dictionary<string, AtlasItem> elements;

        public static Dictionary<string, AtlasItem> Elements
        {
            get
            {
                if (elements == null)
                {
                    var all = new Dictionary<string, AtlasItem>();

                    foreach (var atlas in ((AtlasManager)Resources.Load("AtlasManager")).Atlases)
                    {
                        foreach (var item in atlas.Elements)
                        {
                            all[item.Key] = item.Value;
                        }
                    }

                    elements = all;
                }

                return elements;
            }
        }

        /// <summary>
        /// In the editor this stored the parsed items in the asset, so that later loads skip the
        /// coordinates text. A player cannot write its Resources: the items stay in the loaded
        /// asset while the game runs.
        /// </summary>
        public static void Save()
        {
        }
    }
}
