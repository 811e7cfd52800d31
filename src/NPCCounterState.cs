/*
 * Drives an NPC's counter move in two phases. EnterState starts a preparation phase that slides
 * the NPC along its attack direction with decaying speed, and ends the AI task after endTime
 * unless ReloadState switches the state into the active phase. In the active phase, projectiles
 * and particle effects from counterStateData are spawned as their timeCreate passes, and after
 * counterTime the AI chooses the follow-up. LoadData must run before EnterState, since it fills
 * stateData and registers every prefab with the effect pool.
 */
#region

using System;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

public class NPCCounterState : BasicState {
    //******************************************************************************
    // Member
    //******************************************************************************

    private NpcControl                          _parent;
    public NPCCounterState(NpcControl fighter) { _stateID = StateID.CounterStateID; _parent = fighter; }
    private float                               _runStateTime;
    private float                               _counterSpeed;
    /// <summary>
    /// Captured once in EnterState, so the slide keeps its heading even if the NPC's facing changes
    /// later.
    /// </summary>
    private Vector2                             _counterDirection;
    private Boolean                             counterActive;
    private CounterStateData                    stateData;
    /// <summary>
    /// Number of projectile entries already spawned; with ascending times it also marks the next
    /// entry due.
    /// </summary>
    private int                                 spawnProjectileIndex;
    private int                                 spawnFXIndex;

    override public void LoadData() {
        stateData               = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }

    //------------------------------------------------------------------
    private void              SpawnFX(int _index) {
        var spawnParticle = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        spawnParticle.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        spawnParticle.right = _parent.GetAtkDirection();
    }

    /// <summary>
    /// Switches to the active phase. The clock restarts, so counterTime and each timeCreate are
    /// measured from this call. The spawn counters are reset only in EnterState, not here.
    /// </summary>
    override public void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive           = true;
        _runStateTime           = 0;
        _parent.animator.Play("Push");
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.StopGhostFx();
    }

    override public void EnterState() {
        _parent.canCounterAtk   = true;

        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);

        counterActive           = false;
        _runStateTime           = 0;
        spawnProjectileIndex    = 0;
        spawnFXIndex            = 0;
        _counterSpeed           = stateData.spd;
        _counterDirection       = _parent.GetAtkDirection();
    }

    private void SpawnProjectile( int _index ) {
        Transform   spawnEffect = _parent.effectSpam.SpawnPrefab( stateData.projectile[_index].prefab );
        spawnEffect.position = _parent.CalculatorSpawnPosition( stateData.projectile[_index].offset );
        spawnEffect.right = _parent.GetAtkDirection();
        // The prefab must carry a BaseSkill component, and StartSkill receives the NPC.
        spawnEffect.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    override public void CheckNextState()
    {
        if (counterActive) {
            if (_runStateTime > stateData.counterTime) {
                _parent.aiControl.CounterThinging();
            }
        }
        else if (_runStateTime > stateData.endTime) {
            _parent.aiControl.EndCurrentTask();
        }
    }

    //------------------------------------------------------------------
    override public void ExecuteState() {
        if (counterActive) {
            // Entries in ascending timeCreate order, each spawned once.
            int projectileCount = stateData.projectile.Length;
            for (int projIndex = 0; projIndex < projectileCount; projIndex++) {
                // Example with times 0.1 and 0.3: at 0.2 entry 0 spawns and the counter becomes 1;
                // at 0.4 entry 0 fails 1 <= 0 and entry 1 spawns. If both are due in one frame,
                // both spawn, because the counter rises inside the loop.
                if (stateData.projectile[projIndex].timeCreate < _runStateTime && spawnProjectileIndex <= projIndex) {
                    SpawnProjectile(projIndex);
                    spawnProjectileIndex++;
                }
            }
            for (int i = 0; i < stateData.particleFx.Length; i++) {
                if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i) {
                    SpawnFX(i);
                    spawnFXIndex++;
                }
            }
        }
        else if (_runStateTime < stateData.moveTime) {
            _parent.moveHandler.moveATK(_counterDirection * _counterSpeed * Time.deltaTime);
            // Speed decays per frame, not per second: with spd 10 and friction 0.9, the first
            // frame moves 10 * deltaTime and the next moves 9 * deltaTime.
            _counterSpeed *= stateData.friction;
        }
        else {
            _parent.ghostEffect.StopGhostFx();
        }
        // The clock advances after the checks, so the first frame runs at 0. Because the
        // comparison is strict, an entry with timeCreate 0 waits one frame.
        _runStateTime += Time.deltaTime;
    }

    //------------------------------------------------------------------
    override public void ExitState() {
        // Clears the flag set in EnterState and stops the ghost trail in case the state is left
        // mid-slide.
        _parent.canCounterAtk   = false;
        _parent.ghostEffect.StopGhostFx();
    }

    private void AddPrefabs() {
        int fxCount = stateData.particleFx.Length;
        for (int fxIndex = 0; fxIndex < fxCount; fxIndex++) {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[fxIndex].prefab, 1, 5);
        }
        foreach (Projectile projectile in stateData.projectile) {
            _parent.effectSpam.AddNewPrefab(projectile.prefab, 1, 5);
        }
    }
}
