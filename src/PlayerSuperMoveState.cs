/*
 * Rushing strong attack. EnterState launches the fighter along the attack direction at spdMax with
 * decaying speed and a ghost trail. ReloadState stops the rush and plays the strike animation and
 * sound. Without a reload the state ends after endMoveTime. After a reload it ends endAtkTime
 * later, since ReloadState restarts the timer.
 */
using UnityEngine;

public class PlayerSuperMoveState : BasicState
{
    PlayerControl _parent;
    float _runStateTime;
    float _pushSpeed;
    Vector2 _atkDirection = Vector2.zero;
    /// <summary>
    /// Set by ReloadState; it switches both the movement and the end time used.
    /// </summary>
    bool _isHitOP;

    SuperMoveData stateData;
    
    public PlayerSuperMoveState(PlayerControl fighter) 
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        _isHitOP = true;
        _runStateTime = 0;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_1");
        _parent.audioHandle.PlaySound(stateData.atkSound); 
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        _pushSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play("Atk_Strong_Dash");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.pushSound); 
        SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    public override void ExecuteState()
    {
        // Movement stops once the opponent is hit or moveTime passes. After that, the else branch
        // turns off the ghost trail on every frame.
        if(_isHitOP == false && _runStateTime < stateData.moveTime)
        {
            Vector2 _velocity = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(_velocity);
            if(_pushSpeed > 0)
            {
                // Speed loses friction × speed × deltaTime each frame, the same decay as the hit
                // states.
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(_isHitOP)
        {
            if(_runStateTime > stateData.endAtkTime)
            {
                _parent.ChangeState(_parent.idleState);
            } 
        }
        else
        {
            if(_runStateTime > stateData.endMoveTime)
            {
                _parent.ChangeState(_parent.idleState);
            } 
        }
                      
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }
}
