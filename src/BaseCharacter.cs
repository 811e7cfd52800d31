/*
 * Holds the combat state shared by all fighters: references to the opponent and helper components,
 * a table of power levels, HP, KI, facing and attack flags, and the current state object. The HP
 * and KI setters push every change to the hub, and an HP at or below zero goes to OnDead.
 * Power-level properties and GetHitData all read powerDataList at currentPowerIndex, so that array
 * must be filled (for example by an InitFighter override) before they are used. Most behaviour
 * methods are empty virtuals for subclasses to override.
 */
using System;
using UnityEngine;

/// <summary>
/// - BaseCharacter là lớp cơ sở cho các nhân vật, chứa các biến và hàm dùng chung.
/// Nếu cần điều khiển nhân vật từ ngoài, ta dùng lớp BaseCharacter.
/// - Quản lí thông số game như HP, KI và animation.
/// </summary> 
public class BaseCharacter : MonoBehaviour
{
    #region [HIDE IN INSPEACTOR - current target - anim - effect]
    [HideInInspector]
    public BaseCharacter _oppenent;
    public LayerMask opMask;

    [HideInInspector]
    public SpineAnimator animator;
    [HideInInspector]
    public FighterEffectSpam effectSpam;
    [HideInInspector]
    public GhostEffect ghostEffect;
    [HideInInspector]
    public AudioHandle audioHandle;
    [HideInInspector]
    public FighterMoveController2D moveHandler;
    #endregion

    #region [power data - transforms - flags]
    /// <summary>
    /// Indexed by currentPowerIndex. Index 0 is the base level, and any index above 0 turns on
    /// showPowerAura.
    /// </summary>
    protected CharacterInfo[] powerDataList; // Array contructed power level datas
    protected int currentPowerIndex; // Current power level
    protected Transform effectTransform;
    protected Transform spawnTransform;

    [HideInInspector]
    public Transform _trans;
    [HideInInspector]
    public bool isFacingRight;
    [HideInInspector]
    public bool canBeDashAtk;
    [HideInInspector]
    public bool canCounterAtk;

    protected bool dead;
    [HideInInspector]
    public bool canBeAtkCombo = true;

    public BasicState currentState;
    #endregion


    #region [main]
    public bool isDead
    {
        get
        {
            return dead;
        }
    }

    public CharacterInfo currentPowerData
    {
        get
        {
            return powerDataList[currentPowerIndex];
        }
    }

    /// <summary>
    /// Reads the slot one below the current level, so currentPowerIndex must be at least 1. At 0
    /// the array access throws.
    /// </summary>
    public CharacterInfo previousPowerData
    {
        get
        {
            return powerDataList[currentPowerIndex - 1];
        }
    }

    public bool isMaxPowerLevel
    {
        get
        {
            return currentPowerIndex == powerDataList.Length - 1;
        }
    }

    public bool showPowerAura
    {
        get
        {
            return currentPowerIndex > 0;
        }
    }
    #endregion
    #region [Shortcut attri]

    public StateID stateID
    {
        get
        {
            return currentState.ID;
        }
    }

    protected bool training;
    public bool isTraining
    {
        get
        {
            return training;
        }
    }

    protected bool canBeHit;

    #endregion
    #region [cur.stats]
    [HideInInspector]
    public Hub hub;

    protected int maxHP;
    private int hp;
    /// <summary>
    /// Any value at or below zero calls OnDead instead of updating the bar. Otherwise the hub gets
    /// hp as a fraction of maxHP: 50 of 200 gives 0.25. Needs hub assigned.
    /// </summary>
    public int HP
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
            if (hp <= 0)
                OnDead();
            else
               hub.SetHp((float)hp/ maxHP);
        }
    }

    /// <summary>
    /// Restores half of maxHP by integer division (201 gives 100) through the HP setter. If that
    /// half is 0, the setter calls OnDead first, and dead is cleared afterwards anyway.
    /// </summary>
    virtual public void Reborn()
    {
        HP = maxHP/2;
        dead = false;
    }


    protected float maxKi;
    private float ki;
    /// <summary>
    /// Unlike HP, the raw ki value is sent to the hub, not a fraction of maxKi.
    /// </summary>
    public float KI
    {
        get
        {
            return ki;
        }
        set
        {
            ki = value;
            hub.SetKi(ki);
        }
    }

    protected int defense;
    #endregion
    #region [virtual method]

    virtual public void InitFighter(CharacterInfo[] _lvPowerInfo)
    {

    }

    virtual public void StartFight()
    {

    }

    virtual public void PlayAnimation(string animName)
    {
        animator.Play(animName);
    }

    virtual public void PlaySound(SoundIndex sound)
    {
        audioHandle.PlaySound(sound);
    }

    virtual public void OnGetHit(HitData hit,Vector3 position)
    {

    }


    virtual public void hitOpponent(Vector3 position)
    {

    }

    /// <summary>
    /// Sets the bar to zero directly, because the HP setter skips the hub update for values that
    /// are not positive.
    /// </summary>
    virtual public void OnDead()
    {
        dead = true;
        hub.SetHp(0f);
    }

    virtual public void OnWin()
    {
    }

    virtual public void OnPause()
    {

    }

    virtual public void OnResume()
    {

    }
    #endregion
    #region [HitDataRelating]
    protected HitDataIndexName currentHitDataIndex;

    public void SetHitDataIndex(HitDataIndexName index)
    {
        currentHitDataIndex = index;
    }

    /// <summary>
    /// Searches the hit data of the current power level in order and returns the first entry with a
    /// matching index. Returns null when none matches, so callers must check.
    /// </summary>
    public HitData GetHitData(HitDataIndexName index)
    {
        for (int i = 0,length = currentPowerData.hitDataList.Length; i < length; ++i)
        {
            if (currentPowerData.hitDataList[i].index == index)
                return currentPowerData.hitDataList[i];
        }
        return null;
    }
    #endregion

    virtual public void AlertAI(StateID stateID)
    {
       
    }

    virtual public void AlertUltimateMove()
    {
       
    }
}
