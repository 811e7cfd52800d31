/*
 * Runs an NPC's normal skill. Entering costs kiCost KI, plays one of two hand animations and
 * restarts the clock, then ExecuteState spawns the particle effect and the projectile once each
 * after their timeCreate. Once endTime passes, the AI picks what follows.
 */
using UnityEngine;

public class NPCNormalMoveState : BasicState {

    //Member-----------------------------------------------------------------
    private NpcControl      _parent;
    public NPCNormalMoveState(NpcControl fighter) { _stateID = StateID.NormalMoveStateID; _parent = fighter; }

    private bool            isLeftHand;
    private float           _runStateTime;
    private NormalMoveData  stateData;

    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    override public void LoadData() {
        stateData           = _parent.currentPowerData.normalMoveData;

        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 51);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 65);
    }

    private void SpawnParticleFX() {
        Transform added = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        added.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        added.right = _parent.GetSkillDirection();
    }

    override public bool CanEnterState() {
        // Equal KI is enough: with KI 10 and kiCost 10 the state can be entered, leaving 0.
        return _parent.KI >= stateData.kiCost;
    }

    override public void CheckNextState()
    {
        if (_runStateTime > stateData.endTime) {
            _parent.aiControl.NormalMoveThinging();
        }
    }

    private void SpawnProjectile() {
        Transform spawnEffect = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
                       
        spawnEffect.position    = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        spawnEffect.right       = _parent.GetSkillDirection();
        spawnEffect.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    override public void EnterState() {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        // isLeftHand starts false, so the first use plays Normal_Skill_1. It flips on every exit
        // or ResetMove, so the hands alternate.
        _parent.animator.Play(isLeftHand ? "Normal_Skill_0" : "Normal_Skill_1");
        isSpawnParticle = isSpawnProjectile = false;
        _runStateTime = 0;
    }

    /// <summary>
    /// Restarts the move on the other hand without leaving the state, charging kiCost again and
    /// clearing the spawn flags.
    /// </summary>
    public void ResetMove() {
        isLeftHand = !isLeftHand;
        EnterState();
    }

    override public void ExitState() {
        isLeftHand = !isLeftHand;
    }

    override public void ExecuteState() {
        // Unlike the counter state, the clock advances before the checks, so a timeCreate of 0
        // fires on the first frame.
        _runStateTime += Time.deltaTime;
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle) {
            SpawnParticleFX();
            isSpawnParticle = true;
        }
        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile) {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }
}
