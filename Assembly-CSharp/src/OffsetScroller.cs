/*
 * Scrolls a material's texture offset by speed per second.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{
    private Vector2 offset;
    public Vector2 speed;
    public string textureName = "_MainTex";


    // Update is called once per frame
    void Update( )
    {
        offset += speed * Time.deltaTime;
        // Taking off one whole unit keeps the offset small; for example 1.02 becomes 0.02 and
        // -1.05 becomes -0.05.
        if ( Mathf.Abs( offset.x ) > 1.0f )
        {
            offset.x -= Mathf.Sign( offset.x ) * 1.0f;
        }
        if ( Mathf.Abs( offset.y ) > 1.0f )
        {
            offset.y -= Mathf.Sign( offset.y ) * 1.0f;
        }
        renderer.material.SetTextureOffset( textureName, offset );
    }
}
