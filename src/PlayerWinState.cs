public class PlayerWinState : BasicState
{
    PlayerControl _parent;

    public PlayerWinState(PlayerControl fighter)
    {
        _stateID = StateID.WinStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        // Stands still in the idle pose once the opponent is down.
        _parent.animator.Play("idle_3_1");
    }
}
