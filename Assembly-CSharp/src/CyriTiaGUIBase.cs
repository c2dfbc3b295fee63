/*
 * Lays out GUI elements on a panel grid. MatrixPosition and MaxScale are fractions of the panel's
 * Columns and Rows, and SetWorldScale and SetWorldPosition turn them into a local scale and a
 * world position, correcting for aspect ratio when RatioDependent is set. Paint applies scale,
 * then position, and recurses through Elements, a child map built lazily from direct children and
 * from children of SpriteManager children. Button feedback runs as coroutines that scale between
 * OriginalSize and 1.2 times it, and buttonDown pauses Update's pulse and blink while held. Many
 * hooks here only recurse, do nothing or throw, and derived types override them.
 */
using RalroRo;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RalroRo.Extensions;

[System.SerializableAttribute()]
public class CyriTiaGUIBase:RalroRoBehaviour
{
    /// <summary>
    /// The callback receives the GameObject name of the element whose pop or button-up animation
    /// has just finished.
    /// </summary>
    public delegate void OnButtonHit(string id);

    /// <summary>
    /// Position z and scale z both use -Depth, so this default puts the element at z = 1.
    /// </summary>
    public const int DepthInitValue= -1;
    public int Depth= DepthInitValue;

    /// <summary>
    /// Pop, OnButtonDown, OnButtonUp and HitTest read this. Nothing in this class writes it, so it
    /// stays true unless a derived type changes it.
    /// </summary>
    protected bool visible= true;
    
    public bool isButton= false;
    public Color ColorTint = Color.white;    
    public bool Pulsing = false;
    public bool Blinking = false;
    /// <summary>
    /// SetWorldScale captures this at its end. Pulse, pop, button animations and SetScale all scale
    /// from it, so they collapse the element to zero if they run before the first SetWorldScale or
    /// Paint.
    /// </summary>
    protected Vector3 OriginalSize;

    /// <summary>
    /// When set, SetWorldScale and SetWorldPosition correct for the difference between the
    /// element's MaxScale shape and the panel's AspectRatio.
    /// </summary>
    public bool RatioDependent= true;
    public bool FixedPosition;
    
    public enum TopCenterBottom
    {
        Top, Center, Bottom
    }

    public SpriteAlignment Alignment;
    
    /// <summary>
    /// World x is Columns * MatrixPosition.x and world y is Rows * MatrixPosition.y. For example,
    /// with Columns 20, x = 0.5 gives 10.
    /// </summary>
    public Vector2 MatrixPosition;

    /// <summary>
    /// Target size as a fraction of the grid. It also sets the hit rectangle in CalculatePosition.
    /// </summary>
    public Vector2 MaxScale;
    
    public bool Visible { get { return visible; } }
    
    /// <summary>
    /// OnButtonDown sets this and OnButtonUp clears it. While it is set, Update skips pulsing and
    /// blinking so they don't fight the press animation.
    /// </summary>
    private bool buttonDown= false;
    private bool firstDraw= true;
    private CyriTiaGUIPanel panel= null;
    
    public CyriTiaGUIPanel Panel {
        get { 
            // The result is cached after the first lookup: the element's own CyriTiaGUIPanel if it
            // has one, otherwise the one found through FindParentOfType.
            if(panel==null)
                panel= gameObject.GetComponent<CyriTiaGUIPanel>() ? gameObject.GetComponent<CyriTiaGUIPanel>() : gameObject.FindParentOfType(typeof(CyriTiaGUIPanel)).GetComponent<CyriTiaGUIPanel>(); 
                    
            return panel;
        }
    }
    
    
    protected SpriteManager assignedSpriteManager;
    
    /// <summary>
    /// Returns null here. SortDrawingOrder forwards to whatever a derived type returns.
    /// </summary>
    public virtual SpriteManager AssignedSpriteManager {
        get { return null; }
    }

    private Dictionary<string, CyriTiaGUIBase> elements = null;
    
