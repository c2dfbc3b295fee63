/*
 * Builds a vertically scrolling list of purchase entries on a GUI panel, one per item in
 * Options.Instance.Purchases, and lets the player select one by tapping or scroll the list by
 * dragging. Start records where the elements container rests, fills the list and registers the
 * touch handler with InputManager. Update handles drag and inertial scrolling each frame, keeps
 * the list between a top and a bottom limit, and fades and disables entries near the panel edges.
 * The touch handler changes the selection only on a release that did not scroll. Most state is
 * static, so entries created once are reused by later fills.
 */
using UnityEngine;

using System.Collections.Generic;

using RalroRo.Extensions;
using System.Linq;

public class Shop : RalroRoSingleton<Shop> 
{
    public CyriTiaGUIPanel Panel;
    /// <summary>
    /// CreateElements reuses pool slots by index and instantiates the prefab only when the pool is
    /// shorter than the purchase list.
    /// </summary>
    private static List<CyriTiaGUIBase> ShopElements = new List<CyriTiaGUIBase>();

    /// <summary>
    /// Index into ShopElements of the enlarged entry, or -1 when none is selected.
    /// </summary>
    private int SelectedElement = -1;

    /// <summary>
    /// Set to one more than the number of purchases filled, so ElemCount - 2 is the index of the
    /// last entry: 3 purchases give 4, last index 2.
    /// </summary>
    private static int ElemCount;
    private static Vector3 StartPosition = new Vector3(0.5f, 0.5f, 1f);
    private static Vector3 Step = new Vector3(0f, 0.13f, 0f);

    /// <summary>
    /// Pointer movement over the last frame while dragging; after release it is kept as a scroll
    /// velocity that decays.
    /// </summary>
    private static float deltaY;
    private static float lastPosY;
    /// <summary>
    /// Gap between the container's y and the pointer's y at press, so the container follows the
    /// pointer without jumping.
    /// </summary>
    private static float startPosY;
    private static Vector3 ElementsStartPos;
    private static Vector3 ElementsOffset;

    private static Vector3 CurrentTargetPos;

    public void Start()
    {
        // Read before CreateElements moves the container, so ElementsOffset measures that move.
        ElementsStartPos = Instance.Panel["Elements"].transform.position;
        CreateElements();
        InputManager.AddToTop(Panel, OnPanelTouch);
    }

    /// <summary>
    /// X scale of a newly instantiated entry, used as the base size by SelectElement and
    /// DeselectElement.
    /// </summary>
    private float originalElementSize;

    private static void CreateElements()
    {
        deltaY = 0f;
        lastPosY = 0f;
        StartPosition = new Vector3(0.5f, 0.745f, 1f);

        Instance.Panel["Elements"].transform.position = StartPosition.Mul(new Vector3(Instance.Panel.Columns, Instance.Panel.Rows, 1f));

        int i = 0;
        ElemCount = 1;
        GameObject shopElementPrefab = (GameObject)Resources.Load("Shop/ShopElement");

        foreach (var elem in Options.Instance.Purchases)
        {
            CyriTiaGUIBase shopElement;
            if (ShopElements.Count > i)
            {
                shopElement = ShopElements[i];
            }
            else
            {
                // Each new entry is placed at the current StartPosition, which moves down by Step
                // per purchase, stacking entries from the top.
                shopElement = Instance.Panel["Elements"].AddChild(shopElementPrefab, StartPosition, elem.Title);
                ShopElements.Add(shopElement);
                Instance.originalElementSize = shopElement.cachedTransform.localScale.x;
            }
            
            shopElement["Title"].SetText(elem.Title);
            shopElement["Price"].SetText(elem.Price.ToString());
            shopElement["Description"].SetText(elem.Description);
            shopElement["BuyButton"].Paint(true);
            shopElement.SetVisible(true, true);
            
            StartPosition -= Step;
            ElemCount++;
            i++;
        }
        Instance.Panel["Elements"].SortDrawingOrder();
        deltaY = 0f;
        // Drag baselines restart from the current pointer position.
        lastPosY = Input.mousePosition.y;
        startPosY = Input.mousePosition.y;

        ElementsOffset = ElementsStartPos - Instance.Panel["Elements"].transform.position;
    }

    private void OnPanelTouch(CyriTiaGUIPanel panel, Vector2 mousePosition, EventType mouseEvent)
    {
        if (mouseEvent == EventType.MouseDown)
        {
            // The back button is checked first on press; a hit skips the entry checks.
            if (Instance.Panel["Back"].HitTest(mousePosition, BackToMainMenu)) return;
        }
        // A release ends a selection tap only if the gesture did not move far enough to count as a
        // scroll.
        if (mouseEvent == EventType.MouseUp && !scrolled)
        {
            for (int i = 0; i < ShopElements.Count; i++)
            {
                if (ShopElements[i].HitTest(mousePosition, null))
                {
                    // Tapping another entry deselects the old one first; tapping the selected
                    // entry deselects it, and DeselectElement resets SelectedElement to -1.
                    if (SelectedElement != -1 && SelectedElement != i)
                    {
                        DeselectElement(SelectedElement);
                    }
                    
                    if (SelectedElement == i)
                    {
                        DeselectElement(i);
                    }
                    else
                    {
                        SelectElement(i);
                        SelectedElement = i;
                    }

                    break;
                }
            }
        }
    }

