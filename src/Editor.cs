/*
 * Declares the shared enums, plain data holders, Unity-serializable configuration classes,
 * sequential-layout structs and callback delegates that the rest of the game uses for fighters,
 * combat, shop, quests and Spine rendering. None of these types has methods or shared state. They
 * only carry values between other code, the Unity inspector and saved data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Enum members take implicit integer values from 0 in declaration order, so inserting or
/// reordering members changes the numbers stored for existing data; here DoubleZeni is 0 and
/// DoubleSp is 1.
/// </summary>
public enum ShopItemKind { DoubleZeni, DoubleSp }
/// <summary>
/// None is 0, so a RecoveryKind field that is never assigned reads as None.
/// </summary>
public enum RecoveryKind { None, Normal, Fast, Slow, Instant }
internal enum FighterState { Idle, Move, Attack, Hurt }
public enum HitEffectKind { Select, Back, Buy }
public enum EnemyAttackKind { Battle, Dash, Charge, Super }
/// <summary>
/// DISABLE is 0 and is therefore the default state of an unassigned ButtonState field.
/// </summary>
internal enum ButtonState { DISABLE, ACTIVE }
internal enum PushType { percent, multiply }
public enum AttackType { Face, Body }
internal enum HitPhase { Result }
public enum ShockState { None, Shocked }
public enum GrabPhase { None, Grab, Throw }
public enum GuardState { Hit, KnockBack, GetUp }
public enum ComboStage { First, Second, Third }
internal enum SpecialMoveKind { Kamehameha, MasenKo, SuperDash, Flying, Big }
internal enum RageState { Normal, Rage }
public enum ChargeState { None, Charging, Charged }

public class ZeniWallet {
    public int zeni;
}

/// <summary>
/// Holds a reward type, amount and chance with no validation; nothing here limits chance to a
/// range.
/// </summary>
internal class CasinoReward {
    public CasinoRewardType type;
    public int amount;
    public int chance;
}

/// <summary>
/// Serializable lets Unity save and show the fields, and Sequential layout keeps them in memory in
/// declaration order.
/// </summary>
[Serializable, StructLayout(LayoutKind.Sequential)]
internal struct MeshBuildOptions { public bool useClipping; public float zSpacing; public bool pmaVertexColors; public bool tintBlack; public bool calculateTangents; public bool addNormals; public bool immutableTriangles; }

/// <summary>
/// Unity serialization matches fields by name, so renaming a field such as diffcult, counter_tate
/// or transorm_rate loses values already saved under the old spelling.
/// </summary>
[Serializable]
public class EnemyAiRates { public int id; public int diffcult; public float melee_range; public float defend_move_range; public float strong_atk_range; public int defend_rate; public int counter_atk_rate; public int counter_strong_atk_rate; public int counter_counter_rate; public int counter_block_rate; public int block_counter_rate; public int melee_rate; public int atk_combo_rate; public int atk_strong_rate; public int counter_tate; public int stop_atk_rate; public int dash_counter_rate; public int dash_atk_combo_rate; public int dash_atk_strong_rate; public int dash_atk_counter_rate; public int normal_skill_rate; public int super_skill_rate; public int charge_rate; public int transorm_rate; public float action_delay; }

[Serializable]
public class SpawnPoint { public Transform prefab; public Vector3 offset; }

/// <summary>
/// Not marked Serializable, so Unity will not save it; either callback may be left null and callers
/// must check before invoking.
/// </summary>
public class DialogOptions { public string msg; public System.Action OnOptionButton; public System.Action OnBackButton; public string option; public string defaultOption; }

[Serializable, StructLayout(LayoutKind.Sequential)]
internal struct MaterialOverride { public bool overrideDisabled; public UnityEngine.Material originalMaterial; public UnityEngine.Material replacementMaterial; }

[StructLayout(LayoutKind.Sequential)]
internal struct TextureMaterialPair {
    public UnityEngine.Texture2D texture2D;
    public UnityEngine.Material material;
}

/// <summary>
/// Delegate for callbacks that receive a single string payload.
/// </summary>
internal delegate void StringCallback(string data);

public class SkillFlags {
    public bool isEndSkill;
    public bool isHitSuperSkill;
    public bool isLosehitFight;
}

[Serializable]
public class ValueHolder {
    public int Level;
}

[Serializable]
public class KnockbackSettings {
    public SoundIndex pushSound;
    public SoundIndex atkSound;
    public float moveTime;
    public float endMoveTime;
    public float endAtkTime;
    public float spdMax;
    public float friction;
}

internal class BoneVertexData {
    public int[] bones;
    public float[] vertices;
}

[StructLayout(LayoutKind.Sequential)]
internal struct TransformPair {
    public UnityEngine.Transform dest;
    public UnityEngine.Transform src;
}

public class HitFlags {
    public bool isHitOP;
    public bool isHitBlock;
}

/// <summary>
/// Serializable hit settings edited in the inspector; dame is the integer damage field, and its
/// name must stay as spelled to keep saved values.
/// </summary>
[Serializable]
public class HitData2 {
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

public class DiamondWallet {
    public int diamond;
}

/// <summary>
/// Sealed holder that pairs a fighter record list with a ShopView reference; both fields start null
/// until assigned.
/// </summary>
internal sealed class FighterListHolder { internal List<ConfigFighterRecord> fighterDataList; internal ShopView ShopViewRef; }

/// <summary>
/// Callback signature that receives a Spine SkeletonRendererInstruction.
/// </summary>
internal delegate void InstructionCallback(Spine.Unity.SkeletonRendererInstruction instruction);

[StructLayout(LayoutKind.Sequential)]
internal struct SkinSlotEntry {
    public string skin;
    public string slot;
    public string name;
}

public class GrabFlags {
    public bool isGrab;
    public bool isGrabAtk;
}

/// <summary>
/// Callback signature that receives a Spine TrackEntry.
/// </summary>
internal delegate void TrackEntryCallback(Spine.TrackEntry trackEntry);

[Serializable]
public class QuestData {
    public int id;
    public string desciption;
    public int target;
    public int reward;
    public CurrencyType reward_type;
}

[Serializable]
public class EffectSpawn {
    public Transform prefab;
    public Vector3 offset;
}

[Serializable]
public class RecoveryTiming {
    public float recoverySpd;
    public float waitTime;
    public float tranformTime;
}

/// <summary>
/// Projectile and particleFx are arrays that stay null until assigned or serialized by Unity.
/// </summary>
[Serializable]
public class ProjectileAttackData {
    public float spd;
    public float moveTime;
    public float friction;
    public float endTime;
    public float counterTime;
    public Projectile[] projectile;
    public ParticleEffect[] particleFx;
}

[Serializable]
public class KiChargeTiming {
    public float waitTime;
    public float changeTime;
    public float endTime;
    public float kiCost;
}

[Serializable]
public class ProjectileEffect {
    public Projectile projectile;
    public ParticleEffect particleFx;
    public float endTime;
    public float kiCost;
}
