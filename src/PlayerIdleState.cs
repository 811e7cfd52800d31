/*
 * Default standing state. It keeps facing the enemy, and each check leaves for the first state
 * whose input is active.
 */
using UnityEngine;

public class PlayerIdleState : BasicState
{
    PlayerControl _parent;

    public PlayerIdleState(PlayerControl fighter) 
    {
        _stateID = StateID.IdleStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        
    }

    public override void EnterState()
    {
        _parent.animator.Play("idle_3_1");
    }

    public override void ExecuteState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        // Priority order is block, charge, ki skill, attack, movement, then teleport. The ki and
        // teleport branches switch only when the target state accepts entry; otherwise the fighter
        // stays idle. Because movement is checked first, teleport pressed while a direction is
        // held goes to the move state.
        if(_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if(_parent.inputCtr.charge)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if(_parent.inputCtr.ki)
        {
            if(_parent.normalMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalMoveState);
            }
        }
        else if(_parent.inputCtr.attack)
        {
            // Attacks always start from the first combo state.
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if(_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
        {
            _parent.ChangeState(_parent.moveState);
        }
        else if(_parent.inputCtr.teleport)
        {
            if(_parent.dashState.CanEnterState())
            {
                _parent.ChangeState(_parent.dashState);
            }
        }
        
    }

    public override void ExitState()
    {

    }
}
