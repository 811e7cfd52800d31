using PathologicalGames;
using UnityEngine;

/// <summary>
/// Flies along its right axis at moveSpeed units per second until it hits something or its lifeTime
/// runs out.
/// </summary>
public class KiBlast : BaseSkill
{
    public float moveSpeed = 500f;
    public float lifeTime = 5f;
    private Transform owner_transform;
    private bool hasSendHitFx; 
    private HitData hitData;
    // Use this for initialization
    void Start()
    {
        owner_transform = transform;
    }

    /// <summary>
    /// Clears the hit flag and schedules the despawn at lifeTime.
    /// </summary>
    private void OnSpawned(SpawnPool _spawnPool)
    {
        hasSendHitFx = false;
        _spawnPool.Despawn(transform, lifeTime);
    }

    private void OnDespawned(SpawnPool _spawnPool)
    {
        // The effect plays only when the blast hit something, not when it expired.
        if (hasSendHitFx)
        {
            Transform hitFx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
            hitFx.position = owner_transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dirVector = owner_transform.right * moveSpeed * Time.deltaTime;
        // The ray covers this frame's step before the move, so thin colliders are not skipped.
        // Example: 500 × 0.02 gives 10 units.
        CheckCollision(dirVector);
        owner_transform.position += dirVector;
    }
    private void CheckCollision(Vector2 _newDistance)
    {
        RaycastHit2D hit = Physics2D.Raycast(owner_transform.position, owner_transform.right, _newDistance.magnitude, targetMask);
        if (hit)
        {
            hasSendHitFx = true;
            // Two blasts cancel each other.
            if (hit.collider.CompareTag(Tag.KI_BLAST))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                owner.effectSpam.DespawnPrefab(owner_transform);
                return;
            }
            HitboxArea health = hit.collider.GetComponent<HitboxArea>();
            if (health != null)
            {
                health.parent.OnGetHit(hitData, owner_transform.position);
            }
            // Any hit in the mask ends the blast, even one without a hitbox.
            owner.effectSpam.DespawnPrefab(owner_transform);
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
