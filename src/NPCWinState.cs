public class NPCWinState : BasicState {
    private NpcControl _parent;
    public NPCWinState(NpcControl fighter) { _stateID = StateID.WinStateID; _parent = fighter; }

    override public void EnterState() {
        // Stands still in the idle pose once the opponent is down.
        _parent.animator.Play("idle_3_1");
    }
}
