using UnityEngine;

public class RampaScrolling : MonoBehaviour {
    float offset;
    // Update is called once per frame
    void Update()
    {
        // Follows the shared field speed. The offset is never wrapped.
        offset += Time.deltaTime * BaseFieldObject.speed *0.022f;
        gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset,0));
    }
}
