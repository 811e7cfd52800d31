/*
 * Spawns a fighter's visual effects, such as auras, ki charge smoke, jump, dash, smoke, ground
 * smash, block and a super aura, from the shared "InGameEffect" spawn pool and places them
 * relative to the fighter. Init must run before any other call. It caches the first child as the
 * body root and that root's "SPRITE" child as the aura anchor, creates a movable helper point
 * under the root, and registers a pool for each configured prefab. Most spawners place their
 * effect by moving the helper point to a local offset and reading its world position, so offsets
 * follow the body's rotation and scale. Aura-style effects go into one shared list, so a single
 * hide call returns them all to the pool.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class FighterEffectSpam : MonoBehaviour
{
    //Ghost
    [Header("Shost Prefabs Object")]
    public Transform ghostPrefab;

    //Aura
    [Header("Aura Prefabs Object")]
    public FighterEffectItem auraPrefab;
    public FighterEffectItem chargeKiGround1Prefab;
    public FighterEffectItem chargeKiGround2Prefab;

    [Header("Tranform Aura Prefabs Object")]
    public FighterEffectItem tranformAuraPrefab;

    [Header("Super Aura Object")]
    public FighterEffectItem superAuraFx;

    [Header("Move Prefabs Object")]
    public FighterEffectItem jumpFXPrefab;
    public FighterEffectItem moveFXPrefab;
    public FighterEffectItem smokeFXPrefab;


    [Header("Hit Prefabs Object")]
    public FighterEffectItem groundSmash;
    public FighterEffectItem blockFxPrefab;

    /// <summary>
    /// Taken from PoolManager in Init; every spawn and despawn in this class goes through it.
    /// </summary>
    private SpawnPool prefabPool;
    /// <summary>
    /// First child of this object. Offsets and aura rotation come from it, and the super aura is
    /// parented to it.
    /// </summary>
    private Transform targetTransform;
    /// <summary>
    /// Child of the body root named "SPRITE"; auras are centred on its position.
    /// </summary>
    private Transform pointBeImpact;
    /// <summary>
    /// Helper point created in Init under the body root. CalculatorSpawnPosition moves it, so its
    /// position only matches a given offset right after that call.
    /// </summary>
    private Transform hitEffectPoint;
    /// <summary>
    /// Scale factor applied to auras and the super aura, set by SetBodySize; it stays (1,1,1) until
    /// then.
    /// </summary>
    private Vector3 itemSize = Vector3.one;
    private AudioHandle gameAudio;
    /// <summary>
    /// Auras and ground charge smoke currently shown by ShowAura or ShowAuraTranform; hiding
    /// through either method despawns everything in it.
    /// </summary>
    private List<Transform> cacheSpawnItems;

    public void SpawnBlockFX(Vector3 position)
    {
        // Placed at the given world position; the item's offset is not used.
        var fx = prefabPool.Spawn(blockFxPrefab.prefab);
        fx.position = position;
    }
    public void ActiveSuperAuraFX()
    {
        // Created with Instantiate instead of the pool, so it is never despawned here. After
        // positioning it becomes a child of the body root and keeps its world pose.
        var fx = Instantiate(this.superAuraFx.prefab.gameObject);
        // Called only to move the helper point to the offset; the position is read back from the
        // point on the next line.
        CalculatorSpawnPosition(superAuraFx.offset);

        fx.transform.position = hitEffectPoint.position;
        fx.transform.rotation = hitEffectPoint.rotation;
        fx.transform.localScale = Vector3.Scale(fx.transform.localScale, itemSize);
        fx.transform.SetParent(targetTransform);
    }


    //AURA
    public void ShowAura(bool isShow, bool isOnGround, Color auraColor)
    {
        if (isShow)
        {
            // The start sound plays once, and the loop keeps going until hiding stops it smoothly.
            gameAudio.PlaySound(SoundIndex.KI_CHARGE_START);
            gameAudio.PlaySound(SoundIndex.KI_CHARGE_LOOP);

            Transform auraInstance = prefabPool.Spawn(auraPrefab.prefab);
            auraInstance.GetComponent<SpriteRenderer>().color = auraColor;
            auraInstance.position = pointBeImpact.position;
            auraInstance.localRotation = targetTransform.localRotation;
            // Based on the prefab's own scale, not the spawned instance's, so a reused pooled
            // instance does not compound scaling. For example, prefab (1,1,1) with body size
            // (2,3,1) gives (2,3,1).
            auraInstance.localScale = Vector3.Scale(auraPrefab.prefab.localScale, itemSize);
            cacheSpawnItems.Add(auraInstance);

            //Hap ki cham dat
            if (isOnGround)
            {
                //1
                Transform KiSmoot1 = prefabPool.Spawn(chargeKiGround1Prefab.prefab);
                // Ground smoke uses each item's own offset from the body root, unlike the aura,
                // which sits on the sprite point.
                KiSmoot1.position = CalculatorSpawnPosition(chargeKiGround1Prefab.offset);
                cacheSpawnItems.Add(KiSmoot1);

                //2
                Transform KiSmoot2 = prefabPool.Spawn(chargeKiGround2Prefab.prefab);
                KiSmoot2.position = CalculatorSpawnPosition(chargeKiGround2Prefab.offset);
                cacheSpawnItems.Add(KiSmoot2);
            }

        }
        else
        {
            gameAudio.StopSoundSmooth(SoundIndex.KI_CHARGE_LOOP);
            // Despawns items from both aura methods because they share this list. The list is then
            // cleared, so a second hide loops over nothing.
            for (int i = 0, count = cacheSpawnItems.Count; i < count; i++)
            {
                prefabPool.Despawn(cacheSpawnItems[i]);
            }

            cacheSpawnItems.Clear();

        }
    }


    //MOVE SMOKE
    public void SpawnSmokeFX()
    {
        var fx = prefabPool.Spawn(smokeFXPrefab.prefab);
        fx.position = CalculatorSpawnPosition(smokeFXPrefab.offset);
    }

    //SPAWN EFFECT CHARACTER

    public Transform SpawnFromPool(Transform prefab)
    {
        return prefabPool.Spawn(prefab);
    }
    public void DespawnPrefab(Transform prefab)
    {
        prefabPool.Despawn(prefab);
    }


    /// <summary>
    /// Returns the instance to the pool after the given delay instead of at once.
    /// </summary>
    public void Despawn(Transform prefab, float time)
    {
        prefabPool.Despawn(prefab, time);
    }

    /// <summary>
    /// Despawns each item but leaves the caller's list unchanged.
    /// </summary>
    public void DespawnPrefabs(List<Transform> prefabs)
    {
        for (int i = 0, count = prefabs.Count; i < count; i++)
        {
            prefabPool.Despawn(prefabs[i]);

        }
    }


    public void ShowAuraTranform(bool isShow, Color auraColor)
    {
        if (isShow)
        {
            Transform auraInstance = prefabPool.Spawn(tranformAuraPrefab.prefab);
            auraInstance.GetComponent<SpriteRenderer>().color = auraColor;
            auraInstance.position = pointBeImpact.position;
            auraInstance.localRotation = targetTransform.localRotation;
            auraInstance.localScale = Vector3.Scale(tranformAuraPrefab.prefab.localScale, itemSize);
            cacheSpawnItems.Add(auraInstance);
        }
        else
        {
            // Same shared list as ShowAura, so this also removes a ki aura and ground smoke that
            // are showing, but it does not stop the charge loop sound.
            for (int i = 0, count = cacheSpawnItems.Count; i < count; i++)
            {
                prefabPool.Despawn(cacheSpawnItems[i]);
            }

            cacheSpawnItems.Clear();

        }
    }
    public void AddNewPrefab(Transform prefab,
        int preloadAmount = 1,
        int limitAmount = 1)
    {
        AddNewPrefab_(prefab, preloadAmount, limitAmount);
    }

    //JUMP
    public void SpawnJumpFX()
    {
        gameAudio.PlaySound(SoundIndex.JUMP);
        var fx = prefabPool.Spawn(jumpFXPrefab.prefab);
        fx.position = CalculatorSpawnPosition(jumpFXPrefab.offset);
    }

    //DASH
    public void SpawnMoveFX(bool isFlip)
    {
        var fx = prefabPool.Spawn(moveFXPrefab.prefab);
        fx.position = CalculatorSpawnPosition(moveFXPrefab.offset);
        // flipX is set on every spawn, so a reused pooled instance never keeps the previous
        // direction.
        fx.GetComponent<SpriteRenderer>().flipX = isFlip;
    }


    //PRIVATE FUNCTION
    private void AddNewPrefab_(Transform prefab,
                        int preloadAmount = 1,
                        int limitAmount = 1)
    {
        // A pool is created only if the spawn pool has none under the prefab's name; an existing
        // pool keeps its settings.
        if (!prefabPool.prefabPools.ContainsKey(prefab.name))
        {
            PrefabPool pool = new PrefabPool(prefab);
            pool.preloadAmount = preloadAmount;
            // Despawned instances are kept rather than culled, so preloaded copies stay available
            // for reuse.
            pool.cullDespawned = false;
            prefabPool.CreatePrefabPool(pool);
        }
    }

    public void SpawnGroundSmashFX()
    {
        var fx = prefabPool.Spawn(groundSmash.prefab);
        fx.position = CalculatorSpawnPosition(groundSmash.offset);
    }

    /// <summary>
    /// Adds the offset in world space, ignoring the body root's rotation and scale. For example, a
    /// root at x = 5 scaled to x = -1 with offset (1,0,0) gives x = 6 here but x = 4 from
    /// CalculatorSpawnPosition.
    /// </summary>
    public Vector3 CalculatorSpawnPosition2(Vector3 offset)
    {
        return targetTransform.position + offset;
    }

    // The auras are made for a body of one unit and are scaled to this one.
    public void SetBodySize(Vector3 body)
    {
        // Z is forced to 1, so the body's depth never squashes or stretches the flat effects.
        itemSize = new Vector3(body.x, body.y, 1f);
    }
    public void Init()
    {
        cacheSpawnItems = new List<Transform>();
        gameAudio = GetComponent<AudioHandle>();
        targetTransform = transform.GetChild(0);
        // Find returns null if there is no child named "SPRITE", and the aura methods then fail
        // when they read its position.
        pointBeImpact = targetTransform.Find("SPRITE");
        //effectPoint
        GameObject hitEffPoint = new GameObject("SpamEffPoint");
        hitEffPoint.transform.SetParent(targetTransform);
        // Starts at zero local offset, so its default position matches the body root.
        hitEffPoint.transform.localPosition = Vector3.zero;
        hitEffPoint.transform.localScale = new Vector3(1, 1, 1);
        hitEffectPoint = hitEffPoint.transform;

        // The pool named "InGameEffect" must already exist in PoolManager when Init runs.
        prefabPool = PoolManager.Pools["InGameEffect"];

        //Create new Prefab pool
        AddNewPrefab(ghostPrefab, 10, 30);
        AddNewPrefab(auraPrefab.prefab);
        AddNewPrefab(tranformAuraPrefab.prefab);
        AddNewPrefab(chargeKiGround1Prefab.prefab);
        AddNewPrefab(chargeKiGround2Prefab.prefab);
        //FXs
        AddNewPrefab(jumpFXPrefab.prefab, limitAmount: 5);
        AddNewPrefab(smokeFXPrefab.prefab, limitAmount: 20);
        AddNewPrefab(moveFXPrefab.prefab, limitAmount: 20);
        AddNewPrefab(groundSmash.prefab);
        AddNewPrefab(blockFxPrefab.prefab, limitAmount: 10);
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // The offset is local to the body root, so it follows the root's rotation and scale. The
        // helper point stays at this offset after the call.
        hitEffectPoint.localPosition = offset;
        return hitEffectPoint.position;
    }

    /// <summary>
    /// Identical to SpawnFromPool.
    /// </summary>
    public Transform SpawnPrefab(Transform prefab)
    {
        return prefabPool.Spawn(prefab);
    }
}
