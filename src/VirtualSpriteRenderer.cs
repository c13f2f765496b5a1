/*
 * Copies a SpriteRenderer's drawing state into plain fields when constructed, so afterwards only
 * the sprite reference is still shared with the source.
 */
using UnityEngine;

//虚拟SR，复制SR的必要属性，但提前销毁SR组件
public class VirtualSpriteRenderer
{
    //source
    public Sprite sprite;
    public int sortingLayerID;
    public string sortingLayerName = string.Empty;
    public int sortingOrder;
    public Color color;
    public Material material;
    public bool flipX;
    public bool flipY;
    public VirtualSpriteRenderer(SpriteRenderer spriteRenderer)
    {
        sprite = spriteRenderer.sprite;
        sortingLayerID = spriteRenderer.sortingLayerID;
        sortingLayerName = spriteRenderer.sortingLayerName;
        sortingOrder = spriteRenderer.sortingOrder;
        flipX = spriteRenderer.flipX;
        flipY = spriteRenderer.flipY;
        // The material is built from sharedMaterial as a new instance, so changing it leaves the
        // shared material untouched.
        material = new Material(spriteRenderer.sharedMaterial);
        color = spriteRenderer.color;
    }
}
