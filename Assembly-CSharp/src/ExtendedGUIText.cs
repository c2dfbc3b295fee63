/*
 * On Awake, rescales its GUIText object so the size field holds regardless of parent scaling, then
 * corrects one axis for screen aspect; at aspect 16/9 the x scale is divided by about 1.78.
 */
using UnityEngine;
using RalroRo.Extensions;

[RequireComponent( typeof( GUIText ) )]
public class ExtendedGUIText : MonoBehaviour
{
    public GUIText GuiText
    {
        get
        {
            return GetComponent<GUIText>( );
        }
    }

    public float size;
    public bool KeepSizeInAnyResolution = true;

    public void Awake()
    {
        transform.localScale = (transform.localScale.Div( transform.lossyScale ) * size);

        if ( Camera.main.aspect > 1.0f )
        {
            transform.localScale = transform.localScale.DivX( Camera.main.aspect );
        }
        else
        {
            transform.localScale = transform.localScale.MulY( Camera.main.aspect );
        }
    }
}
