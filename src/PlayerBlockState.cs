/*
 * Holds the fighter in a block pose. Entering plays the block animation and a sound, and a reload
 * turns the fighter to face the enemy again. The state goes back to idle on the first check where
 * the block button is no longer held.
 */
using UnityEngine;

public class PlayerBlockState : BasicState
{
    PlayerControl _parent;

    public PlayerBlockState(PlayerControl fighter) 
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }

    public override void CheckNextState()
    {
        if(_parent.inputCtr.blockHold == false)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP); 
        _parent.animator.Play("Block");
    }

    public override void ExitState()
    {

    }
}
