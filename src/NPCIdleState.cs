/*
 * Idle state for an NPC: plays the idle animation on entry, turns toward the enemy every frame and
 * leaves every transition choice to the AI's idle thinking.
 */
#region

using UnityEngine;

#endregion

public class NPCIdleState : BasicState {
    private NpcControl _parent;
    public NPCIdleState(NpcControl fighter) { _stateID = StateID.IdleStateID; _parent = fighter; }

    //--------------------------------------------------
    override public void ExecuteState() {
        _parent.UpdateFacingEnemy();
    }

    override public void EnterState() {
        _parent.animator.Play("idle_3_1");
    }

    override public void CheckNextState()
    {
        _parent.aiControl.IdleStateThinking();
    }

    override public void ExitState() { }
}
