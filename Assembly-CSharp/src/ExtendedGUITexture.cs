/*
 * On Awake, cancels parent scaling of its GUITexture object, corrects one axis by the camera
 * aspect, limits the vector's length to 1 and divides by scale.
 */
using UnityEngine;
using RalroRo.Extensions;

[RequireComponent( typeof( GUITexture ) )]
public class ExtendedGUITexture : MonoBehaviour
{
    public GUITexture GuiTexture
    {
        get
        {
            return GetComponent<GUITexture>( );
        }
    }

    public Vector2 scale = Vector2.one;

    public void Awake()
    {
        Vector3 size = transform.localScale.Div( transform.lossyScale );
        // The branch follows the object's own width-to-height ratio, not the screen's.
        if ( size.x / size.y > 1.0f )
        {
            transform.localScale = Vector3.ClampMagnitude( size.DivX( Camera.main.aspect ), 1 ).Div( scale );
        }
        else
        {
            transform.localScale = Vector3.ClampMagnitude( size.MulY( Camera.main.aspect ), 1 ).Div( scale );
        }
    }
}
