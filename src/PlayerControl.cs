/*
 * Drives the player-controlled fighter. InitFighter sets up the components, builds every state
 * object and loads level stats, and then StartFight enters idle. Each frame, Update polls
 * InputManager and lets the current state run and choose its successor, while ChangeState handles
 * exit, enter and notifying the opponent's AI. Outgoing hits pass through hitOpponent, which picks
 * block or normal feedback and then hands the HitData to the opponent. Incoming hits arrive in
 * OnGetHit and are routed by hit type to block, counter or damage handling. HP and KI come from
 * the current power level and GameManager boosts, and PowerUpLevel moves up a level while keeping
 * damage already taken.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class PlayerControl : BaseCharacter
{
    [HideInInspector]
    public InputManager inputCtr;
    //state
    public PlayerIdleState idleState;
    public PlayerMoveState moveState;
    /// <summary>
    /// InitState allocates six slots but only creates combo steps 0 to 3, and LoadPower loads those
    /// same four indices.
    /// </summary>
    public PlayerAtkComboState[] atkComboState;
    public PlayerDashState dashState;
    public PlayerBlockState blockState;
    public PlayerCounterState counterState;
    public PlayerChargeEnergyState chargeEnergyState;
    public PlayerNormalMoveState normalMoveState;
    public PlayerUltimateMoveState ultimateMoveState;
    public PlayerSuperMoveState superMoveState;
    public PlayerHitNormalState hitNormalState;
    public PlayerHitHardState hitHardState;
    public PlayerDeadState deadState;
    public PlayerWinState winState;

    /// <summary>
    /// bắt đầu trận đánh
    /// </summary>
    public override void StartFight()
    {
        // currentState is still the NullState from InitState, so this first transition exits a
        // placeholder.
        ChangeState(idleState);
        // Depends on InitComponent having found the BODY child, so InitFighter must run before
        // StartFight.
        effectSpam.SetBodySize(effectTransform.GetComponent<BoxCollider2D>().size);
    }

    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        training = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        // chỗi khởi tạo fighter
        powerDataList = _lvPowerInfo;
        // powerDataList is assigned before InitComponent and InitState run. Components must exist
        // before InitState, because its LoadLevelPower call uses animator, effectSpam and audio
        // data.
        hub = SingletonMono<InGameGUI>.I.p1Hub;
        InitComponent();
        InitState();
    }

    /// <summary>
    /// cập nhật hướng nhìn theo kẻ địch
    /// </summary>
    public void UpdateFacingEnemy()
    {
        //cập nhật hướng nhìn
        Vector3 rotate;
        // Facing is shown by mirroring BODY's x scale. On the ground the body stays level. In the
        // air it tilts toward the opponent, and the vector is reversed when mirrored so the
        // flipped body still points at them.
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            isFacingRight = true;
            effectTransform.localScale = new Vector3(1, 1, 1);
            if (moveHandler.isGrounded) rotate = Vector3.right;
            else
            {
                rotate = _oppenent._trans.position - _trans.position;
                rotate.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            effectTransform.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.isGrounded) rotate = Vector3.right;
            else
            {
                // Example: with the opponent down-left, this vector points up-right, and under the
                // -1 x scale the body visually aims down-left.
                rotate = _trans.position - _oppenent._trans.position;
                rotate.Normalize();
            }
        }
        effectTransform.right = rotate;
    }

    /// <summary>
    /// khởi tạo state
    /// </summary>
    private void InitState()
    {
        idleState = new PlayerIdleState(this);
        moveState = new PlayerMoveState(this);
        atkComboState = new PlayerAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new PlayerAtkComboState(this, i);
        }
        dashState = new PlayerDashState(this);
        blockState = new PlayerBlockState(this);
        counterState = new PlayerCounterState(this);
        chargeEnergyState = new PlayerChargeEnergyState(this);
        normalMoveState = new PlayerNormalMoveState(this);
        ultimateMoveState = new PlayerUltimateMoveState(this);
        superMoveState = new PlayerSuperMoveState(this);
        hitNormalState = new PlayerHitNormalState(this);
        hitHardState = new PlayerHitHardState(this);
        deadState = new PlayerDeadState(this);
        winState = new PlayerWinState(this);
        LoadLevelPower();
        // Set last so the first ChangeState call has a state to exit. LoadLevelPower above does
        // not touch currentState.
        currentState = new NullState();
    }

    /// <summary>
    /// load power data for states
    /// </summary>
    private void LoadPower()
    {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();
        // Each hit entry that has an effect prefab is registered with effectSpam, so hitOpponent
        // can later spawn it through SpawnPrefab.
        int numHitData = currentPowerData.hitDataList.Length;
        for (int i = 0; i < numHitData; i++)
        {
            if (currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    /// <summary>
    /// load stat fighter theo level
    /// </summary>
    public void LoadLevelPower()
    {
        SkinChange(currentPowerData.animatorController);
        // KI is derived from the level's maxKI.
        maxKi = currentPowerData.maxKI;
        // Example: maxKI 100 starts at 100 with BoostKi, otherwise at 50.
        KI = SingletonMono<GameManager>.I.BoostKi ? maxKi : maxKi / 2f;
        // Example: maxHP 1000 becomes 1500 with BoostHp and the result is truncated to int.
        maxHP = (int)(currentPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
        HP = maxHP;
        if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && SingletonMono<GameManager>.I.currentHP > 0)
        {
            // In survival mode a carried-over HP above zero replaces the full bar, doubled under
            // BoostHp. For example, 400 becomes 800 even though the maxHP boost is only 1.5.
            HP = SingletonMono<GameManager>.I.currentHP * (SingletonMono<GameManager>.I.BoostHp ? 2 : 1);
        }
        defense = currentPowerData.def;
        LoadPower();
    }


    /// <summary>
    /// load power tăng lvl
    /// </summary>
    public void PowerUpLevel()
    {
        currentPowerIndex++;
        if (currentPowerIndex < powerDataList.Length)
        {
            // The skin is swapped only when the animator controller name differs between the two
            // levels.
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                SkinChange(currentPowerData.animatorController);
            }
            maxKi = currentPowerData.maxKI;
            maxHP = (int)(currentPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
            // HP rises by the gain in boosted max HP, so damage already taken carries over.
            // Example: without the boost, going from 1000 to 1200 max HP adds 200, taking HP from
            // 600 to 800.
            HP += maxHP - (int)(previousPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
            defense = currentPowerData.def;
            LoadPower();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            // Past the last level the index is clamped back to the final entry and no stats
            // change.
            currentPowerIndex = powerDataList.Length - 1;
        }
    }

    /// <summary>
    /// thay đổi skin
    /// </summary>
    /// <param name="skinName"></param>
    private void SkinChange(string skinName)
    {
        animator.ChangeSkin(skinName);
    }

    private void Update()
    {
        // Input and state logic run only while canBeHit is false.
        if (canBeHit)
        {
            return;
        }
        inputCtr.UpdateInput();
        currentState.ExecuteState();
        // ExecuteState runs before CheckNextState, so a transition chosen this frame takes effect
        // after the current state's work.
        currentState.CheckNextState();
    }

    /// <summary>
    /// khởi tạo các component
    /// </summary>
    private void InitComponent()
    {
        gameObject.name = "Player_" + currentPowerData.fighterName;
        _trans = transform;
        effectTransform = _trans.Find("BODY");
        // This empty child of BODY becomes spawnTransform, so CalculatorSpawnPosition offsets
        // inherit BODY's flip and rotation.
        GameObject handTargetObj = new GameObject();
        handTargetObj.transform.SetParent(effectTransform);
        handTargetObj.transform.localPosition = Vector3.zero;
        handTargetObj.transform.localScale = Vector3.one;
        spawnTransform = handTargetObj.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        inputCtr = new InputManager();
        effectTransform.Find("SPRITE").transform.localScale = new Vector3(15f, 15f, 1f);
        Vector3 localScl = effectTransform.localScale;
        // Reduces each of BODY's x and y scales to its sign (plus or minus 1) and keeps z, so
        // later facing code can set plain unit scales.
        effectTransform.localScale = new Vector3(localScl.x / Mathf.Abs(localScl.x), localScl.y / Mathf.Abs(localScl.y), localScl.z);
    }

    public override void OnWin()
    {
        ChangeState(winState);
    }

    /// <summary>
    /// dừng việc hướng theo qt
    /// </summary>
    public void StopFacingEnemy()
    {
        // Only the rotation is reset; the mirrored x scale from the last facing update stays.
        effectTransform.right = Vector3.right;
    }

    /// <summary>
    /// hồi ki theo time
    /// </summary>
    public void RecoveryKI()
    {
        // Adds a flat 5 per call.
        KI += 5;
    }

    /// <summary>
    /// chuyển trạng thái
    /// </summary>
    /// <param name="nextState"></param>
    public void ChangeState(BasicState nextState)
    {
        // Once dead is true, no further transitions happen, including to win or hit states.
        if (dead)
        {
            return;
        }
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        // The opponent is told the new state's ID on every transition.
        _oppenent.AlertAI(currentState.ID);
    }

    /// <summary>
    /// điều chỉnh vị trí và trả về tọa độ spawn
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // The offset is in BODY-local space. Example: offset (10,0,0) lands 10 units in front of
        // the fighter whichever way it faces.
        spawnTransform.localPosition = offset;
        return spawnTransform.position;
    }

    /// <summary>
    /// lấy hướng đánh
    /// </summary>
    /// <returns></returns>
    public Vector3 GetAtkDirection()
    {
        if (moveHandler.isGrounded)
        {
            // On the ground the attack is purely horizontal by facing. In the air it aims straight
            // at the opponent.
            if (isFacingRight) return _trans.right;
            return -_trans.right;
        }
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public override void hitOpponent(Vector3 position)
    {
        //check xem có lướt ko
        if(stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
        {
            // While this fighter is in its super move and the opponent is mid-combo, the hit is
            // dropped entirely: no effects and no damage are sent.
            return;
        }
        HitData _hitData = GetHitData(currentHitDataIndex);
        // No feedback is produced here; the opponent's own OnGetHit, called at the end, decides
        // the counter.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && _hitData.canCounter)
        {
            //đang trong trạng thái counter ko trúng gì hết
            //nhả đạn bắn lại op
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !_hitData.canBreakBlock)
        {
            // A blocked hit reloads the current state with the flags (false, true), while a landed
            // combo hit uses (true, false).
            AtkReloadParam param = new AtkReloadParam(false, true);
            currentState.ReloadState(param);

            //effect variale
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            // spawn effect
            if (_hitData.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(_hitData.hitFx);
                // The effect is placed 10 units from the contact point toward the opponent.
                fx.position = position + GetOpDirection() * 10;        // just hotfix
            }

            //play sound
            audioHandle.PlaySound(_hitData.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam param = new AtkReloadParam(true, false);
                currentState.ReloadState(param);
            }
        }
        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            // A super push hit always reloads the current state with no parameter, whichever
            // branch ran above.
            currentState.ReloadState(null);
        }
        // Every hit that passes the early return reaches the opponent, blocked or not, and the
        // opponent applies its own block and counter rules.
        _oppenent.OnGetHit(_hitData, position);
    }

    /// <summary>
    /// luôn hướng mặt đối diện với qt
    /// </summary>
    public void ForceFacingEnemy()
    {
        //cập nhật hướng nhìn
        Vector3 rotate;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            effectTransform.localScale = new Vector3(1, 1, 1);
            rotate = _oppenent._trans.position - _trans.position;
        }
        else
        {
            effectTransform.localScale = new Vector3(-1, 1, 1);
            rotate = _trans.position - _oppenent._trans.position;
        }
        rotate.Normalize();
        effectTransform.right = rotate;
    }

    /// <summary>
    /// hàm kích hoạt uiendgame
    /// </summary>
    public override void OnDead()
    {
        // The battle end and UI are triggered and the opponent wins before the dead state is
        // entered. ChangeState does nothing while dead is true, so it is called before
        // base.OnDead.
        SingletonMono<InGameManager>.I.BattleEnd(false);
        SingletonMono<InGameGUI>.I.ActEndFight(false);
        _oppenent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }

    /// <summary>
    /// nhận đòn từ op
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="position"></param>
    public override void OnGetHit(HitData hit, Vector3 position)
    {
        // Hit types other than these three get no state or HP handling, but they can still shake
        // the camera below.
        switch (hit.hitType)
        {
            case HitType.Normal:
                OnGetNormalHit(hit, position);
                break;
            case HitType.Hard:
                OnGetHardHit(hit, position);
                break;
            case HitType.Broken:
                OnGetBrokenHit(hit, position);
                break;
        }

        if (hit.hitDirection != HitDirection.None)
        {
            /// hotfix rung nhẹ cho dame phía mình
            // offset hotfix
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            // Vibration plays only when the player's setting is on, while the camera shake always
            // happens.
            if (SingletonMono<DataManager>.I.isVibrateOn)
            {
                MMVibrationManager.Haptic(HapticTypes.LightImpact);
            }
        }
    }

    private void OnGetNormalHit(HitData _hitData, Vector3 position)
    {
        //check hit...
        if (currentState.ID == StateID.BlockStateID)
        {
            //thoát khỏi trạng thái Block 
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && _hitData.canCounter)
        {
            //counter thay vì ăn đòn
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            // The counter strike is sent with a zero position, and this fighter takes no damage.
            _oppenent.OnGetHit(counterHit,Vector3.zero);
            currentState.ReloadState(null);
            // spawn effect
            if (counterHit.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(counterHit.hitFx);
                fx.position = position + GetOpDirection();        // just hotfix
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            // Already staggered: the state is reloaded with the new data rather than re-entered,
            // so ExitState and EnterState are skipped and the AI is not alerted again.
            OnLostHp(_hitData.dame);
            hitNormalState.hitData = _hitData;
            hitNormalState.ReloadState(null);
        }
        else
        {
            OnLostHp(_hitData.dame);
            hitNormalState.hitData = _hitData;
            ChangeState(hitNormalState);
        }
    }

    //hard hit
    private void OnGetHardHit(HitData _hitData, Vector3 position)
    {
        // Same rules as a normal hit, except a successful counter spawns no effect here.
        if (currentState.ID == StateID.BlockStateID)
        {
            //thoát khỏi trạng thái Block 
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && _hitData.canCounter)
        {
            //counter thay vì ăn đòn
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counterHit, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            OnLostHp(_hitData.dame);
            hitHardState.hitData = _hitData;
            hitHardState.ReloadState(null);
        }
        else
        {
            OnLostHp(_hitData.dame);
            hitHardState.hitData = _hitData;
            ChangeState(hitHardState);
        }
    }

    //broken
    private void OnGetBrokenHit(HitData _hitData, Vector3 position)
    {
        // A broken hit ignores block and counter: it always costs HP and uses the normal-hit
        // state.
        if (currentState.ID == StateID.HitNormalStateID)
        {
            OnLostHp(_hitData.dame);
            hitNormalState.hitData = _hitData;
            hitNormalState.ReloadState(null);
        }
        else
        {
            OnLostHp(_hitData.dame);
            hitNormalState.hitData = _hitData;
            ChangeState(hitNormalState);
        }
    }

    public override void OnResume()
    {
        // Pause and resume only touch the KI charge loop sound.
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnPause()
    {
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    /// <summary>
    /// lấy hướng đối phương
    /// </summary>
    /// <returns></returns>
    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    private void OnLostHp(int dame)
    {
        if (training)
        {
            // Training mode takes no damage at all, whatever the difficulty.
            return; //training ko dame
        }
        if (SingletonMono<DataManager>.I.saveData.gameDifficult == GameDifficult.HELL)
        {
            // Hell difficulty raises damage by 20% and truncates it: 50 becomes 60, and 13 becomes
            // 15.
            dame = (int)(dame * 1.2f);
        }
        HP -= dame;
    }
}
