/*
 * Runs a two-phase counter move. EnterState starts a short dash along the attack direction whose
 * speed is scaled by friction each frame. Without a reload, the dash ends after endTime and goes
 * to block or idle depending on the block button. ReloadState switches to the strike phase: the
 * timer restarts, and projectiles and particle effects from the power data spawn as their creation
 * times pass, until counterTime ends the move. LoadData has to run before EnterState, because it
 * fills stateData and registers the prefabs with effectSpam.
 */
using UnityEngine;

public class PlayerCounterState : BasicState
{
    PlayerControl _parent;
    float _runStateTime;
    float _counterSpeed;
    Vector2 _counterDirection = Vector2.zero;

    /// <summary>
    /// False during the dash phase, true once ReloadState has started the strike.
    /// </summary>
    bool counterActive;
    CounterStateData stateData;
    /// <summary>
    /// Count how many projectile and particle entries this strike has already spawned, so each
    /// entry spawns once.
    /// </summary>
    int spawnProjectileIndex;
    int spawnFXIndex;

    public PlayerCounterState(PlayerControl fighter) 
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        // Stays true for the whole state and is cleared in ExitState.
        _parent.canCounterAtk = true;
        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);

        
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER); 
        counterActive = false;
        _runStateTime = 0;

        spawnProjectileIndex = 0;
        spawnFXIndex = 0;

        // Reset from the data on every entry, because ExecuteState scales the speed down in place.
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive = true;
        _runStateTime = 0;
        _parent.animator.Play("Push");
        _parent.ghostEffect.StopGhostFx();
        _parent.ForceFacingEnemy();
    }

    public override void ExecuteState()
    {
        if(counterActive)
        {
            int projectileNum = stateData.projectile.Length;
            for(int i = 0; i < projectileNum; i++)
            {
                // An entry spawns once its timeCreate has passed and the counter has not moved
                // beyond it, so entries must be in ascending timeCreate order. For example, with
                // times 0.1 then 0.05, the second spawns at 0.06 and moves the counter to 1, so
                // the first never spawns. Several entries can spawn in the same frame.
                if(stateData.projectile[i].timeCreate < _runStateTime && spawnProjectileIndex <= i)
                {
                    SpawnProjectile(i);
                    spawnProjectileIndex ++;
                }
            }
            
            int particleFxNum = stateData.particleFx.Length;
            for(int i = 0; i < particleFxNum; i++)
            {
                if(stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
                {
                    SpawnFX(i);
                    spawnFXIndex ++;
                }
            }
        }
        else
        {
            if(_runStateTime < stateData.moveTime)
            {
                // Each frame moves speed × deltaTime and then multiplies the speed by friction, so
                // the slowdown is per frame. For example, friction 0.9 leaves about 0.2% of the
                // speed after 60 frames.
                Vector2 moveVector = _counterDirection * _counterSpeed * Time.deltaTime;
                _parent.moveHandler.moveATK(moveVector);
                _counterSpeed *= stateData.friction;
            }
            else
            {
                // Once moveTime has passed, the dash stops moving and the ghost trail is turned
                // off.
                _parent.ghostEffect.StopGhostFx();
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(counterActive)
        {
            // counterTime is measured from the reload, because ReloadState reset _runStateTime.
            if(_runStateTime > stateData.counterTime)
            {
                _parent.ChangeState(_parent.idleState);
            } 
        }
        else
        {
            if(_runStateTime > stateData.endTime)
            {
                // Holding block when the dash ends chains straight back into the block state.
                if(_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }
                else
                {
                    _parent.ChangeState(_parent.idleState);
                }
            } 
        }        
    }

    void SpawnFX(int _index)
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        // Effects are aimed by pointing their local right axis along the attack direction.
        _fx.right = _parent.GetAtkDirection();
    }

    void AddPrefabs()
    {
        int particleFxNum = stateData.particleFx.Length;
        for(int i = 0; i < particleFxNum; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }

        int projectileNum = stateData.projectile.Length;
        for(int i = 0; i < projectileNum; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }

    void SpawnProjectile(int _index)
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        
        _fx.right = _parent.GetAtkDirection();
        // Projectiles also need a BaseSkill component, and StartSkill is handed this fighter as
        // owner.
        _fx.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void ExitState()
    {
        // Clears the counter flag and ghost trail however the state is left.
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }
}
