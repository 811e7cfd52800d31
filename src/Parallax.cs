using UnityEngine;

public class Parallax : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;
    public float speed = 0.5F;

    private Vector2 offset = new Vector2(0, 0);
    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        // The offset comes from total scene time and is never wrapped; speed 0.5 gives 5 after 10
        // s. The texture needs Repeat wrap mode to tile.
        offset.x = Time.time * speed;
        spriteRenderer.material.mainTextureOffset = offset;
    }
}
