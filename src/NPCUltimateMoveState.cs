/// <summary>
/// The NPC's beam (UltimateMoveState); when it ends, AIControl takes over.
/// </summary>
public class NPCUltimateMoveState : UltimateMoveState {
    private NpcControl _parent;
    public NPCUltimateMoveState(NpcControl fighter) : base(fighter) { _parent = fighter; }

    override public void EnterState() {
        _parent.ForceFacingEnemy();
        base.EnterState();
    }

    override public void CheckNextState() {
        if (isEndSkill)
            _parent.aiControl.EndCurrentTask();
    }
}