    private void SelectElement(int index)
    {
        ShopElements[index].Switch(true);
        // Widens by 10% and heightens by 20% from the base size, keeping z: base 1 gives (1.1,
        // 1.2).
        ShopElements[index].cachedTransform.localScale = new Vector3(originalElementSize * 1.1f, originalElementSize * 1.2f, ShopElements[index].cachedTransform.localScale.z);
    }

    private void DeselectElement(int index)
    {
        ShopElements[index].Switch(false);
        ShopElements[index].cachedTransform.localScale = new Vector3(originalElementSize, originalElementSize, ShopElements[index].cachedTransform.localScale.z);
        SelectedElement = -1;
    }

    private bool scrolled = false;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPosY = Input.mousePosition.y;
            startPosY = Instance.Panel["Elements"].transform.position.y - Input.mousePosition.y;
        }
        else if (Input.GetMouseButton(0))
        {
            deltaY = Input.mousePosition.y - lastPosY;
            lastPosY = Input.mousePosition.y;

            // Moving more than 1% of the panel rows in one frame marks a scroll: with 10 rows the
            // limit is 0.1.
            if (Mathf.Abs(deltaY) > Panel.Rows * 0.01f)
            {
                scrolled = true;
            }

            ForceScrollPanel(Input.mousePosition.y + startPosY);
        }
        else
        {
            scrolled = false;
            // Velocity shrinks 5% per frame; after 20 frames about 36% of it remains.
            deltaY *= 0.95f;
            ScrollPanel();
        }

        for (int i = 0; i < ShopElements.Count; i++)
        {
            float elempos = ShopElements[i].cachedTransform.position.y;
            float alpha;
            // Entries below 25% of the rows fade out toward 20%, entries above 75% fade out toward
            // 80%, and only those in between respond as buttons. With 10 rows, y 2.25 gives alpha
            // 0.5.
            if (elempos < Panel.Rows * 0.25f)
            {
                alpha = Mathf.InverseLerp(Panel.Rows * 0.2f, Panel.Rows * 0.25f, elempos);
                ShopElements[i].isButton = false;
            }
            else if (elempos > Panel.Rows * 0.75f)
            {
                alpha = Mathf.InverseLerp(Panel.Rows * 0.8f, Panel.Rows * 0.75f, elempos);
                ShopElements[i].isButton = false;
            }
            else
            {
                alpha = 1f;
                ShopElements[i].isButton = true;
            }
            ShopElements[i].SetAlpha(alpha, true);
        }
    }

    private static void BackToMainMenu(string name)
    {
        InputManager.Remove(Instance.Panel);
    }

    private static void ForceScrollPanel(float pos)
    {
        Transform elements = Instance.Panel["Elements"].transform;

        // Runs only when entries exist and the pool holds the index of the last filled entry.
        if (ShopElements.Count > 0 && ShopElements.Count > ElemCount - 2)
        {
            elements.position = elements.position.SetY(pos);

            // Eases halfway back to the top rest at 0.745 rows when the list sits below it or is
            // too short to fill the view. 0.645 / 0.13 is about 4.96, so ElemCount 4 or less,
            // meaning at most 3 purchases.
            if (elements.position.y < Instance.Panel.Panel.Rows * 0.745f || ElemCount < 0.645f / Step.y)
            {
                elements.position = elements.position.SetY(Mathf.Lerp(elements.position.y, Instance.Panel.Panel.Rows * 0.745f, 0.5f));
            }
            else if (ShopElements[ElemCount - 2].transform.position.y > Instance.Panel.Panel.Rows * 0.25f)
            {
                elements.position = elements.position.SetY(Mathf.Lerp(elements.position.y, elements.position.y - ShopElements[ElemCount - 2].transform.position.y + Instance.Panel.Panel.Rows * 0.25f, 0.5f));
            }           
        }
    }

    private static void ScrollPanel()
    {
        Transform elements = Instance.Panel["Elements"].transform;

        if (ShopElements.Count > 0 && ShopElements.Count > ElemCount - 2)
        {
            elements.position = elements.position.AddY(deltaY);

            if (elements.position.y < Instance.Panel.Panel.Rows * 0.745f || ElemCount < 0.645f / Step.y)
            {
                // Limits downward velocity to a quarter of the rows while easing back to the top.
                deltaY = Mathf.Max(deltaY, -Instance.Panel.Panel.Rows / 4f);
                elements.position = elements.position.SetY(Mathf.Lerp(elements.position.y, Instance.Panel.Panel.Rows * 0.745f, 0.5f));
            }
            else if (ShopElements[ElemCount - 2].transform.position.y > Instance.Panel.Panel.Rows * 0.25f)
            {
                elements.position = elements.position.SetY(Mathf.Lerp(elements.position.y, elements.position.y - ShopElements[ElemCount - 2].transform.position.y + Instance.Panel.Panel.Rows * 0.25f, 0.5f));
                // Limits upward velocity the same way while easing back from the bottom.
                deltaY = Mathf.Min(deltaY, Instance.Panel.Panel.Rows / 4f);
            }
        }
    }
}
