/*
 * Runs one step of the player's four-step attack combo, selected by index 0 to 3, and takes timing
 * and speed from that index in the current level's atkData. On entry it plays the step's
 * animation, faces the enemy and fixes the attack direction. Each frame it lunges along that
 * direction, slowed by friction, until moveTime passes or ReloadState reports a hit or block.
 * After changeTime it may chain onward, and after endTime it returns to move or idle. Leaving
 * after a landed hit recovers KI.
 */
using UnityEngine;


public class PlayerAtkComboState : BasicState
{
    AtkStateData stateData;

    PlayerControl _parent;

    int _comboIndex;

    float _runStateTime;

    float _atkSpeed;

    Vector2 _atkDirection =  Vector2.zero; 

    bool _isHitOP;

    bool _isHitBlock;

    public PlayerAtkComboState(PlayerControl fighter, int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        _comboIndex = comboIndex;
    }

    public override void LoadData()
    {
        // Must run again whenever the power level changes, since stateData is read only here.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;
        if (_comboIndex == 0)
        {
            _parent.animator.Play("Atk_Combo_0");
        }else if (_comboIndex == 1)
        {
            _parent.animator.Play("Atk_Combo_7");
        }
        else if( _comboIndex == 2)
        {
            _parent.animator.Play("Atk_Combo_2");
        }else if(_comboIndex == 3)
        {
            _parent.animator.Play("Atk_Combo_3");
        }
        _parent.UpdateFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }


    public override void CheckNextState()
    {
        // endTime is checked first, so if it is not above changeTime the chaining window never
        // opens.
        if (_runStateTime > stateData.endTime)
        {
            if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
                _parent.ChangeState(_parent.moveState);
            else
                _parent.ChangeState(_parent.idleState);
        }
        else if (_runStateTime > stateData.changeTime)
        {
            // Steps 0 to 2 chain only on attack input; only step 3 can leave early for block,
            // charge or a ki move.
            if (_comboIndex < 3)
            {
                if (_parent.inputCtr.attack)
                    _parent.ChangeState(_parent.atkComboState[_comboIndex + 1]);
            }
            else if (_parent.inputCtr.blockHold)
                _parent.ChangeState(_parent.blockState);
            else if (_parent.inputCtr.charge)
                _parent.ChangeState(_parent.chargeEnergyState);
            else if (_parent.inputCtr.ki && _parent.normalMoveState.CanEnterState())
                _parent.ChangeState(_parent.normalMoveState);
        }
    }


    public override void ExecuteState()
    {
        // Movement stops for good once a hit or block is reported or moveTime passes; from then on
        // the ghost trail is stopped every frame.
        if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            Vector2 moveVector = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(moveVector);
            if (_atkSpeed > 0)
                _atkSpeed = _atkSpeed - (stateData.friction * Time.deltaTime);
            else
                _atkSpeed = 0;
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        _runStateTime += Time.deltaTime;
    }


    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Expects an AtkReloadParam; the flags it carries freeze movement and decide KI recovery
        // on exit.
        AtkReloadParam param = reloadData as AtkReloadParam;
        _isHitOP = param.isHitOP;
        _isHitBlock = param.isHitBlock;
    }

    public override void ExitState()
    {
        // KI is recovered only after a landed hit and only while KI is below the level's maximum.
        if(_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }
        _parent.ghostEffect.StopGhostFx();
    }
}
