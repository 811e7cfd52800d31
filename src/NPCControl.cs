/*
 * Runs a computer-controlled fighter as a state machine. InitFighter gathers components and the
 * AI. InitState then builds every state object, loads the first power level's data into them and
 * leaves a NullState current until StartFight switches to idle. Each frame Update runs the current
 * state and lets it pick a successor. Incoming hits enter through OnGetHit, which routes by hit
 * type to handlers that choose block, counter or hit-reaction states; outgoing hits go through
 * hitOpponent, which sets the attacker's own reaction before passing the hit on.
 */
using System;
using UnityEngine;

public class NpcControl : BaseCharacter
{
    public NPCIdleState idleState;

    public NPCMoveState moveState;

    public NPCAtkComboState []atkComboState;

    private int atkComboIndex;

    public NPCDashState dashState;

    public NPCBlockState blockState;

    public NPCCounterState counterState;

    public NPCChargeEnergyState chargeEnergyState;

    public NPCNormalMoveState normalMoveState;

    public NPCUltimateMoveState ultimateMoveState;

    public NPCSuperMoveState superMoveState;

    public NPCHitNormalState hitNormalState;

    public NPCHitHardState hitHardState;

    public NPCDeadState deadState;

    public NPCWinState winState;

    /// <summary>
    /// Set in InitFighter from the AIControl component on the same GameObject rather than assigned
    /// in the Inspector.
    /// </summary>
    [HideInInspector]
    public AIControl aiControl;

