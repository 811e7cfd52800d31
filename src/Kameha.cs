/*
 * Drives a beam skill that grows from startPoint toward endPoint at a push speed, damages hitboxes
 * in its path and can clash with an opposing beam. StartSkill resets state and lays out the
 * minimum beam through SetBeam. After that, each Update runs Shrink, which recomputes length,
 * collider and middle-sprite stretch, and then CheckCollision, which overlap-tests the beam area.
 * During a clash each beam feeds its push speed into the other through OppenentPushSpeed, and the
 * net difference moves the end point. Update stops working once isImpacted is set by the final
 * hit.
 */
using PathologicalGames;
using System;
using UnityEngine;

public class Kameha : BaseSkill
{
    /// <summary>
    /// Base growth rate in world units per second; copied into currentPushSpeed on every
    /// StartSkill.
    /// </summary>
    public float moveSpeed = 1f;
    /// <summary>
    /// +1 or -1, taken from the sign of localScale.x in SetBeam; flips startPoint.right so the beam
    /// extends the way the object faces.
    /// </summary>
    private float direction = 1f;
    private Transform cachedTransform;
    /// <summary>
    /// Thickness of both box casts; the cast width comes from the beam length.
    /// </summary>
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;
    private Vector2 offset = new Vector2(0f, 0f);
    private Vector2 startMidPointScale = new Vector2(1f, 1f);

    /// <summary>
    /// Starts at moveSpeed and is raised by each OwnerPushSpeed call until the next StartSkill.
    /// </summary>
    private float currentPushSpeed;
    private float currentLenght;
    /// <summary>
    /// Overwritten by the opposing beam through OppenentPushSpeed and cleared at the end of every
    /// Shrink, so it must be resent each frame to keep acting.
    /// </summary>
    private float opponentPushSpeed;

    /// <summary>
    /// A quarter of each sprite's pixel width, measured once and used as world lengths for the beam
    /// caps and the middle segment.
    /// </summary>
    private float startSize;
    private float midSize;
    private float endSize;

    private SpriteRenderer midSprite;
    private BoxCollider2D beamCollider;
    private SpawnPool spawnPool;
    private bool isImpacted;

    private HitData ulLoopHitData;
    private HitData ulEndHitData;
    private float lastHitTime;
    private int hitCount;
    /// <summary>
    /// hasHitEnemy marks the first beam contact; hasSendSkillProgress is set only if that contact
    /// began a clash, and it lets later frames keep pushing.
    /// </summary>
    private bool hasHitEnemy;
    private bool hasSendSkillProgress;

