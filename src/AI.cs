/*
 * Declares serializable data classes that Unity shows in the inspector to set up moves, hits,
 * guards, sounds and spawned effects; none of them has behavior of its own. Projectile and
 * ParticleEffect carry the same fields (a prefab, a creation time, an offset and an auto-destroy
 * flag) and are nested inside the move data classes.
 */
using UnityEngine;

[System.Serializable]
public class CounterStateData {
    public float spd;
    public float moveTime;
    public float friction;
    public float endTime;
    public float counterTime;

    /// <summary>
    /// Arrays, unlike the single Projectile in NormalMoveData, allow any number of projectiles and
    /// effects per counter state.
    /// </summary>
    public Projectile[] projectile;
    public ParticleEffect[] particleFx;
}

[System.Serializable]
public class DashStateData {
    public float waitTime;
    public float changeTime;
    public float endTime;
    public float kiCost;
}

[System.Serializable]
public class GuardStateData {
    public SoundIndex hitSound;
    public Transform hitPrefab;
}

[System.Serializable]
public class HitData {
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;

    public int dame;

    public Transform hitFx;
    public SoundIndex hitSound;

    public float pushForce;
    public float friction;
    public float stunTime;
    public float moveTime;
    public bool canCounter;
    public bool canBreakBlock;
}

[System.Serializable]
public class NormalMoveData {
    public Projectile projectile;
    public ParticleEffect particleFx;

    public float endTime;
    public float kiCost;
}

[System.Serializable]
public class ParticleEffect {
    public Transform prefab;
    public float timeCreate;
    public Vector3 offset;
    public bool isAutoDestroy;
}

[System.Serializable]
public class Projectile {
    public Transform prefab;
    public float timeCreate;
    public Vector3 offset;
    public bool isAutoDestroy;
}

[System.Serializable]
public class SoundData {
    public SoundIndex soundIndex;
    public AudioClip clip;

    public bool isLoop;

    /// <summary>
    /// The Range attributes only clamp the inspector sliders; values set from code are not limited,
    /// and Sound.Play copies them onto the AudioSource as they are.
    /// </summary>
    [Range(0, 1.0f)] public float volume = 0.7f;
    [Range(0.5f, 1.5f)] public float pitch = 1f;
}

[System.Serializable]
public class SuperMoveData {
    public SoundIndex pushSound;
    public SoundIndex atkSound;
    public float moveTime;
    public float endMoveTime;
    public float endAtkTime;

    public float spdMax;
    public float friction;
}

[System.Serializable]
public class UltimateMoveData {
    public Projectile projectile;
    /// <summary>
    /// Two separate arrays of effects, each holding any number of entries, sit beside the single
    /// projectile.
    /// </summary>
    public ParticleEffect[] prepareFx;
    public ParticleEffect[] auraFx;

    public float endTime;
    public float chargeEnergyTime;
    public float pushSpeed;
    public float kiCost;
}