    public void SetAtkIndex(int index)
    {
        atkComboIndex = index;
    }

    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        training = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        powerDataList = _lvPowerInfo;
        // The NPC always takes the second player's HUD slot.
        hub = SingletonMono<InGameGUI>.I.p2Hub;
        aiControl = GetComponent<AIControl>();
        aiControl.InitData();
        // InitComponent must run before InitState: LoadPower, reached from InitState, registers
        // hit effects with effectSpam, and ChangeSkin uses animator, both assigned in
        // InitComponent.
        InitComponent();
        InitState();
    }

    private void LoadPower()
    {
        // Pushes the current power level's data into the states that take it; the block, charge,
        // hit, dead and win states are not reloaded here.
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
        // Registers each non-null hit effect of this level with effectSpam so SpawnPrefab can
        // produce it when hits land; entries without an effect are skipped.
        for (int i = 0, length = currentPowerData.hitDataList.Length; i < length; i++)
        {
            if(currentPowerData.hitDataList[i].hitFx != null)
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
        }
    }

    //Init
    private void InitComponent()
    {
        name = "NPC_" + currentPowerData.fighterName;
        _trans = transform;
        effectTransform = _trans.Find("BODY");
        // An empty child of BODY at local zero; CalculatorSpawnPosition moves it to an offset and
        // reads its world position, so offsets follow BODY's mirroring and rotation.
        GameObject spawnAnchor = new GameObject();
        spawnAnchor.transform.SetParent(effectTransform);
        spawnAnchor.transform.localPosition = Vector3.zero;
        spawnAnchor.transform.localScale = Vector3.one;
        spawnTransform = spawnAnchor.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        effectTransform.Find("SPRITE").transform.localScale = new Vector3(15, 15, 1);
        // Reduces each BODY scale axis to its sign and keeps z, e.g. (-2, 3, 1) becomes (-1, 1,
        // 1), so later facing code can treat x as exactly 1 or -1.
        Vector3 bScale = effectTransform.localScale;
        effectTransform.localScale = new Vector3(bScale.x / Mathf.Abs(bScale.x), bScale.y / Mathf.Abs(bScale.y), bScale.z);
    }

    public override void OnWin()
    {
        ChangeState(winState);
    }

    public override void StartFight()
    {
        ChangeState(idleState);
        // Requires a BoxCollider2D on BODY; its size is handed to effectSpam.
        effectSpam.SetBodySize(effectTransform.GetComponent<BoxCollider2D>().size);
    }

    public void PowerUpLevel()
    {
        // The index is raised first and pulled back if it overruns, e.g. with three levels, index
        // 2 becomes 3 and is reset to 2, leaving all stats unchanged.
        currentPowerIndex++;
        if (currentPowerIndex < powerDataList.Length)
        {
            // The skin is swapped only when the animator controller differs from the previous
            // level's.
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
                ChangeSkin(currentPowerData.animatorController);
            maxKi = currentPowerData.maxKI;
            KI = KI;
            maxHP = currentPowerData.maxHP;
            // HP rises by the growth in max HP rather than refilling, e.g. HP 40 with maxHP going
            // from 100 to 150 gives HP 90.
            HP = HP + (maxHP - previousPowerData.maxHP);
            defense = currentPowerData.def;
            LoadPower();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            currentPowerIndex = powerDataList.Length - 1;
        }
    }


    private void hitByOpponent(HitData hit, Vector3 hitPosition)
    {
        // A blocked hit deals no damage; the block state is only reloaded.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            var counter = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counter, Vector3.zero);
            currentState.ReloadState(null);
            if (counter.hitFx != null)
            {
                var fx = effectSpam.SpawnPrefab(counter.hitFx);
                fx.position = hitPosition + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            deduceHP(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            deduceHP(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    private void Update()
    {
        // The state runs before it chooses its successor, and the AI alert data is reset only
        // after both.
        currentState.ExecuteState();
        currentState.CheckNextState();
        aiControl.ResetAlertData();
    }

    private void hitHardByOpponent(HitData hit, Vector3 hitPosition)
    {
        // Same routing as hitByOpponent, except that a counter spawns no effect and only an
        // ongoing hard-hit reaction is reloaded; a hard hit during a normal-hit reaction switches
        // states.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            var counter = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counter, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            deduceHP(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState(null);
        }
        else
        {
            deduceHP(hit.dame);
            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }

    public void ForceFacingEnemy()
    {
        Vector3 direction;
        Vector3 opPos = _oppenent._trans.position;
        // The subtraction order keeps direction's x non-negative; the -1 x scale does the
        // mirroring, e.g. self at (10, 5) and opponent at (0, 0) gives a mirrored BODY tilted
        // along (10, 5) normalized. Unlike UpdateFacingEnemy, this always tilts and leaves
        // isFacingRight alone.
        if (opPos.x > _trans.position.x)
        {
            effectTransform.localScale = new Vector3(1, 1, 1);
            direction = _oppenent._trans.position - _trans.position;
        }
        else
        {
            effectTransform.localScale = new Vector3(-1, 1, 1);
            direction = _trans.position - _oppenent._trans.position;
        }

        direction.Normalize();
        effectTransform.right = direction;
    }

    private void InitState()
    {
        idleState = new NPCIdleState(this);
        moveState = new NPCMoveState(this);
        // Only indices 0 to 3 are filled, matching the four combo steps loaded in LoadPower.
        atkComboState = new NPCAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }
        dashState = new NPCDashState(this);
        blockState = new NPCBlockState(this);
        counterState = new NPCCounterState(this);
        chargeEnergyState = new NPCChargeEnergyState(this);
        normalMoveState = new NPCNormalMoveState(this);
        ultimateMoveState = new NPCUltimateMoveState(this);
        superMoveState = new NPCSuperMoveState(this);
        hitNormalState = new NPCHitNormalState(this);
        hitHardState = new NPCHitHardState(this);
        deadState = new NPCDeadState(this);
        winState = new NPCWinState(this);

        // All states must exist first, because LoadLevelPower calls LoadPower, which loads data
        // into them.
        LoadLevelPower();
        // ChangeState calls ExitState on the current state, so a NullState is needed before the
        // first ChangeState in StartFight.
        currentState = new NullState();
    }

    public override void OnDead()
    {
        // In survival mode with enemies remaining, the next enemy is shown instead of ending the
        // battle and declaring the opponent the winner.
        if(SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && !SingletonMono<GameManager>.I.CheckEndSurvivalMode())
        {
            SingletonMono<InGameGUI>.I.ActShowNewEnemy();
        }
        else
        {
            _oppenent.OnWin();
            SingletonMono<InGameManager>.I.BattleEnd(true);
            SingletonMono<InGameGUI>.I.ActEndFight(true);
        }
        
        // ChangeState does nothing while dead is true, and the dead state is entered before the
        // base call.
        ChangeState(deadState);
        base.OnDead();
    }

    public override void OnGetHit(HitData hit, Vector3 position)
    {
        // Broken hits go straight to the normal reaction, skipping the block and counter checks;
        // any other hit type gets no reaction here.
        if (hit.hitType == HitType.Normal)
        {
            hitByOpponent(hit, position);
        }
        else if (hit.hitType == HitType.Hard)
        {
            hitHardByOpponent(hit, position);
        }
        else if (hit.hitType == HitType.Broken)
        {
            hitNormalByOpponent(hit, position);
        }
        // The camera shakes for any hit that has a direction, whatever its type, including blocked
        // ones.
        if(hit.hitDirection != HitDirection.None)
            SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    //public methods
    public void RecoveryKI()
    {
        // Adds a flat 5 with no cap in this method.
        KI += 5;
    }

    private void hitNormalByOpponent(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            deduceHP(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            deduceHP(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        spawnTransform.localPosition = offset;
        return spawnTransform.position;
    }

    public Vector3 GetAtkDirection()
    {
        // On the ground the attack runs horizontally, its sign taken from isFacingRight as set by
        // UpdateFacingEnemy; in the air it aims straight at the opponent.
        if (moveHandler.isGrounded)
        {
            if (isFacingRight)
                return _trans.right;
            else
                return -_trans.right;
        }
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public Vector3 GetSkillDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public override void AlertAI(StateID stateID)
    {
        aiControl.Alert(stateID);
    }

    public override void hitOpponent(Vector3 position)
    {
        // A super move that meets an opponent in a combo is dropped entirely, so the opponent
        // receives no hit.
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
            return;
        HitData hit = GetHitData(currentHitDataIndex);
        // When the opponent can counter, the attacker takes no action of its own; the opponent's
        // OnGetHit sends the counter back.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hit.canCounter)
        {
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hit.canBreakBlock)
        {
            // A blocked attack reloads the current state with a block result; spark and sound
            // follow only for combo attacks.
            var param = new AtkReloadParam(false, true);
            currentState.ReloadState(param);
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if (hit == null)
            {
                Debug.LogError(currentHitDataIndex);
            }
            if (hit.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(hit.hitFx);
                // The hit effect is placed 10 units from the contact point toward the opponent.
                fx.position = position + (GetOpDirection() * 10);
            }
            audioHandle.PlaySound(hit.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                var param = new AtkReloadParam(true, false);
                currentState.ReloadState(param);
            } 
        }
        // A push hit reloads the current state again with no parameter, whichever branch ran
        // above.
        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState(null);
        }
        // Except for the early return, the opponent always receives the hit, after the attacker's
        // reaction is set.
        _oppenent.OnGetHit(hit, position);
    }

    private void deduceHP(int deduceValue)
    {
        if (training)
            return;
        // With BoostPower on, damage is scaled by 1.3 and rounded, e.g. 10 becomes 13; in training
        // mode no HP is lost.
        HP -= Mathf.RoundToInt(deduceValue  * (SingletonMono<GameManager>.I.BoostPower? 1.3f : 1));
    }

    public override void AlertUltimateMove()
    {
        aiControl.AlertUltimateMove();
    }

    public bool IsMaxKi()
    {
        // Exact equality against maxKi.
        return KI == maxKi;
    }

    public override void OnPause()
    {
        // Only the KI charge loop sound is paused and resumed.
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public void LoadLevelPower()
    {
        // Unlike PowerUpLevel, this always applies the skin and starts with full HP and half KI,
        // e.g. max KI 100 gives KI 50.
        ChangeSkin(currentPowerData.animatorController);
        maxKi = currentPowerData.maxKI;
        KI = maxKi / 2f;
        maxHP = currentPowerData.maxHP;
        HP = maxHP;
        defense = currentPowerData.def;
        LoadPower();
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public void UpdateFacingEnemy()
    {
        Vector3 direction;
        Vector3 opPos = _oppenent._trans.position;
        // Equal x falls into the left-facing branch.
        if (opPos.x > _trans.position.x)
        {
            isFacingRight = true;
            effectTransform.localScale = new Vector3(1, 1, 1);
            // On the ground the direction is plain right on both sides, so facing comes only from
            // the scale flip; in the air BODY also tilts toward the opponent, with the subtraction
            // order keeping x non-negative.
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                direction = _oppenent._trans.position - _trans.position;
                direction.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            effectTransform.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                direction = _trans.position - _oppenent._trans.position;
                direction.Normalize();
            }
        }
        effectTransform.right = direction;
    }

    void ChangeSkin(string skinName)
    {
        animator.ChangeSkin(skinName);
    }
   
    public void ChangeState(BasicState nextState)
    {
        // Once dead is set, no state can be entered, including dead or win.
        if (dead)
            return;
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
    }

    public void StopFacingEnemy()
    {
        // Clears any tilt but keeps the mirroring set in BODY's scale.
        effectTransform.right = Vector3.right;
    }
}
