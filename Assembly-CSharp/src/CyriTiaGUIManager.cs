/*
 * Keeps one SpriteManager for each atlas or font in each band of ten depths, creating it on first
 * request and reusing it afterwards. GetSpriteManager and GetFontManager build the key from the
 * name and band, and the Create methods add a new GameObject on the GUI layer with a sorting
 * order. Panels register in ActivePanels so that a font texture rebuild can reach them. Draw,
 * ReDraw and SortDrawingOrder walk both dictionaries, and the Clear methods destroy manager
 * objects and empty the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using RalroRo.Managers;
public class CyriTiaGUIManager : RalroRoSingleton<CyriTiaGUIManager>
{
    /// <summary>
    /// Keyed by atlas name followed by the depth band number, for example "Main" plus "3" gives
    /// "Main3".
    /// </summary>
    private Dictionary<string, SpriteManager> SpriteManagers = new Dictionary<string, SpriteManager>();
    private Dictionary<string, SpriteManager> FontManagers = new Dictionary<string, SpriteManager>();
    /// <summary>
    /// Panels add themselves here; entries whose panel has been destroyed compare equal to null and
    /// are dropped in OnFontRebuild.
    /// </summary>
    public List<CyriTiaGUIPanel> ActivePanels = new List<CyriTiaGUIPanel>();

    public override void OnSingletonInitComplete()
    {
        base.OnSingletonInitComplete();
        // Starts from an empty set, so SpriteManager objects already in the scene are removed.
        CyriTiaGUIManager.Instance.ClearAll();
    }

    public void ClearAll()
    {
        foreach (var key in SpriteManagers.Keys)
        {
            Object.Destroy((SpriteManagers[key]).gameObject);
        }

        foreach (var key in FontManagers.Keys)
        {
            Object.Destroy((FontManagers[key]).gameObject);
        }

        // Destroy is deferred to the end of the frame, so the tracked managers still exist here.
        // This check runs before the dictionaries are cleared, so they are skipped and only
        // untracked managers are destroyed.
        foreach (SpriteManager manager in GameObject.FindObjectsOfType<SpriteManager>())
        {
            if (!SpriteManagers.ContainsValue(manager) && !FontManagers.ContainsValue(manager))
            {
                Object.Destroy(manager.gameObject);
            }
        }
        SpriteManagers.Clear();
        FontManagers.Clear();
    }

    /// <summary>
    /// DestroyImmediate removes the objects at once and, unlike Destroy, also works in edit mode.
    /// </summary>
    public void ClearManagers()
    {
        foreach (var key in SpriteManagers.Keys)
        {
            Object.DestroyImmediate((SpriteManagers[key]).gameObject);
        }
        foreach (var key in FontManagers.Keys)
        {
            Object.DestroyImmediate((FontManagers[key]).gameObject);
        }
        SpriteManagers.Clear();
        FontManagers.Clear();
    }
    /// <summary>
    /// Leaves both dictionaries untouched and removes only scene SpriteManagers that neither
    /// dictionary holds.
    /// </summary>
    public void ClearUnUsedManagers()
    {
        foreach (SpriteManager manager in GameObject.FindObjectsOfType<SpriteManager>())
        {
            if (!SpriteManagers.ContainsValue(manager) && !FontManagers.ContainsValue(manager))
            {
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
    public static SpriteManager GetSpriteManager(int depth, AtlasItem atlasItem)
    {
        // The band is floor(depth / 10) + 1: depths 0 to 9 give "1", 25 gives floor(2.5) + 1 =
        // "3", and -5 gives floor(-0.5) + 1 = "0".
        string normIndex = (Mathf.FloorToInt((float)depth / 10) + 1).ToString();

        if (CyriTiaGUIManager.Instance.SpriteManagers.ContainsKey(atlasItem.Atlas.AtlasName + normIndex))
            return CyriTiaGUIManager.Instance.SpriteManagers[atlasItem.Atlas.AtlasName + normIndex];

        // The new manager's sorting order is the raw depth of the first caller in this band, not
        // the band itself.
        return Instance.CreateSpriteManager(depth, atlasItem.Atlas.AtlasName + normIndex, atlasItem);
    }

    public static SpriteManager GetFontManager(int depth, Font font)
    {
        string normIndex = (Mathf.FloorToInt((float)depth / 10) + 1).ToString();

        if (Instance.FontManagers.ContainsKey(font.name + normIndex))
            return CyriTiaGUIManager.Instance.FontManagers[font.name + normIndex];

        return Instance.CreateFontManager(depth, font.name + normIndex, font);
    }

    private SpriteManager CreateSpriteManager(int sortorder, string newSMName, AtlasItem atlasItem)
    {
        SpriteManager newSM = new GameObject("SpriteManager" + newSMName, typeof(SpriteManager)).GetComponent<SpriteManager>();
        newSM.texture = atlasItem.Atlas.AtlasTexture;
        newSM.gameObject.layer = LayerMask.NameToLayer("GUI");
        newSM.allocBlockSize = 100;
        // Draw runs before the renderer's sortingOrder is set.
        newSM.Draw();
        newSM.renderer.sortingOrder = sortorder;
        SpriteManagers.Add(newSMName, newSM);
        return newSM;
    }
    private SpriteManager CreateFontManager(int sortorder, string newSMName, Font font)
    {
        SpriteManager newSM = new GameObject("FontManager" + newSMName, typeof(SpriteManager)).GetComponent<SpriteManager>();
        newSM.gameObject.layer = LayerMask.NameToLayer("GUI");
        newSM.allocBlockSize = 100;
        newSM.material = font.material;
        newSM.Draw();
        // Every font manager created for this font assigns the same handler, so a texture rebuild
        // calls OnFontRebuild once.
        font.textureRebuildCallback = OnFontRebuild;
        newSM.renderer.sortingOrder = sortorder;

        FontManagers.Add(newSMName, newSM);
        return newSM;
    }

    void OnFontRebuild()
    {
        for (int i = 0; i < ActivePanels.Count; i++)
        {
            if (ActivePanels[i] != null)
            {
                ActivePanels[i].OnFontRebuild();
            }
            else
            {
                // Stepping i back keeps the panel that shifted into slot i from being skipped;
                // with [A, null, B], B moves to slot 1 and is visited next.
                ActivePanels.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Only the dictionaries are emptied; the manager GameObjects are not destroyed here.
    /// </summary>
    void OnDestroy()
    {
        SpriteManagers.Clear();
        FontManagers.Clear();
    }

    public void SortDrawingOrder()
    {
        foreach (var key in SpriteManagers.Keys)
        {
            SpriteManagers[key].SortDrawingOrder();
        }
        foreach (var key in FontManagers.Keys)
        {
            FontManagers[key].SortDrawingOrder();
        }
    }
    /// <summary>
    /// Each manager draws and then updates its bounds, sprite managers first and font managers
    /// after; ReDraw does the same.
    /// </summary>
    public void Draw()
    {
        foreach (var key in SpriteManagers.Keys)
        {
            SpriteManagers[key].Draw();
            SpriteManagers[key].UpdateBounds();
        }
        foreach (var key in FontManagers.Keys)
        {
            FontManagers[key].Draw();
            FontManagers[key].UpdateBounds();
        }
    }
    public void ReDraw()
    {
        foreach (var key in SpriteManagers.Keys)
        {
            SpriteManagers[key].Draw();
            SpriteManagers[key].UpdateBounds();
        }
        foreach (var key in FontManagers.Keys)
        {
            FontManagers[key].Draw();
            FontManagers[key].UpdateBounds();
        }
    }
}
