using UnityEngine;
/// <summary>
/// - Có va chạm, gửi data sang parent để hiệu ứng va chạm.
/// - 1 hitbox bị va chạm 1 lần duy nhất.
/// </summary>
public class CheckAtkCollider : MonoBehaviour
{
    public LayerMask opMask = 0;
    private BaseCharacter parent;

    BoxCollider2D boxCollider;
    Transform cachedTransform;
    bool hasHit;

    private void CheckHit()
    {
        if (hasHit)
            return;
        
        // Zero direction and zero distance make this an overlap test at the current position. It
        // uses the collider's size, not its transform scale.
        RaycastHit2D hit = Physics2D.BoxCast(cachedTransform.position,boxCollider.size,cachedTransform.eulerAngles.z,Vector2.zero,0,opMask);

        if (hit && hit.collider!=null)
        {           
            parent.hitOpponent(hit.point);
            hasHit = true;
        }
    }

    void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();

        boxCollider = GetComponent<BoxCollider2D>();
        cachedTransform = transform;
    }

    void OnEnable()
    {
        // Clearing the flag on every enable lets each activation of the hitbox land exactly one
        // hit.
        hasHit = false;
    }

    void Update()
    {
        CheckHit();
    }
}
