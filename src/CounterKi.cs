/*
 * Moves a projectile along its right axis every frame, raycasting the length of each step against
 * targetMask before moving so a fast shot cannot pass through a target. Any hit despawns the
 * projectile through the owner's effect pool; a ki blast hit also destroys that skill, and a
 * hitbox area hit sends the counter-attack hit data to its parent.
 */
using UnityEngine;

public class CounterKi : BaseSkill
{
    public float moveSpeed = 500f;
    public float lifeTime = 5f;
    //
    // Private
    //
    private Transform _tranform;
    private bool _isCollided;
    private HitData _hitData;

    public CounterKi()
    {
    }

    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);
        _hitData = owner.GetHitData(HitDataIndexName.COUNTER_ATK);
    }

    public override void GetDestroy()
    {
		owner.effectSpam.DespawnPrefab(base.transform);
    }

    private void CheckHit(Vector2 step)
    {
        RaycastHit2D raycastHit2D = Physics2D.Raycast(_tranform.position, _tranform.right, step.magnitude, targetMask);
        if (raycastHit2D)
        {
            _isCollided = true;
            if (raycastHit2D.collider.CompareTag(Tag.KI_BLAST))
            {
                raycastHit2D.collider.GetComponent<BaseSkill>().GetDestroy();
                owner.effectSpam.DespawnPrefab(_tranform);

				return;
            }
            var hitboxArea = raycastHit2D.collider.GetComponent<HitboxArea>();
            if (hitboxArea != null)
            {
                hitboxArea.parent.OnGetHit(_hitData, _tranform.position);
            }
            owner.effectSpam.DespawnPrefab(_tranform);
        }
    }

    private void Update()
    {
        // The step is scaled by frame time; at 500 units per second and 0.02 s per frame it is 10
        // units, and the ray covers exactly that span.
        Vector3 step = _tranform.right * moveSpeed * Time.deltaTime;
        CheckHit(step);
        _tranform.position += step;
    }

    private void Start()
    {
		_tranform = transform;
    }
}
