/*
 * Runs the NPC's strong dash attack: entry lunges along the attack direction with camera shake and
 * sound, and ExecuteState keeps pushing with speed-proportional decay until moveTime unless
 * ReloadState reports a hit. A hit restarts the timer and plays the strike clip; CheckNextState
 * then passes control to the AI after endAtkTime, or ends the task after endMoveTime on a miss.
 */
using UnityEngine;

public class NPCSuperMoveState : BasicState {
    private NpcControl _parent;
    public NPCSuperMoveState(NpcControl fighter) { _stateID = StateID.SuperMoveStateID; _parent = fighter; }

    private float _runStateTime;
    private float _pushSpeed;
    private Vector2 _atkDirection;
    private bool _isHitOP;

    private SuperMoveData stateData;

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Any reload counts as a hit; reloadData is not read.
        _isHitOP = true;
        _runStateTime = 0;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_1");
        _parent.audioHandle.PlaySound(stateData.atkSound);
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

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void ExecuteState()
    {
        // Movement stops for good once hit, since _isHitOP is only cleared on entry.
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            _parent.moveHandler.moveATK(_atkDirection * _pushSpeed * Time.deltaTime);

            if (_pushSpeed > 0)
            {
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // The AI regains control after a connected hit and endAtkTime, or after a miss and endMoveTime.
        if(_isHitOP && _runStateTime > stateData.endAtkTime)
        {
            // Called on every frame past endAtkTime while this state stays current.
            _parent.aiControl.StrongAtkThinging();
        }
        else if (!_isHitOP && _runStateTime > stateData.endMoveTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }
}