    public Dictionary<string, CyriTiaGUIBase> Elements
    {
        get { 
            // The map is built once. Later changes to the hierarchy are only seen through
            // AddChild, which writes into it.
            if(elements!=null){
                return elements;
            
            }
            
            elements= new Dictionary<string, CyriTiaGUIBase>();
            
            foreach(Transform child in transform){
                if(child.GetComponent<CyriTiaGUIBase>()){
                    // Keys are GameObject names, so two children with the same name make
                    // Dictionary.Add throw.
                    elements.Add(child.name, child.GetComponent<CyriTiaGUIBase>());
                } else if(child.GetComponent<SpriteManager>()){
                           // Elements under a SpriteManager child are looked through one level, so
                           // they still count as this element's children.
                           foreach(Transform grandchild in child.GetComponent<SpriteManager>().transform){
                               if(grandchild.GetComponent<CyriTiaGUIBase>()){
                                    elements.Add(grandchild.name, grandchild.GetComponent<CyriTiaGUIBase>());
                               }
                        }
                 }
            }
            return elements;
        }
    }
    
    public CyriTiaGUIBase this[string key]{
        
        get { 
            // Throws KeyNotFoundException for a name that is not in Elements.
            return Elements[key];
        }
        
    }
    
    public void SortDrawingOrder ()
    {
        AssignedSpriteManager.SortDrawingOrder();
    }
    
    public void Update ()
    {
        if(buttonDown)
            return;
        
        if(Pulsing)
        {
            // Scale swings between 0.95 and 1.05 of OriginalSize following |sin(3t)|, so one full
            // swing takes about 1.05 seconds.
            cachedTransform.localScale = Vector2.Lerp(OriginalSize * 0.95f, OriginalSize * 1.05f, Mathf.Abs(Mathf.Sin(Time.time * 3)));
            // Passing false lets a derived type apply the new scale to this element alone.
            Transform(false);
        }
        
        if(Blinking)
        {
            // Alpha follows the same |sin(3t)| curve and is pushed to children too.
            SetAlpha(Mathf.Abs(Mathf.Sin(Time.time * 3)), true);
        }
    }

    #region interaction
    
    public void Pop(OnButtonHit callback, bool disableInputTillPop= true)
    {
        // Stopping all coroutines cancels any press animation already running.
        StopAllCoroutines();
        
        if (visible)
        {
            StartCoroutine(PopEnumerator(callback));
            
            // While set, the first HitTest overload rejects every element. Nothing in this class
            // clears it.
            if (disableInputTillPop)
                InputManager.IsButtonPressed= true;
        }
    }
    
    public IEnumerator PopEnumerator(OnButtonHit callback)
    {
        float scale = 0.0f;
        Vector3 targetSize = OriginalSize * 1.2f;

        while (scale < 1.0f)
        {
            // Each step adds at least 0.2, so each half of the pop takes at most about five
            // frames, or fewer when frames are slow.
            scale += Mathf.Max(0.2f, Time.unscaledDeltaTime * 10);
            
            cachedTransform.localScale = Vector2.Lerp(OriginalSize, targetSize, scale);
            Transform(false);
            
            yield return null;
        }

        // Lerp clamps t, so any overshoot past 1 only matters here: the shrink starts from the
        // full 1.2x size.
        scale= 1.0f;

        while (scale > 0.0f)
        {
            scale -= Mathf.Max(0.2f, Time.unscaledDeltaTime * 10);

            cachedTransform.localScale = Vector2.Lerp(OriginalSize, targetSize, scale);
            Transform(false);
            
            yield return null;
        }

        cachedTransform.localScale = OriginalSize;

        if(callback!=null)
            callback(name);
    }
    
    public void OnButtonDown()
    {
        // A repeated down is ignored. buttonDown is only set when visible, so an invisible element
        // never enters the held state, and its OnButtonUp then returns at once.
        if (buttonDown)
            return;
        
        StopAllCoroutines();
        
        if (visible)
        {
            StartCoroutine(ButtonDownEnumerator());
            buttonDown= true;
        }
    }
    
    public void OnButtonUp(OnButtonHit callback= null)
    {
        if (!buttonDown)
            return;
        
        StopAllCoroutines();
        
        if (visible)
        {
            StartCoroutine(ButtonUpEnumerator(callback));
            buttonDown= false;
        }
    }
    