    private void Start()
    {
        cachedTransform = transform;
    }

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);
        ulEndHitData = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        ulLoopHitData = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);
        // beamCollider doubles as the "already cached" flag, so sizes and components are looked up
        // only on the first start of a pooled instance.
        if (beamCollider == null)
        {
            midSprite = midPoint.GetComponent<SpriteRenderer>();
            startSize = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            midSize = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            endSize = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4;
            beamCollider = GetComponent<BoxCollider2D>();
        }
        currentPushSpeed = moveSpeed;
        opponentPushSpeed = 0;
        lastHitTime = 0;
        hitCount = 0;
        isImpacted = false;
        hasHitEnemy = false;
        hasSendSkillProgress = false;
        SetBeam();
    }

    public override void OwnerPushSpeed(float speed)
    {
        currentPushSpeed += speed;
    }
    private void Shrink()
    {
        Vector3 dirVector = startPoint.right * direction;
        // Net speed sets growth, e.g. own speed 1 against opponent 3 gives (1 - 3) * deltaTime, so
        // the beam loses 2 units per second.
        currentLenght += (currentPushSpeed - opponentPushSpeed) * Time.deltaTime;
        // Places the tip one unit short of the full length, unlike SetBeam, which uses the full
        // length.
        endPoint.position = startPoint.position + dirVector * (currentLenght - 1f);
        Vector2 newSize = beamCollider.size;
        newSize.x = currentLenght;
        beamCollider.size = newSize;
        newSize.y = 0;
        newSize.x /= 2;
        // The offset is half the length on x and 0 on y, so the collider, which is sized to the
        // full length, runs from the start point forward instead of being centred on it.
        beamCollider.offset = newSize;
        Vector3 midScaleTemp = midPoint.localScale;
        // Stretches the middle sprite over whatever the caps leave, e.g. length 40 with caps 8 and
        // 8 and midSize 4 gives scale 6; the same value tiles its texture below.
        midScaleTemp.x = (currentLenght - startSize - endSize) / midSize;
        midPoint.localScale = midScaleTemp;

        startMidPointScale.x = midScaleTemp.x;
        midSprite.material.mainTextureScale = startMidPointScale;
        offset.x = Time.time * -5;
        opponentPushSpeed = 0;

        // When the beam has been pushed back below its two caps, the owner's state is reloaded.
        if (currentLenght < startSize + endSize)
        {
            SuperSkillReloadParam param = new SuperSkillReloadParam(true, true, true);
            owner.currentState.ReloadState(param);
        }
    }

    private void SetBeam()
    {
        direction = transform.localScale.x > 0 ? 1 : -1;
        // The shortest beam is the two caps touching, with the middle segment reset to scale 1.
        currentLenght = startSize + endSize;
        endPoint.position = startPoint.position + startPoint.right * direction * currentLenght;
        Vector2 newSize = beamCollider.size;
        newSize.x = currentLenght;
        beamCollider.size = newSize;
        newSize.y = 0;
        newSize.x /= 2;
        beamCollider.offset = newSize;
        Vector3 midScaleTemp = midPoint.localScale;
        midScaleTemp.x = 1;
        midPoint.localScale = midScaleTemp;
    }
    private void Update()
    {
        if (isImpacted)
        {
            return;
        }
        Shrink();
        CheckCollision();
    }

    private void OnSpawned(SpawnPool _spawnPool)
    {
        spawnPool = _spawnPool;
    }

    public override void OppenentPushSpeed(float speed)
    {
        opponentPushSpeed = speed;
    }
    private void CheckCollision()
    {
        // Casting with zero direction and distance makes this an overlap test of a box spanning
        // start to end, rotated like startPoint.
        Vector3 center = (startPoint.position + endPoint.position) / 2;
        float distance = Vector3.Distance(startPoint.position, endPoint.position);
        Vector2 newSize = new Vector2(distance, height);
        RaycastHit2D[] hits = Physics2D.BoxCastAll(center, newSize, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int length = hits.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (hits[i].transform.Equals(cachedTransform))
                {
                    continue;
                }
                // Small ki blasts are destroyed on contact and do not stop the beam.
                if (hits[i].collider.CompareTag(Tag.KI_BLAST))
                {
                    hits[i].collider.GetComponent<BaseSkill>().GetDestroy();
                    continue;
                }
                else if (hits[i].collider.CompareTag(Tag.KI_BEAM))
                {
                    BaseSkill opponentKameha = hits[i].collider.GetComponent<BaseSkill>();                    
                    if (opponentKameha != null)
                    {
                        // Once a clash has started, every later frame resends this beam's push
                        // speed and skips the rest of the hits.
                        if (hasHitEnemy)
                        {
                            if (hasSendSkillProgress)
                            {
                                opponentKameha.OppenentPushSpeed(currentPushSpeed);
                                break;
                            }
                        }
                        else
                        {
                            hasHitEnemy = true;
                            // Checks that both beams still have a hitbox ahead of them. If they
                            // don't, hasHitEnemy stays set without a clash, so this beam never
                            // clashes with it later.
                            if (opponentKameha.CanHitOppenent() && CanHitOppenent())
                            {
                                hasSendSkillProgress = true;
                                opponentKameha.OppenentPushSpeed(currentPushSpeed);
                                SuperSkillReloadParam reloadParam = new SuperSkillReloadParam(false,true, false);
                                owner.currentState.ReloadState(reloadParam);
                                break;
                            }
                        }
                    }
                }
                // Also reached by beam colliders that did not break above, so they are checked for
                // a hitbox too.
                HitboxArea hitbox = hits[i].collider.GetComponent<HitboxArea>();
                if (hitbox != null)
                {
                    //normal attack
                    if (hitCount < 5)
                    {
                        // Loop hits need more than 0.15 seconds between them and stop after five.
                        // Because lastHitTime updates, a second hitbox in the same frame is
                        // skipped.
                        if (Time.time - lastHitTime > 0.15f)
                        {
                            hitCount++;
                            lastHitTime = Time.time;
                            hitbox.parent.OnGetHit(ulLoopHitData, hits[i].point);
                            Transform hitFx = owner.effectSpam.SpawnPrefab(ulLoopHitData.hitFx);
                            hitFx.position = hits[i].point;
                        }
                    }
                    else
                    {
                        // Once five loop hits have landed, the next hitbox contact deals the end
                        // hit regardless of timing and freezes the beam through isImpacted.
                        isImpacted = true;
                        hitbox.parent.OnGetHit(ulEndHitData, hits[i].point);
                        Transform hitFx = owner.effectSpam.SpawnPrefab(ulEndHitData.hitFx);
                        hitFx.position = hits[i].point;
                        SuperSkillReloadParam reloadParam = new SuperSkillReloadParam(true, false, false);
                        owner.currentState.ReloadState(reloadParam);
                    }
                }
            }
        }
    }

    public override bool CanHitOppenent()
    {
        Vector3 dirVector = startPoint.right * direction;
        Vector3 startPos = startPoint.position;
        // The cast box is 2000 wide and centred 1000 ahead, so it covers the full span from
        // startPoint to 2000 units forward.
        Vector3 endPos = startPos + dirVector * 1000;
        Vector2 newSize = new Vector2(2000, height);
        RaycastHit2D[] hits = Physics2D.BoxCastAll(endPos, newSize, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int length = hits.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (hits[i].transform.Equals(cachedTransform))
                {
                    continue;
                }
                //skill projectile
                if (hits[i].collider.CompareTag(Tag.KI_BLAST))
                {
                    continue;
                }
                //skill projectile
                if (hits[i].collider.CompareTag(Tag.KI_BEAM))
                {
                    continue;
                }

                //normal attack
                HitboxArea hitbox = hits[i].collider.GetComponent<HitboxArea>();
                // Returns true on the first collider with a hitbox, ignoring this beam and all
                // projectiles.
                if (hitbox != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
