/*
 * Base skill component whose virtual hooks do nothing here; StartSkill records the owner and
 * builds the target mask.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
    protected BaseCharacter owner;
    public LayerMask targetMask;

    public virtual void StartSkill(BaseCharacter owner_)
    {
        owner = owner_;
        // The mask covers this object's own layer, and the next line adds the owner's opMask
        // layers.
        targetMask = 1 << this.gameObject.layer;
        targetMask = targetMask | owner.opMask;
    }

    public virtual void OwnerPushSpeed(float speed)
    {

    }

    public virtual void OppenentPushSpeed(float speed)
    {

    }

    public virtual bool CanHitOppenent()
    {
        return false;
    }

    public virtual void GetDestroy()
    {

    }
}