    /// <summary>
    /// Starts from the full enlarged size even if the down animation was cut short by
    /// StopAllCoroutines. It yields before the first step, so the held size lasts one more frame.
    /// </summary>
    public virtual IEnumerator ButtonUpEnumerator(OnButtonHit callback)
    {
        float scale = 1.0f;
        Vector3 targetSize = OriginalSize * 1.2f;

        while (scale > 0.0f)
        {
            yield return null;
            scale -= Mathf.Max(0.2f, Time.unscaledDeltaTime * 10);

            cachedTransform.localScale = Vector2.Lerp(OriginalSize, targetSize, scale);
            Transform(false);
        }

        cachedTransform.localScale = OriginalSize;
        
        if(callback!=null)
            callback(name);
    }
    
    public virtual IEnumerator ButtonDownEnumerator()
    {
        float scale = 0.0f;
        Vector3 targetSize = OriginalSize * 1.2f;
     
        while (scale < 1.0f)
        {
            yield return null;
                
            scale += Mathf.Max(0.2f, Time.unscaledDeltaTime * 10);
            
            cachedTransform.localScale = Vector2.Lerp(OriginalSize, targetSize, scale);
            Transform(false);
        }

        // The element stays at 1.2x until OnButtonUp.
        cachedTransform.localScale = targetSize;
    }

    #endregion
    
    public void SetMatrixPosition()
    {
        cachedTransform = transform;
        // This is the inverse of WorldPosition: world x 5 with Columns 20 gives 0.25. Z is
        // dropped.
        MatrixPosition = new Vector2(cachedTransform.position.x/Panel.Columns, cachedTransform.position.y/Panel.Rows);
    }
    
    public void SetMatrixScale()
    {
        MaxScale= new Vector2(cachedTransform.lossyScale.x/Panel.Columns, cachedTransform.lossyScale.y/Panel.Rows);
    }
    
