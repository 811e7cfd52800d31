using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;


    public float scrollSpeed = 0.5F;

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        float offset = Time.time * scrollSpeed;
        // Reading .material gives this renderer its own material copy, so other sprites using the
        // same material do not scroll.
        spriteRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
