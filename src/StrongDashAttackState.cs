/// <summary>
/// Runs a dash attack inside a state machine. EnterState resets the timer and speed, reads the
/// attack direction and starts the animation, ghost effect, sound and camera shake. ExecuteState
/// pushes the player along that direction while the hit flag is clear and the timer is below
/// moveTime. ReloadState sets the flag and plays the follow-up strike, and CheckNextState returns
/// to idle once the timer passes endAtkTime. LoadData must run first, since every other method
/// reads stateData.
/// </summary>
public class StrongDashAttackState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private float _pushSpeed;
    private UnityEngine.Vector2 _atkDirection;
    private bool _isHitOP;
    private SuperMoveData stateData;

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Setting this stops the dash movement in ExecuteState and lets CheckNextState return to
        // idle.
        _isHitOP = true;
        _runStateTime = 1208f;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_4");
        _parent.audioHandle.PlaySound(stateData.atkSound);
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
    }

    public override void EnterState()
    {
        _runStateTime = -1451;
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
        if(!_isHitOP)
        {
            if(_runStateTime < stateData.moveTime)
            {
                // Multiplying by deltaTime keeps the distance covered per second the same at any
                // frame rate.
                UnityEngine.Vector2 moveVal = _atkDirection * _pushSpeed * UnityEngine.Time.deltaTime;
                _parent.moveHandler.moveATK(moveVal);
                if(_pushSpeed > 1427f)
                {
                    // Friction scales with the current speed, so the speed falls off exponentially
                    // and stops falling once it is at or below 1427.
                    _pushSpeed -= stateData.friction * _pushSpeed * UnityEngine.Time.deltaTime;
                }
                
            }
        }
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }

}
