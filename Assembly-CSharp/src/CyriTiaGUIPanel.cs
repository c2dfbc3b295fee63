/*
 * A panel is the root of a tree of GUI elements. It takes its size from the screen in pixels and
 * registers with CyriTiaGUIManager so that font rebuilds reach it. On Paint it sets the GUI camera
 * to its size, paints its descendants, and then has the manager sort and redraw every manager.
 * Visibility and alpha always pass on to its children, and Move and Translate store an offset
 * before asking each element in Elements to reposition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using RalroRo.Extensions;
public class CyriTiaGUIPanel : CyriTiaGUIBase
{

    [HideInInspector]
    public float TileWidth = 1f;
    [HideInInspector]
    public float TileHeight = 1f;

    /// <summary>
    /// When the panel follows the screen, Rows holds the height and Columns the width in pixels;
    /// the constructor starts them at 1000 by 1000.
    /// </summary>
    public int Rows;
    public int Columns;
    public int BaseDepth;
    Vector3 LocalPosition;
    [HideInInspector]
    public float MarkerWidth;   //Draw Marker
    [HideInInspector]
    public float MarkerHeight;  //Draw Marker
    [HideInInspector]
    public CyriTiaGUIBase SelectedElement;
    [HideInInspector]
    public Sprite DrawingElement;
    [HideInInspector]
    public GameObject TemprarySprite;
    [HideInInspector]
    public EditorMode eMode;
    [HideInInspector]
    public DrawMode dMode;
    [HideInInspector]
    public List<KeyValuePair<CyriTiaGUIBase, CyriTiaGUIBase>> SelectedElements = new List<KeyValuePair<CyriTiaGUIBase, CyriTiaGUIBase>>();
    [HideInInspector]
    public Vector3 MarkerPosition;
    public Dictionary<string, CyriTiaGUIBase> CyriTiaGuiElements;
    public CyriTiaGUIPanel()
    {
        Columns = 1000;
        Rows = 1000;
    }
    public float AspectRatio
    {
        get
        {
            // Width over height; 1920 by 1080 gives about 1.78. With Rows at 0, the float division
            // gives Infinity or NaN.
            return ((float)Columns / Rows);
        }
    }
    public override void RalroRoAwake()
    {
        base.RalroRoAwake();
        // The Contains check keeps the list free of duplicates, because OnEnable registers the
        // panel as well.
        if (!CyriTiaGUIManager.Instance.ActivePanels.Contains(this))
        {
            CyriTiaGUIManager.Instance.ActivePanels.Add(this);
        }
        Paint(true);
    }
    void OnEnable()
    {
        if (!CyriTiaGUIManager.Instance.ActivePanels.Contains(this))
        {
            CyriTiaGUIManager.Instance.ActivePanels.Add(this);
        }
        
    }
    public override void CalculateDepth()
    {
        // For example, a Depth() of 3 with a BaseDepth of 10 gives 3 * 2 + 10 = 16.
        Depth = gameObject.Depth() * 2 + BaseDepth;
    }
    public override void Paint(bool affectChildrens = true)
    {
        // SetPanel runs first so that the camera receives the current screen size. Sorting and
        // redrawing come after base.Paint so that they see the newly painted elements.
        // affectChildrens is ignored and children are always painted.
        SetPanel();
        CyriTiaGUICamera.Set(new Vector2(Columns, Rows));
        base.Paint(true);
        CyriTiaGUIManager.Instance.SortDrawingOrder();
        CyriTiaGUIManager.Instance.ReDraw();
    }

    void SetPanel()
    {
        cachedTransform.localScale = Vector3.one;
        // During play the panel always follows the screen; in the editor it does so only when
        // FixedPosition is false.
        if (!FixedPosition || Application.isPlaying)
        {
            Rows = Screen.height;
            Columns = Screen.width;
        }
    }

    public static Vector2 GetMainGameViewSize()
    {
        // Works only where the UnityEditor assembly is loaded. Otherwise gameViewType is null
        // and the next line throws.
        System.Type gameViewType = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = gameViewType.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        return (Vector2)GetSizeOfMainGameView.Invoke(null, null);
    }

    public void SetElementsPosition()
    {
        // GetComponentsInChildren also returns the panel's own component.
        var allDescendants = cachedTransform.GetComponentsInChildren<CyriTiaGUIBase>().ToList();

        // The dictionary is replaced with an empty one and is not filled here.
        CyriTiaGuiElements = new Dictionary<string, CyriTiaGUIBase>();
        allDescendants.ForEach(g =>
        {
            // Each element's scale is set before its position.
            g.SetWorldScale();
            g.SetWorldPosition();
        });
    }
    public void Hide()
    {
    }
    /// <summary>
    /// A panel draws nothing itself, so showing or hiding it shows or hides what it holds.
    /// </summary>
    public override void SetVisible(bool enable, bool affectChildrens = false)
    {
        base.SetVisible(enable, true);
    }
    /// <summary>
    /// Likewise a panel's alpha is that of what it holds, so a panel fades as a whole.
    /// </summary>
    public override void SetAlpha(float alpha, bool affectChildrens = false)
    {
        base.SetAlpha(alpha, true);
    }
    public override void Move(Vector3 newPosition)
    {
        // Stores the new position, then asks each element to reposition itself.
        LocalPosition = newPosition;
        foreach (KeyValuePair<string, CyriTiaGUIBase> pair in Elements)
        {
            pair.Value.Move();
        }
    }
    public override void Translate(Vector3 translation)
    {
        // Adds the offset to the stored position instead of replacing it.
        LocalPosition += translation;
        foreach (KeyValuePair<string, CyriTiaGUIBase> pair in Elements)
        {
            pair.Value.Move();
        }
    }
    public override void Move()
    {
        foreach (KeyValuePair<string, CyriTiaGUIBase> pair in Elements)
        {
            pair.Value.Move();
        }
    }
}
