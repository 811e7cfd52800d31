/*
 * Ki-blast skill. LoadData registers the projectile and particle prefabs. EnterState pays kiCost
 * and plays one of two hand animations. ExecuteState spawns the particle effect and the projectile
 * once each as their creation times pass, and the state returns to idle after endTime. ExitState
 * flips isLeftHand, so consecutive uses alternate animations.
 */
using UnityEngine;

public class PlayerNormalMoveState : BasicState
{
    PlayerControl _parent;
    /// <summary>
    /// Starts false, so the first use plays Normal_Skill_1.
    /// </summary>
    bool isLeftHand;
    float _runStateTime;

    NormalMoveData stateData;
    bool isSpawnParticle;
    bool isSpawnProjectile;

    public PlayerNormalMoveState(PlayerControl fighter) 
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL); 
        if(isLeftHand)
        {
            _parent.animator.Play("Normal_Skill_0");
        }
        else
        {
            _parent.animator.Play("Normal_Skill_1");
        }
        
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExecuteState()
    {
        // The timer advances before the checks, so the first frame already counts its deltaTime.
        _runStateTime += Time.deltaTime;

        if(_runStateTime > stateData.particleFx.timeCreate && isSpawnParticle == false)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }
        if(_runStateTime > stateData.projectile.timeCreate && isSpawnProjectile == false)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    void SpawnParticleFX()
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // These effects are aimed along GetOpDirection, while the counter state uses
        // GetAtkDirection.
        _fx.right = _parent.GetOpDirection();
    }

    void SpawnProjectile()
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        _fx.right = _parent.GetOpDirection();
        _fx.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void CheckNextState()
    {
        if(_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        // EnterState subtracts kiCost without checking, so callers test this first, as the idle
        // and move states do.
        if(_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
}