    public virtual void SetWorldPosition()
    {
        if (GetCachedComponent<CyriTiaGUIPanel>())
            return;
        
        if (FixedPosition)
            return;
        
        if(!RatioDependent){
          // Without ratio correction, the grid maps straight to world space.
          cachedTransform.position= new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth);
        }else{
            // Compares the element's height-to-width shape with the panel's aspect. Exactly 1
            // falls to the else branch and gives no shift.
            float ratio = (MaxScale.y)/(MaxScale.x)/Panel.AspectRatio;
 
            if(ratio > 1)
            {
               // For a relatively tall element the shift is on y. With MatrixPosition.y 0.8,
               // MaxScale.y 0.2, ratio 2 and localScale.y 3, it is (2-1)*3*(0.3 + 0.1) = 1.2, away
               // from the centre.
               cachedTransform.position = new Vector3( Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth).AddY((ratio - 1) * (cachedTransform.localScale.y * (MatrixPosition.y - 0.5f + MaxScale.y/ ratio * (MatrixPosition.y - 0.5f > 0 ? 1 : -1) ) ));
            }else{
               
               // Inverts the ratio so the factor stays at or above 1, then shifts x by the same
               // rule.
               ratio = 1 / ratio;
 
               cachedTransform.position = new Vector3( Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth).AddX((ratio - 1) * ( cachedTransform.localScale.x * (MatrixPosition.x - 0.5f + MaxScale.x/ ratio * (MatrixPosition.x - 0.5f > 0 ? 1 :-1) ) ) );
           }
        }
    }
    
    public void SetDefaultWorldPosition()
    {
        SetWorldPosition();
        Transform(false);
    }
    
    public virtual void SetWorldScale()
    {
        if (GetCachedComponent<CyriTiaGUIPanel>())
            return;
        
        // This ratio is the reciprocal of the one in SetWorldPosition, so both methods adjust the
        // same axis. A ratio above 1 adjusts x and anything else adjusts y.
        float ratio = Panel.AspectRatio * (MaxScale.x/MaxScale.y);
        
        
        if(!RatioDependent){
         // The target world size is taken relative to the parent's lossy scale with z as 1, so a
         // parent is required.
         cachedTransform.localScale = new Vector3( Panel.Columns * MaxScale.x, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1));
        }else if(ratio > 1){
         cachedTransform.localScale = new Vector3( Panel.Columns * MaxScale.x, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1)).DivX(ratio);
        } else {
         cachedTransform.localScale = new Vector3( Panel.Columns * MaxScale.x, Panel.Rows * MaxScale.y, -Depth).Div(cachedTransform.parent.lossyScale.SetZ(1)).MulY(ratio);
        }

             
        // This becomes the baseline for every later scale animation.
        OriginalSize= cachedTransform.localScale;
    }
    
    public void SetMatrixPositionToParent(bool x, bool y)
    {
        // Each of these copies fields from the parent and throws if the parent has no
        // CyriTiaGUIBase.
        if (cachedTransform.parent.GetComponent<CyriTiaGUIBase>()){
            if(x)
                MatrixPosition.x= cachedTransform.parent.GetComponent<CyriTiaGUIBase>().MatrixPosition.x;
            if(y)
                MatrixPosition.y= cachedTransform.parent.GetComponent<CyriTiaGUIBase>().MatrixPosition.y;
        }else{
            throw new System.Exception("There is no onederguibase attached to parent. "+ cachedGameObject.name);
        }
    }
    
    public void SetMatrixScaleToParent(bool x, bool y)
    {
        if (cachedTransform.parent.GetComponent<CyriTiaGUIBase>()){
            if(x)
                MaxScale.x = cachedTransform.parent.GetComponent<CyriTiaGUIBase>().MaxScale.x;
            if(y)
                MaxScale.y = cachedTransform.parent.GetComponent<CyriTiaGUIBase>().MaxScale.y;
            
        }else{
            throw new System.Exception("There is no onederguibase attached to parent. "+ cachedGameObject.name);
        }
    }
    
    public void SetColorToParent()
    {
        if (cachedTransform.parent.GetComponent<CyriTiaGUIBase>())
        {
            ColorTint = cachedTransform.parent.GetComponent<CyriTiaGUIBase>().ColorTint;
        }else{
            throw new System.Exception("There is no onederguibase attached to parent. "+ cachedGameObject.name);
        }
    }
    
    public Vector3 WorldPosition()
    {
       // This is the uncorrected mapping, so it matches SetWorldPosition only when no ratio shift
       // applies.
       return new Vector3(Panel.Columns * MatrixPosition.x, Panel.Rows * MatrixPosition.y, -Depth);
    }
    
    public Vector3 WorldScale()
    {
        return new Vector3(Panel.Columns * MaxScale.x, Panel.Rows * MaxScale.y, -Depth);
    }
    
    /// <summary>
    /// The callback is ignored. The hit area comes from MaxScale and the grid, not from localScale,
    /// so pulsing and ratio correction don't change it.
    /// </summary>
    public virtual bool HitTest(Vector2 mousePos, OnButtonHit callback= null)
    {
        if (!visible || !isButton || InputManager.IsButtonPressed)
            return false;

        if (CalculatePosition().Contains(mousePos))
        {
            return true;
        }

        
        return false;
    }
        
    /// <summary>
    /// Unlike the other overload, this ignores InputManager.IsButtonPressed. Only MouseUp events
    /// can hit.
    /// </summary>
    public virtual bool HitTest(Vector2 mousePos, EventType mouseevent, OnButtonHit callback= null)
    {
        if (!visible || !isButton)
            return false;

        switch (mouseevent)
        {
        case EventType.MouseUp:
            if (CalculatePosition().Contains(mousePos))
            {
                return true;
            }
            break;
        
        }
        
        return false;
    }
    
    public Rect CalculatePosition()
    {
       cachedTransform = transform;
       float width = MaxScale.x * Panel.Columns;
       float height = MaxScale.y * Panel.Rows;

       // The rectangle is centred on the transform. Position (10,5), MaxScale (0.1,0.1), Columns
       // 20 and Rows 10 give Rect(9, 4.5, 2, 1).
       return new Rect(cachedTransform.position.x - width / 2.0f, cachedTransform.position.y - height / 2.0f, width ,height);
    }
    
    public virtual void RecalculatePosition()
    {
    }

    void OnDrawGizmos()
    {
       // Draws the hit rectangle's outline in the editor at z = 0.
       Rect area = CalculatePosition();
     
        Vector2 topleft= new Vector2(area.xMin, area.yMin);
        Vector2 bottomleft= new Vector2(area.xMin, area.yMax);
        Vector2 topright= new Vector2(area.xMax, area.yMin);
        Vector2 bottomright= new Vector2(area.xMax, area.yMax);
        
        Gizmos.DrawLine(topleft, topright);
        Gizmos.DrawLine(topleft, bottomleft);
        Gizmos.DrawLine(bottomleft, bottomright);
        Gizmos.DrawLine(topright, bottomright);
    }
    
    public virtual void Move(Vector3 newPosition)
    {
        // Children get the parameterless Move, which here only recurses, so derived types can
        // refresh their own placement there.
        cachedTransform.position= newPosition;
        foreach(var element in Elements){
            element.Value.Move();
        }
    }
    
    public virtual void Translate(Vector3 translation)
    {
        cachedTransform.position= cachedTransform.position + translation;
        foreach(var element in Elements){
            element.Value.Move();
        }
    }
    
    public virtual void Move()
    {
        foreach(var element in Elements){
            element.Value.Move();
        }
    }
    
    public virtual void Transform(bool affectChildren = true)
    {
        // The base class does nothing to itself and only recurses.
        if (affectChildren)
        {
            foreach (var child in Elements.Keys)
            {
                Elements[child].Transform(affectChildren);
            }
        }
    }
    
    /// <summary>
    /// SetText, SetTexture and Switch throw NotSupportedException unless a derived type overrides
    /// them.
    /// </summary>
    public virtual void SetText(string text)
    {
        throw new System.NotSupportedException();
    }
    
    public virtual void SetTexture(string spriteName)
    {
        throw new System.NotSupportedException();
    }
    
    public virtual void SetColor(Color c)
    {}
    
    public virtual void Switch(bool on)
    {
        throw new System.NotSupportedException();
    }
    
    public virtual void Paint (bool affectChildrens)
    {
        
        
        if (firstDraw)
        {
            // Runs once, before the first layout pass.
            AssignCachedComponents();

            firstDraw = false;
        }
   
        // Scale must come first, because SetWorldPosition reads localScale for its ratio shift.
        SetWorldScale();
        SetWorldPosition();
        
        if (affectChildrens)
        {
            foreach (var child in Elements.Keys)
            {
                Elements[child].Paint(affectChildrens);
            }
        }
    }
    
    public virtual void CalculateDepth()
    {
    }
    
    public virtual void SetVisible(bool enable, bool affectChildrens = false)
    {
        // The base only forwards the call and leaves visible unchanged.
        if (affectChildrens)
        {
            foreach (var child in Elements.Keys)
            {
                Elements[child].SetVisible(enable, affectChildrens);
            }
        }
    }
    
    public virtual void OnFontRebuild()
    {
        foreach (var child in Elements.Keys)
        {
            Elements[child].OnFontRebuild();
        }
    }
    
    public virtual void SetAlpha(float alpha, bool affectChildrens = false)
    {
        if (affectChildrens)
        {
            foreach (var child in Elements.Keys)
            {
                Elements[child].SetAlpha(alpha, affectChildrens);
            }
        }
    }
    
    public virtual void SetPercentage(float percentage, SpriteAlignment alignment)
    {
    }
    
    public void SetScale(float percentage)
    {
        // Scales from OriginalSize, so 0.5 halves the laid-out size. Transform is not called.
        cachedTransform.localScale = OriginalSize * percentage;
    }
    
    public CyriTiaGUIBase AddChild (GameObject prefab, Vector3 matrixPosition, string objName = null)
    {
        // The prefab must carry a CyriTiaGUIBase. matrixPosition is used as the initial world
        // position.
        GameObject newChildObject= (GameObject)Instantiate(prefab, matrixPosition, Quaternion.identity);
        CyriTiaGUIBase cyriTiaBase= newChildObject.GetComponent<CyriTiaGUIBase>();
        
        if(objName!=null)
            newChildObject.name= objName;
        
        newChildObject.transform.parent= cachedTransform;
        // Only y is copied, so x keeps the prefab's MatrixPosition.x.
        cyriTiaBase.MatrixPosition= cyriTiaBase.MatrixPosition.SetY(matrixPosition.y);
        
        
        cyriTiaBase.SetWorldPosition();
        cyriTiaBase.SetWorldScale();
        // Paint repeats scale and then position in the order position depends on, and lays out the
        // new child's own children.
        cyriTiaBase.Paint(true);
        
        // Indexer assignment replaces an existing entry with the same name instead of throwing.
        Elements[newChildObject.name]= cyriTiaBase;
        
        return cyriTiaBase;
    }


}
