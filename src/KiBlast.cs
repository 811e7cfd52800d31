/*
 * Moves a pooled projectile straight along its right axis and raycasts each frame's step ahead
 * before moving. Hitting another ki blast destroys both; other hits deliver the owner's
 * normal-move hit data to any HitboxArea. Every hit despawns it, and the hit effect spawns at
 * despawn time.
 */
using PathologicalGames;
using UnityEngine;

public class KiBlast : BaseSkill
{
    public float moveSpeed = 500f;
    public float lifeTime = 5f;
    private Transform cachedTransform;
    /// <summary>
    /// Set by any raycast hit; lets OnDespawned tell a hit from a lifetime timeout, when no effect
    /// is shown.
    /// </summary>
    private bool hasSendHitFx; 
    private HitData hitData;
    // Use this for initialization
    void Start()
    {
        cachedTransform = transform;
    }

    private void OnSpawned(SpawnPool _spawnPool)
    {
        hasSendHitFx = false;
        // Schedules an automatic despawn after lifeTime seconds in case nothing is hit.
        _spawnPool.Despawn(transform, lifeTime);
    }

    private void OnDespawned(SpawnPool _spawnPool)
    {
        if (hasSendHitFx)
        {
            Transform hitFx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
            hitFx.position = cachedTransform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dirVector = cachedTransform.right * moveSpeed * Time.deltaTime;
        // Testing the step before applying it keeps a fast blast from passing through thin
        // colliders between frames.
        CheckCollision(dirVector);
        cachedTransform.position += dirVector;
    }
    private void CheckCollision(Vector2 step)
    {
        RaycastHit2D hit = Physics2D.Raycast(cachedTransform.position, cachedTransform.right, step.magnitude, targetMask);
        if (hit)
        {
            hasSendHitFx = true;
            if (hit.collider.CompareTag(Tag.KI_BLAST))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                owner.effectSpam.DespawnPrefab(cachedTransform);
                return;
            }
            HitboxArea hitbox = hit.collider.GetComponent<HitboxArea>();
            if (hitbox != null)
            {
                hitbox.parent.OnGetHit(hitData, cachedTransform.position);
            }
            // The blast despawns on any hit, including colliders without a hitbox.
            owner.effectSpam.DespawnPrefab(cachedTransform);
        }
    }

    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);
        hitData = owner.GetHitData(HitDataIndexName.NORMAL_MOVE);
    }

    public override void GetDestroy()
    {
        owner.effectSpam.DespawnPrefab(transform);
    }
}
